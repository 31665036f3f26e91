/// <summary>
/// Contract for reading and storing the current game mode as an int.
/// </summary>
public interface IGameModeService
{
	int GetCurrentGameMode();
	void SetCurrentGameMode(int mode);
}
