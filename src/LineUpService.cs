/*
 * Persists the four-slot lineup in PlayerPrefs as one comma-separated string of card ids;
 * single-slot changes read the whole array, edit it and write it back.
 */
using System;
using PreviewLabs;

// Four slots of card ids, -1 = empty; slots 1 and 2 are unlocked by badges.
public class LineUpService : ILineUpService
{
	private static string LINE_UP_KEY = "LINE_UP_KEY";
	private static string SLOT_UNLOCK_KEY = "SLOT_UNLOCK_KEY";

	public int[] GetLineUp()
	{
		// With no stored key the lineup is cards 1, 2 and 3 with the fourth slot empty; a stored
		// "4,-1,2,7" parses to {4, -1, 2, 7}.
		return PlayerPrefs.HasKey(LINE_UP_KEY) ? Array.ConvertAll(PlayerPrefs.GetString(LINE_UP_KEY).Split(','), int.Parse) : new int[] { 1, 2, 3, -1 };
	}

	private void SetLineUp(int[] lineUp)
	{
		PlayerPrefs.SetString(LINE_UP_KEY, string.Join(",", lineUp), true);
	}

	public int GetLineUpFirstPostionCharacterId()
	{
		Card card = ServiceFactory.SharedFactory.GetCardService().GetCard(GetLineUp()[0]);
		return card == null ? -1 : card.characterId;
	}

	public int GetTeamNumber()
	{
		// Counts the non-empty slots: {1, 2, 3, -1} gives 3.
		return Array.FindAll(GetLineUp(), cardId => cardId != -1).Length;
	}

	public void SetSlotStatusToUnLock(int slot)
	{
		// Each slot has its own key, SLOT_UNLOCK_KEY followed by the slot number.
		PlayerPrefs.SetBool(SLOT_UNLOCK_KEY + slot, true, true);
	}

	public void SetTeamLineup(int first, int second, int third, int fourth)
	{
		SetLineUp(new int[] { first, second, third, fourth });
	}

	public void ChangeToLineup(int slot, int cardId)
	{
		int[] lineUp = GetLineUp();
		lineUp[slot] = cardId;
		SetLineUp(lineUp);
	}
}
