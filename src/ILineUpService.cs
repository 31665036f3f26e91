/// <summary>
/// Contract for the team lineup: reading it, counting members, setting or changing slots, unlocking
/// slots.
/// </summary>
public interface ILineUpService
{
	int[] GetLineUp();
	int GetLineUpFirstPostionCharacterId();
	int GetTeamNumber();
	void SetSlotStatusToUnLock(int slot);
	void SetTeamLineup(int first, int second, int third, int fourth);
	void ChangeToLineup(int slot, int cardId);
}
