using System.Collections.Generic;
using UnityEngine;

public class RoadSelector : MonoBehaviour
{
	int roadIndex;

	// The level was just switched (LevelManager.SwitchToLevel): its roads start from the first.
	public void OnSwitchToXiang()
	{
		roadIndex = 0;
	}

	// Next road of the current level (level_details); past the last one the level manager moves on.
	public string NextRoad(out string level, out int zone)
	{
		LevelManager levelManager = Player.sharedPlayer().levelManager;
		IList<string> roads = levelManager.levelToRoads[levelManager.GetCurrentLevel()];
		if (roadIndex >= roads.Count)
		{
			levelManager.GotoNextLevel();
			roadIndex = 0;
			roads = levelManager.levelToRoads[levelManager.GetCurrentLevel()];
		}
		level = levelManager.GetCurrentLevel();
		zone = roadIndex;
		return roads[roadIndex++];
	}
}
