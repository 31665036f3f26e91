using UnityEngine;

public class PatternManager : MonoBehaviour
{
	// path is where the follower runs next: the two pieces after it are laid (next and ahead).
	public void OnNextRoadReady(Path path)
	{
		RoadFollower follower = GetComponent<RoadFollower>();
		if (path != follower.pathScript && path != follower.GetNextPathScript())
		{
			RoadFollower.ReturnRoad(follower.GetNextPathScript());
			RoadFollower.ReturnRoad(follower.pathAhead);
			follower.pathAhead = null;
			follower.SetNextPathScript(null);
		}
		if (follower.GetNextPathScript() == null)
			follower.SetNextPathScript(Lay(path));
		if (follower.pathAhead == null && follower.GetNextPathScript() != null)
			follower.pathAhead = Lay(follower.GetNextPathScript());
	}

	// Takes the selected road from the pool and puts its path's start on the end of prev.
	Path Lay(Path prev)
	{
		string level;
		int zone;
		string name = GetComponent<RoadSelector>().NextRoad(out level, out zone);
		GameObject road = ObjectPool.DefaultObjectPool.GetObjectFromPool(name);
		if (road == null)
		{
			Debug.LogError("road not found: " + name);
			return null;
		}
		Path path = road.GetComponentInChildren<Path>();
		PositionAndRotation end = RoadFollower.getPositionByProportion(prev, 1f);
		road.transform.rotation = end.rotation;
		road.transform.position = end.position;
		path.CorrectPath();
		road.transform.position += end.position - path.GetPathElement(0);
		path.CorrectPath();
		ObstacleManager.LayPattern(path, level, zone);
		return path;
	}
}
