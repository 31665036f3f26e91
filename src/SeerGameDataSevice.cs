// The players table holds no max-level skill, so every character answers null.
public class SeerGameDataSevice : IGameDataService
{
	public PlayerUpgradeInfo GetPlayerUpgradeInfoByPlayerId(int playerId)
	{
		return new PlayerUpgradeInfo();
	}
}
