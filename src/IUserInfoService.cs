/// <summary>
/// Contract for the player's coin, diamond and strength totals, base score multiplier, audio and
/// music status, challenge ball count, and the latest coin gain, score, distance and in-game score
/// multiplier, which ResultControl shows.
/// </summary>
public interface IUserInfoService
{
	int GetCoinCount();
	void SetCoinCount(int count);
	void AddCoinCount(int delta);
	int GetDiamondCount();
	void AddDiamondCount(int delta);
	int GetStrengthCount();
	void AddStrengthCount(int delta, bool flush);
	float GetBaseScoreMultiplier();
	int GetAudioStutas();
	void SetAudioStutas(int status);
	int GetMusicStutas();
	void SetMusicStutas(int status);
	void AddChallengeBallCount(int delta);
	void SetLatestCoinGain(int coin);
	int GetLatestCoinGain();
	void SetLatestScore(int score);
	int GetLatestScore();
	void SetLatestDist(int dist);
	int GetLatestDist();
	void SetLatestInGameScoreMultiplier(float multiplier);
	float GetLatestInGameScoreMultiplier();
}
