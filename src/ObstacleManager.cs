/*
 * Keeps a static table of the obstacle objects laid on each road path, so they return to the pool
 * along with the road. On a road switch it hands the new path to the player's PatternManager; on
 * reset it clears every laid pattern.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
	public static string NEXT_ROAD_KEY = "NEXT_ROAD_KEY";
	/// <summary>
	/// Static so the static LayPattern and ClearPattern share it; Awake clears it, so entries from
	/// a previous scene are dropped without their objects being returned.
	/// </summary>
	static IDictionary<Path, IList<GameObject>> patterns = new Dictionary<Path, IList<GameObject>>();

	void Awake()
	{
		patterns.Clear();
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_TO_NEXT_ROAD);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_RESET_OBSTACLE_MANAGER);
	}

	void INGAME_ON_SWITCH_TO_NEXT_ROAD(Notification notification)
	{
		Player.sharedPlayer().roadFollower.GetComponent<PatternManager>().OnNextRoadReady((Path)notification.data[NEXT_ROAD_KEY]);
	}

	void INGAME_ON_RESET_OBSTACLE_MANAGER()
	{
		// Copies the keys first because ClearPattern removes entries from the dictionary being
		// looped over.
		foreach (Path path in new List<Path>(patterns.Keys))
			ClearPattern(path);
	}

	// Copies the children of the level's ObstacleSorter whose z falls in this road's zone onto the road, from the pool by name.
	public static void LayPattern(Path path, string level, int zone)
	{
		IList<GameObject> laid = new List<GameObject>();
		patterns[path] = laid;
		foreach (ObstacleSorter sorter in FindObjectsOfType<ObstacleSorter>())
		{
			if (sorter.name != level)
				continue;
			for (int i = 0; i < sorter.transform.childCount; i++)
			{
				Transform template = sorter.transform.GetChild(i);
				Vector3 local = template.localPosition;
				// z is the template's place as a fraction of this road: with roadLength 100 and
				// zone 2, local z 250 gives 0.5, while local z 310 gives 1.1 and is skipped.
				float z = local.z / path.roadLength - zone;
				if (z < 0f || z >= 1f)
					continue;
				GameObject obj = ObjectPool.DefaultObjectPool.GetObjectFromPool(template.name, path.transform, template);
				if (obj == null)
					continue;
				PositionAndRotation pr = RoadFollower.getPositionByProportion(path, z);
				// The template's x and y are turned by the road's direction at z, so they stay
				// sideways and upward offsets from the road.
				obj.transform.position = pr.position + pr.rotation * new Vector3(local.x, local.y, 0f);
				obj.transform.rotation = pr.rotation * template.localRotation;
				foreach (PathAwareObject aware in obj.GetComponentsInChildren<PathAwareObject>())
					aware.setBornPosition(path, z, local);
				laid.Add(obj);
			}
			// Only the first sorter whose name matches the level is used.
			return;
		}
	}

	public static void ClearPattern(Path path)
	{
		IList<GameObject> laid;
		if (!patterns.TryGetValue(path, out laid))
			return;
		foreach (GameObject obj in laid)
			ObjectPool.DefaultObjectPool.returnObjectToPool(obj);
		patterns.Remove(path);
	}

	// Revives the player at the closest relive point on the current path ahead of it or on the next path.
	public GameObject GetNearliestRelivePoint(GameObject deathPoint)
	{
		RoadFollower follower = Player.sharedPlayer().roadFollower;
		RelivePointObject best = null;
		float bestDistance = float.MaxValue;
		foreach (RelivePointObject point in FindObjectsOfType<RelivePointObject>())
		{
			Path path = point.getBornPath();
			// && binds tighter than ||: a point counts if it lies on the next path, or on the
			// current path at or past the player's proportion.
			bool ahead = path != null && (path == follower.GetNextPathScript() || path == follower.pathScript && point.getBornZProportion() >= follower.getCurrentProportion());
			float distance = Vector3.Distance(point.transform.position, deathPoint.transform.position);
			if (ahead && distance < bestDistance)
			{
				best = point;
				bestDistance = distance;
			}
		}
		// With no point ahead, the result is null and nobody is revived.
		if (best == null)
			return null;
		best.RelivePlayers();
		return best.gameObject;
	}
}
