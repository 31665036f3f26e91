using PreviewLabs;

// Modes: 1 classic, 2 run started from home or guide, 4 badge challenge.
public class GameModeService : IGameModeService
{
	private static string CURRENT_GAME_MODE_KEY = "CURRENT_GAME_MODE_KEY";

	public int GetCurrentGameMode()
	{
		return PlayerPrefs.HasKey(CURRENT_GAME_MODE_KEY) ? PlayerPrefs.GetInt(CURRENT_GAME_MODE_KEY) : 1;
	}

	public void SetCurrentGameMode(int mode)
	{
		PlayerPrefs.SetInt(CURRENT_GAME_MODE_KEY, mode, true);
	}
}
