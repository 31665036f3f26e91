/// <summary>
/// Contract for the badge level, its challenge reward, advancing badges and task completion.
/// </summary>
public interface IBadgeService
{
	int GetBadgeLevel();
	void GetBadgeChallangeReward();
	void UpdateToNextBadge();
	void SetCompleteBadgeTask(bool boolean);
}
