/// <summary>
/// Contract for skill and buff lists, firing a skill by task id, and reading skill-based bonuses
/// such as coin percentages.
/// </summary>
public interface ISkillService
{
	void GetAllSkillList();
	void GetAllBuffList();
	void FireSkillWithTaskID(int taskid);
	float GetPermanantSkillsUp(TOOL_TYPE type);
	void SetAllGameSkillList();
	bool GetIfcanDierushFromMyserious();
	float GetFligthStatusCoinGetAddPercent();
	float GetEnlargeCoinExtraIncrease();
	float GetDoubleCoinExtraPercent();
}
