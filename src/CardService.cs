using System.Collections.Generic;
using LitJson;
using PreviewLabs;

public class CardService : ICardService
{
	private static string CARDS_KEY = "CARDS_KEY";
	private static string CARD_ID_KEY = "CARD_ID_KEY";
	private List<Card> cards;

	// A fresh install gets two cards per character of the players table (ids 1-6, the guide lines up card 5);
	// only the first character is unlocked (level 1), the others wait at level 0.
	public void RefreshCards()
	{
		if (PlayerPrefs.HasKey(CARDS_KEY))
		{
			cards = JsonMapper.ToObject<List<Card>>(PlayerPrefs.GetString(CARDS_KEY));
			return;
		}
		cards = new List<Card>();
		List<int> characterIds = new List<int>();
		JsonData players = PlayerDataProvider.getPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i] != null)
			{
				characterIds.Add(i);
			}
		}
		for (int i = 0; i < characterIds.Count * 2; i++)
		{
			int first = i % characterIds.Count;
			CreateTargetCard(characterIds[first], first == 0 ? 1 : 0, 1);
		}
	}

	private void SaveCards()
	{
		PlayerPrefs.SetString(CARDS_KEY, JsonMapper.ToJson(cards), true);
	}

	public IList<Card> GetAllCards()
	{
		return cards;
	}

	public void RemoveCards(IList<Card> removed)
	{
		List<Card> kept = new List<Card>();
		foreach (Card card in cards)
		{
			if (!removed.Contains(card))
			{
				kept.Add(card);
			}
		}
		cards = kept;
		SaveCards();
	}

	public void ResetCardID()
	{
		PlayerPrefs.SetInt(CARD_ID_KEY, 1, true);
	}

	public void CreateTargetCard(int characterId, int level, int star)
	{
		Card card = new Card();
		card.id = PlayerPrefs.HasKey(CARD_ID_KEY) ? PlayerPrefs.GetInt(CARD_ID_KEY) : 1;
		card.characterId = characterId;
		card.level = level;
		card.star = star;
		cards.Add(card);
		PlayerPrefs.SetInt(CARD_ID_KEY, card.id + 1, true);
		SaveCards();
	}

	public Card GetCard(int cardId)
	{
		return cards.Find(card => card.id == cardId);
	}

	public Card GetDefaultCard()
	{
		return cards.Count > 0 ? cards[0] : null;
	}

	// -1 = the highest level of all cards, else the level of that card (0 if unknown).
	public int GetLargestCharacterLevel(int cardId)
	{
		int level = 0;
		foreach (Card card in cards)
		{
			if ((cardId == -1 || card.id == cardId) && card.level > level)
			{
				level = card.level;
			}
		}
		return level;
	}

	public int GetLargestCardStar()
	{
		int star = 0;
		foreach (Card card in cards)
		{
			if (card.star > star)
			{
				star = card.star;
			}
		}
		return star;
	}

	public string[] GetCharacterSkillsWithCardId(int cardId)
	{
		Card card = GetCard(cardId);
		return card == null ? null : GetCharacterCharcterIdWithCardId(card.characterId);
	}

	// Skills of a character (by character id) from the players table; null when it has none.
	public string[] GetCharacterCharcterIdWithCardId(int characterId)
	{
		JsonData players = PlayerDataProvider.getPlayers();
		if (characterId < 0 || characterId >= players.Count || players[characterId] == null)
		{
			return null;
		}
		JsonData skills = players[characterId]["skills"];
		return skills.Count == 0 ? null : JsonMapper.ToObject<string[]>(skills.ToJson());
	}
}
