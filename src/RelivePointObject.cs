/*
 * Stores a path, a proportion along it and a local birth position; RelivePlayers then puts the
 * shared player's road follower back on that path at that proportion. It does nothing when the
 * relive path is already the follower's pathAhead. It rebuilds the past-path list and keeps a
 * sensible upcoming path. It pauses the game if that upcoming path sits far from the new current
 * one, then sets the lane and height from the birth position.
 */
using UnityEngine;
using Holoville.HOTween;

public class RelivePointObject : PathAwareObject
{
	public RelivePointObject ()
	{
	}
	
	/// <summary>
	/// Only records the values; nothing moves until RelivePlayers reads them.
	/// </summary>
	public override void setBornPosition(Path _path,float _zProportion,Vector3 _bornLocalPosition)
	{
		this.path = _path;
		this.zProportion = _zProportion;
		this.bornLocalPosition = _bornLocalPosition;
	}
	
    public void RelivePlayers()
    {
        var roadFollower = Player.sharedPlayer().roadFollower;

        if (roadFollower != null)
        {
            var nextPathScript = roadFollower.GetNextPathScript();

            if(nextPathScript != null)        
                Debug.Log("next path upon death "+ nextPathScript.transform.position);


            var pathAhead = roadFollower.pathAhead;

            // A relive path equal to pathAhead is treated as too far ahead, and the player is left
            // where it is.
            if (path == pathAhead)
            {
                Debug.LogError("relive point is too far !!!!!");
                return;
            }

            // When the relive path is the follower's next path, the current path joins pastPaths
            // before RemovePastPaths(true) runs over them.
            if (nextPathScript == path)
            {
                roadFollower.pastPaths.AddLast(roadFollower.pathScript);
            }
            roadFollower.RemovePastPaths(true);


            roadFollower.Reset();

            roadFollower.enabled = activeAtStart;

            roadFollower.setPath (path);

            roadFollower.setCurrentProportion(zProportion);

            // The relive path becomes current in this case, so the follower's next path advances
            // to pathAhead; otherwise the old next path is kept.
            if (nextPathScript == path)
            {
                Debug.LogError("pathAhead.name" + pathAhead.name);
                roadFollower.SetNextPathScript(pathAhead);
            }
            else {
                roadFollower.SetNextPathScript(nextPathScript); 
            }
           
            // A next path more than 120 units from the new current path stops play: pause flag on,
            // timeScale 0 and player control off.
            if (nextPathScript != null && Vector3.Distance(roadFollower.pathScript.transform.position, nextPathScript.transform.position) > 120f)
            {
                Debug.LogError("path not in corectpostion");
                Player.sharedPlayer().isPause = true;
                Time.timeScale = 0f;
                Player.sharedPlayer().isControl = false;
            }

            // The birth x picks the lane: below -1 goes left, above 1 goes right, and anything
            // from -1 to 1 goes to the middle, so x = -2 means left. Only the birth y is then
            // written to the position.
            if (bornLocalPosition.x < -1f)
            {
                Player.sharedPlayer().putOnLeft();
            }
            else if (bornLocalPosition.x > 1f)
            {
                Player.sharedPlayer().putOnRight();
            }
            else
            {
                Player.sharedPlayer().setToMiddle();
            }
            Player.sharedPlayer().transform.localPosition = new Vector3(Player.sharedPlayer().transform.localPosition.x,
                bornLocalPosition.y,Player.sharedPlayer().transform.localPosition.z);
        }
    }
}
