/// <summary>
/// Contract that looks up a player's upgrade info by player id.
/// </summary>
public interface IGameDataService
{
	PlayerUpgradeInfo GetPlayerUpgradeInfoByPlayerId(int playerId);
}
