/*
 * Launches obstacles the invincible player hits, moving them along a jump-like path until they
 * vanish. Flyaway skips some named parts of the level. For any other object it plays the impact
 * sound and effect, computes a launch state and stores it by object. Update moves each stored
 * object along the player's parent up, forward and right axes. Once an object falls back below a
 * set height, Update hides it and shows a burst. The entry is removed a second later, and
 * isFlyingaway reports whether an object is still tracked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-object launch state. localY is the height gained along up since launch, and finished stops
/// further movement.
/// </summary>
public class FlyawayStatus{
	public Vector3 up;
	public Vector3 forward;
	public Vector3 right;
	public Vector3 flyPosition;
	public float velocityY;
	public float velocityZ;
	public float velocityX;
	public float rotateVelocityZ;
	public float rotateVelocityX;
	public float gravity;
	public float localY;
	public bool finished;
}

public class ObstacleFlyaway : MonoBehaviour 
{
	/// <summary>
	/// Static, so consecutive launches alternate left and right across all instances.
	/// </summary>
	private static bool goLeft = false;

	private IDictionary<GameObject, FlyawayStatus> objectRotations = new Dictionary<GameObject, FlyawayStatus>();

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	public bool isFlyingaway(GameObject obj){
		return objectRotations.ContainsKey(obj);
	}
	
	private void ShowEffect(GameObject obj){
		GameObject effect = ObjectPool.DefaultObjectPool.GetObjectFromPool("particles/flyAwayDisappear");
		effect.transform.position = obj.transform.position;
		effect.transform.localRotation = Quaternion.identity;
		obj.SetActive(false);

		StartCoroutine(returnEffect(effect, obj));

		Player.sharedPlayer().obstacleFlyawayBoomAudio.Play();
	}
	
	private IEnumerator returnEffect(GameObject effect, GameObject obj){
		yield return new WaitForSeconds(1f);
		ObjectPool.DefaultObjectPool.returnObjectToPool(effect);
		// The entry is removed only after the burst ends, so isFlyingaway stays true until then.
		objectRotations.Remove(obj);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(Player.sharedPlayer().isPause){
			return;
		}
		
		foreach(GameObject obj in objectRotations.Keys)
		{
			FlyawayStatus fs = objectRotations[obj];
			
			if(fs.finished){
				continue;
			}

			// Velocity is updated before position, using the player's time step.
			fs.velocityY += fs.gravity * Player.dt;
			fs.localY += fs.velocityY * Player.dt;

			//calc position;
			obj.transform.position += fs.up * fs.velocityY * Player.dt + fs.forward * fs.velocityZ * Player.dt + fs.right * fs.velocityX * Player.dt; 
			// Rotation is applied in fixed degrees per frame, not scaled by time.
			obj.transform.Rotate(new Vector3(fs.rotateVelocityX, 0f, fs.rotateVelocityZ));
			
			//check effect
			if(fs.localY < 5 && fs.velocityY < 0){
				fs.finished = true;
				
				ShowEffect(obj);
			}
		}
	}
	
	public void Flyaway(GameObject obj){
		// Road parts, walls and split pieces matching these names are never launched.
		if(obj.name.Equals("T_LQ_dangban") || obj.name.StartsWith("Platform") || obj.name.StartsWith("ValleyWall") || obj.name.StartsWith("AS_L_thinN") || obj.name.StartsWith("seer_road-split")){
			return;
		}
		Debug.Log("fly away obj " + obj.name + " " + obj.GetHashCode());
		
		//play audio here
		Player.sharedPlayer().obstacleFlyawayAudio.Play();
		
		//play effect
		GameObject efObj = ObjectPool.DefaultObjectPool.GetObjectFromPool("particles/wudi_pengzhuangfankui");
		// The impact effect is attached to the player's child 4 and goes back to the pool after 1
		// s.
		efObj.transform.parent = Player.sharedPlayer().transform.GetChild(4);
		efObj.transform.localPosition = Vector3.zero;
		efObj.transform.localScale = Vector3.one;
		efObj.transform.localRotation = Quaternion.identity;
		ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay(efObj, 1);
		
		goLeft = !goLeft;
		
		FlyawayStatus fs = new FlyawayStatus();
		
		fs.up = Player.sharedPlayer().transform.parent.up.normalized;
		fs.forward = Player.sharedPlayer().transform.parent.forward.normalized;
		fs.right = Player.sharedPlayer().transform.parent.right.normalized;

		float height = 6f;
		float timeH = 0.4f;		//time to the highest point

		// With a height of 6 and a rise time of 0.4, gravity is -2·6/0.16 = -75 and the start
		// velocity is 75·0.4 = 30. The peak is then 30²/(2·75) = 6.
		fs.gravity = -2 * height / (timeH * timeH);

		fs.velocityY = -fs.gravity * timeH;

		// Forward speed is 100 more than the road speed.
		fs.velocityZ = Player.sharedPlayer().roadFollower.speed + 100f;

		fs.velocityX = goLeft ? -15 : 15;

		fs.rotateVelocityZ = goLeft ? -2 : 2;

		fs.rotateVelocityX = 0.5f;

		fs.localY = 0;

		// The indexer overwrites any state already stored for the same object.
		objectRotations[obj] = fs;
		
		Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_OBSTACLE_FLY_AWAY, 1);
	}
	

}
