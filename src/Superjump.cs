/*
 * Acts as a jump pad. Awake attaches a particle effect and finds a PathAwareObject on this object
 * or a parent. When the object named PlayerNoumenon enters the trigger, it starts the player's
 * super jump with this pad's position and path data, attaches a pooled trail, updates stats and
 * plays a sound.
 */
using UnityEngine;

public class Superjump : MonoBehaviour {

	private PathAwareObject pathAwareOjbect;
	
	[HideInInspector] 
	public float	jumpHeight	=	10.0f;

	[HideInInspector] 
	public float	jumpHalfTime		=	1.0f;
	
	void	Awake()
	{
		GameObject particle	=	(GameObject)GameObject.Instantiate(Resources.Load("particles/Tanbantexiao"));
		particle.transform.parent			=	transform;
		particle.transform.localPosition	=	Vector3.zero;
		particle.transform.localRotation	=	Quaternion.identity;

		pathAwareOjbect		=	GetComponent<PathAwareObject> ();
		// OnTriggerEnter reads this reference, so a PathAwareObject must exist on the object or an
		// ancestor.
		if (pathAwareOjbect == null)
		{
			pathAwareOjbect	=	GetComponentInParent<PathAwareObject>();
		}
	}
    void    OnTriggerEnter(Collider other)
    {
		if (other.gameObject.name == "PlayerNoumenon")
		{
			Player.sharedPlayer().ReadyToSuperJump(jumpHeight,jumpHalfTime,this.transform.position,pathAwareOjbect.getBornZProportion(),pathAwareOjbect.getBornPath());
			
			Player.sharedPlayer().superJumpEffect	=	ObjectPool.DefaultObjectPool.GetObjectFromPool("particles/tanban_juesetuowei",null,null);
			Player.sharedPlayer().superJumpEffect.transform.parent =	Player.sharedPlayer().transform;
			// Parented to the player one unit behind on z, with no rotation of its own.
			Player.sharedPlayer().superJumpEffect.transform.localPosition	=	new Vector3(0,0,-1);
			Player.sharedPlayer().superJumpEffect.transform.localRotation	=	Quaternion.identity;

            Debug.LogError(" kpichangge  is in with superjump");
            Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_SUPER_JUMP_EFFECTION,1);
			// The pooled trail is handed back after jumpHalfTime seconds.
			ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay(Player.sharedPlayer().superJumpEffect,jumpHalfTime);

            Player.sharedPlayer().superJumpAudio.Play();
		}
    }
}
