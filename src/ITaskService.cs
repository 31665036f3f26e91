/*
 * Contract for tasks: KPI changes are reported by type and amount, tasks are reset or listed as
 * main, badge, daily or achievement tasks, and each task id carries a progress count, a complete
 * flag and a reward-taken flag.
 */
using System.Collections.Generic;

public interface ITaskService
{
	void OnKPIChanged(string targetType, int amount);
	void ResetOneTimeConditionTask();
	void ResetDisposableTasks();
	void AddSkillActiveTask(List<int> skilltasksid);
	Task GetMainTasks();
	void SetTaskProgressCurrentCount(int id, int count);
	void SetTaskIsComplete(int id, bool boolnumber);
	IList<Task> GetBadgeTasks(int badgeLevel);
	bool GetTaskIsComplete(int id);
	IList<Task> GetTodayDailyTasks();
	int GetTaskProgressCurrentCount(int id);
	bool GetTaskIsGetReward(int id);
	IList<Task> GetAchievementTaskList();
	int GetAchievement(int key);
	Task GetAssignTask(int id);
	void SetTaskIsGetReward(int id, bool boolnumber);
}
