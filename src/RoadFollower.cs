/*
 * Moves an object along a chain of road paths by a fraction of the current path. The chain is
 * pathScript, then nextPathScript, then pathAhead, with passed paths queued in pastPaths until
 * they return to the pool; crossing a path's end shifts the chain and posts
 * INGAME_ON_SWITCH_TO_NEXT_ROAD so PatternManager lays more road.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadFollower : MonoBehaviour
{
	public float speed = 25f;
	public float speedBackup = 25f;
	public FollowCamera followCamera;
	public Path pathScript;
	public Path pathAhead;
	public LinkedList<Path> pastPaths = new LinkedList<Path>();
	Path nextPathScript;
	float proportion;

	// Moves along the current path; a follower that carries the camera moves its parent (the rig "Momo").
	public void UpdatePosition()
	{
		if (pathScript == null)
			return;
		// proportion is distance over path length: speed 25, dt 0.02 and roadLength 100 add 0.005.
		proportion += speed * Player.dt / pathScript.roadLength;
		while (proportion >= 1f && nextPathScript != null)
		{
			// Carries the overshoot into the next path as distance: 1.02 on a 100-long path
			// becomes 2/50 = 0.04 on a 50-long path.
			proportion = (proportion - 1f) * pathScript.roadLength / nextPathScript.roadLength;
			pastPaths.AddLast(pathScript);
			pathScript = nextPathScript;
			nextPathScript = pathAhead;
			pathAhead = null;
			RemovePastPaths(false);
			Hashtable data = new Hashtable();
			data[ObstacleManager.NEXT_ROAD_KEY] = pathScript;
			NotificationCenter.DefaultCenter.PostNotification(new Notification(this, NotificationConstant.INGAME_ON_SWITCH_TO_NEXT_ROAD, data));
		}
		// With no next path, the follower stops at the end of the current one.
		if (proportion > 1f)
			proportion = 1f;
		PositionAndRotation pr = getPositionByProportion(pathScript, proportion);
		Transform rig = followCamera != null ? transform.parent : transform;
		rig.position = pr.position;
		rig.rotation = pr.rotation;
	}

	public static PositionAndRotation getPositionByProportion(Path path, float proportion)
	{
		int last = path.GetPathLength() - 1;
		// Points are spaced by proportion, not by distance: with 11 points, 0.35 lands halfway
		// from point 3 to point 4.
		float f = Mathf.Max(proportion, 0f) * last;
		int i = (int)f;
		// Clamps to the last segment, so proportion 1 gives the final point; a path needs at least
		// two points.
		if (i > last - 1)
			i = last - 1;
		Vector3 a = path.GetPathElement(i), b = path.GetPathElement(i + 1);
		return new PositionAndRotation(Vector3.Lerp(a, b, f - i), Quaternion.LookRotation(b - a, path.transform.up));
	}

	public static void ReturnRoad(Path path)
	{
		if (path == null)
			return;
		ObstacleManager.ClearPattern(path);
		// Returns the path's parent, the road object that Lay took from the pool.
		ObjectPool.DefaultObjectPool.returnObjectToPool(path.transform.parent.gameObject);
	}

	public float getCurrentProportion()
	{
		return proportion;
	}

	public void setCurrentProportion(float value)
	{
		proportion = value;
	}

	public Path GetNextPathScript()
	{
		return nextPathScript;
	}

	public void SetNextPathScript(Path path)
	{
		nextPathScript = path;
		// Keeps one path from sitting in both the next and ahead slots.
		if (pathAhead == path)
			pathAhead = null;
	}

	public void setPath(Path path)
	{
		pathScript = path;
	}

	// all = false keeps the piece just left, still under the camera.
	public void RemovePastPaths(bool all)
	{
		while (pastPaths.Count > (all ? 0 : 1))
		{
			ReturnRoad(pastPaths.First.Value);
			pastPaths.RemoveFirst();
		}
	}

	public void Reset()
	{
		pathScript = null;
		nextPathScript = null;
		proportion = 0f;
	}

	// Drops the pieces behind and under the follower (PatternManager has already replaced those ahead).
	public void deleteAllRoads()
	{
		if (pathScript != null)
			pastPaths.AddLast(pathScript);
		pathScript = null;
		RemovePastPaths(true);
	}
}
