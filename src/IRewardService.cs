/// <summary>
/// Contract that credits a count of a reward identified by a type string.
/// </summary>
public interface IRewardService
{
	void CollectReward(string rewardType, int count);
}
