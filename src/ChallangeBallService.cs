using System.Collections.Generic;

// One ball per badge task of the current level: tasks before the first uncompleted one are full,
// that one shows its progress (empty when it is new), later ones are empty.
public class ChallangeBallService : IChallangeBallService
{
	public IList<ChallangeBall> GetChallangeBalls(int firstUncompleteTaskId, bool isNewTask)
	{
		ITaskService taskService = ServiceFactory.SharedFactory.GetTaskService();
		IList<ChallangeBall> balls = new List<ChallangeBall>();
		bool done = true;
		foreach (Task task in taskService.GetBadgeTasks(ServiceFactory.SharedFactory.GetBadgeService().GetBadgeLevel()))
		{
			ChallangeBall ball = new ChallangeBall();
			if (task.id == firstUncompleteTaskId)
			{
				done = false;
				ball.percentage = isNewTask ? 0f : System.Math.Min(1f, (float)taskService.GetTaskProgressCurrentCount(task.id) / task.targetCount);
			}
			else
			{
				ball.percentage = done ? 1f : 0f;
			}
			balls.Add(ball);
		}
		return balls;
	}
}
