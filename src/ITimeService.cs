/// <summary>
/// Contract for per-key daily amounts that are registered, read and used, and for per-key
/// countdowns.
/// </summary>
public interface ITimeService
{
	void RegisterDailyAmount(string key, int count);
	int GetDailyAmount(string key);
	void UseDailyAmountCount(string key);
	int GetCountDownRemainedDuration(string key);
	void ResetCountDown(string key);
}
