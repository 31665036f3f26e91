public interface ITimeService
{
	int GetDailyAmount(string key);
	void UseDailyAmountCount(string key);
	int GetCountDownRemainedDuration(string key);
	void ResetCountDown(string key);
}
