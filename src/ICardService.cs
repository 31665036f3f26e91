/*
 * Contract for the card collection: listing, refreshing, creating and removing cards, resetting
 * ids, fetching by id or the default, and reading levels, stars and skills.
 */
using System.Collections.Generic;

public interface ICardService
{
	void RefreshCards();
	IList<Card> GetAllCards();
	void RemoveCards(IList<Card> cards);
	void ResetCardID();
	void CreateTargetCard(int characterId, int level, int star);
	Card GetCard(int cardId);
	Card GetDefaultCard();
	int GetLargestCharacterLevel(int cardId);
	int GetLargestCardStar();
	string[] GetCharacterSkillsWithCardId(int cardId);
	string[] GetCharacterCharcterIdWithCardId(int characterId);
}
