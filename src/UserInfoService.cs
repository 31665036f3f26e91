/*
 * Reads and writes the player's stored counters and switches through PreviewLabs.PlayerPrefs,
 * flushing to disk on most writes. The last run's coin gain, score, distance and multiplier are
 * kept only in memory. The service is reached through a lazily created shared instance. Strength
 * refills over time through a TimeService countdown whose start time moves forward as points are
 * granted.
 */
using System;
using PreviewLabs;

public class UserInfoService : IUserInfoService
{
	public static string CD_STRENGTH_KEY = "CD_STRENGTH_KEY";
	private static string DIAMOND_KEY = "TOTAL_DIAMOND_KEY";
	private static string STRENGTH_KEY = "STRENGTH_KEY";
	private static string AUDIO_KEY = "AUDIO_STATUS_KEY";
	private static string MUSIC_KEY = "MUSIC_STATUS_KEY";
	private static string CHALLENGE_BALL_KEY = "CHALLENGE_BALL_COUNT_KEY";
	private const int MAX_STRENGTH = 5;
	private const int STRENGTH_INTERVAL = 300;
	private static IUserInfoService sharedInstance;
	private TimeService timeService = new TimeService();
	private int latestCoinGain, latestScore, latestDist;
	private float latestScoreMultiplier;

	public static IUserInfoService SharedUserInfoService
	{
		get { return sharedInstance ?? (sharedInstance = new UserInfoService()); }
	}

	private int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
	}

	/// <summary>
	/// Starts from PlayerPrefs.GetInt, so a missing key counts as 0. The result is flushed to disk
	/// at once.
	/// </summary>
	private void AddInt(string key, int delta)
	{
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + delta, true);
	}

	public int GetCoinCount()
	{
		return PlayerPrefs.GetInt(ToolService.TOTAL_COIN_KEY);
	}

	public void SetCoinCount(int count)
	{
		PlayerPrefs.SetInt(ToolService.TOTAL_COIN_KEY, count, true);
	}

	public void AddCoinCount(int delta)
	{
		AddInt(ToolService.TOTAL_COIN_KEY, delta);
	}

	public int GetDiamondCount()
	{
		return PlayerPrefs.GetInt(DIAMOND_KEY);
	}

	public void AddDiamondCount(int delta)
	{
		AddInt(DIAMOND_KEY, delta);
	}

	// Below the maximum one point comes back per elapsed countdown interval; at the maximum the countdown waits at its start.
	public int GetStrengthCount()
	{
		// The countdown is registered only the first time no saved countdown key exists.
		if (!PlayerPrefs.HasKey(TimeService.countDownKey + CD_STRENGTH_KEY))
		{
			timeService.RegisterCountDown(CD_STRENGTH_KEY, STRENGTH_INTERVAL);
		}
		// A player with no saved strength starts full, at MAX_STRENGTH (5).
		int strength = GetInt(STRENGTH_KEY, MAX_STRENGTH);
		if (strength >= MAX_STRENGTH)
		{
			timeService.ResetCountDown(CD_STRENGTH_KEY);
			return strength;
		}
		// Example: with strength 2 and the countdown reporting 4 elapsed intervals, min(4, 5 - 2)
		// = 3 points are regained, so strength becomes 5.
		int regained = Math.Min(timeService.GetCountDownAmount(CD_STRENGTH_KEY), MAX_STRENGTH - strength);
		if (regained > 0)
		{
			// The stored start time moves forward by exactly the intervals granted (3 × 300 = 900
			// seconds in the example) rather than being set to now. The time is written as
			// invariant-culture text so that it parses the same on every locale.
			string startKey = TimeService.countLastTime + CD_STRENGTH_KEY;
			DateTime start = Convert.ToDateTime(PlayerPrefs.GetString(startKey), System.Globalization.CultureInfo.InvariantCulture);
			PlayerPrefs.SetString(startKey, start.AddSeconds(regained * STRENGTH_INTERVAL).ToString(System.Globalization.CultureInfo.InvariantCulture), true);
			strength += regained;
			PlayerPrefs.SetInt(STRENGTH_KEY, strength, true);
		}
		return strength;
	}

	/// <summary>
	/// Reads strength through GetStrengthCount first, so regeneration is applied before the change.
	/// The result is clamped at 0 but not capped at MAX_STRENGTH, and flush decides whether the
	/// file is written.
	/// </summary>
	public void AddStrengthCount(int delta, bool flush)
	{
		PlayerPrefs.SetInt(STRENGTH_KEY, Math.Max(0, GetStrengthCount() + delta), flush);
	}

	// Nothing in the game raises the base multiplier: every run starts at x1.
	public float GetBaseScoreMultiplier()
	{
		return 1f;
	}

	/// <summary>
	/// The audio and music switches read as 1 when they were never set.
	/// </summary>
	public int GetAudioStutas()
	{
		return GetInt(AUDIO_KEY, 1);
	}

	public void SetAudioStutas(int status)
	{
		PlayerPrefs.SetInt(AUDIO_KEY, status, true);
	}

	public int GetMusicStutas()
	{
		return GetInt(MUSIC_KEY, 1);
	}

	public void SetMusicStutas(int status)
	{
		PlayerPrefs.SetInt(MUSIC_KEY, status, true);
	}

	public void AddChallengeBallCount(int delta)
	{
		AddInt(CHALLENGE_BALL_KEY, delta);
	}

	/// <summary>
	/// These latest-run values live only in this instance's fields and are lost when the game
	/// closes.
	/// </summary>
	public void SetLatestCoinGain(int coin)
	{
		latestCoinGain = coin;
	}

	public int GetLatestCoinGain()
	{
		return latestCoinGain;
	}

	public void SetLatestScore(int score)
	{
		latestScore = score;
	}

	public int GetLatestScore()
	{
		return latestScore;
	}

	public void SetLatestDist(int dist)
	{
		latestDist = dist;
	}

	public int GetLatestDist()
	{
		return latestDist;
	}

	public void SetLatestInGameScoreMultiplier(float multiplier)
	{
		latestScoreMultiplier = multiplier;
	}

	public float GetLatestInGameScoreMultiplier()
	{
		return latestScoreMultiplier;
	}
}
