/// <summary>
/// Data record holding one skill id for a player's max level.
/// </summary>
public class PlayerUpgradeInfo
{
	public string maxLevelSkillId;
}
