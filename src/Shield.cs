/*
 * Times the shield power-up through duration, where -1 means off and 0 or more counts time since
 * OnShield. Update advances it by delta time scaled by clockScale, except while flying or paused.
 * When it reaches totalTime, which Start reads from the tool service, the shield ends. Expiry and
 * OnShieldCrashed both post the cool-down notification and recycle the shield particle. Each may
 * then grant 3 s of invincibility if no death rush or enlarge invincibility is active.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class Shield : MonoBehaviour
{
    /// <summary>
    /// -1 marks the shield as off; Update only counts while this is 0 or more.
    /// </summary>
    private float duration = -1f; 
    private float totalTime = 6f;

    /// <summary>
    /// Runs when the shield absorbs a hit. It plays the crush sound, posts the die notification,
    /// stops the timer, starts the cool-down, swaps the shield particle for a crash particle and
    /// kills the tool timer.
    /// </summary>
    public void OnShieldCrashed()
    {
        Player.sharedPlayer().shieldCrushAudio.Play();
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ON_DIE);
        duration = -1f; 
        var param = new Hashtable();
        param.Add("CoolDownIndex", "1-shield"); 
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ACTIVE_TOOL_COOL_DOWN, param);
        transform.GetComponent<ToolParticleActiveManager>().RecycleShieldParticle();

        // The crash particle sits under the player's fifth child and goes back to the pool after 2
        // s.
        var obj = ObjectPool.DefaultObjectPool.GetObjectFromPool("particles/hudun_pengzhuangxiaoshi");
        obj.transform.parent = Player.sharedPlayer().transform.GetChild(4);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay(obj.gameObject, 2.0f);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_TOOL_TIMER_KILL);

        // A negative deathRushDuration means no death rush is running, so only then, and without
        // enlarge invincibility, is invincibility granted.
        if(Player.sharedPlayer().deathRushDuration <0 && !Player.sharedPlayer().enlargeInvincible) 
            Player.sharedPlayer().InvincibleStart(3.0f);
    }

    public void OnShield()
    {
        transform.GetComponent<ToolParticleActiveManager>().CreateGetToolParticle();
        // The shield particle is only created when the shield is off, so collecting again while
        // active restarts the timer without adding a second particle.
        if (duration < 0)
        {
            transform.GetComponent<ToolParticleActiveManager>().CreateShieldParticle();
        }
        var param = new Hashtable();
        param.Add("ToolType", TOOL_TYPE.SHIELD); 
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_CREAT_NEW_TOOL_COUNTDOWN, param);

        Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_SHIELD_EFFECTION, 1);

        duration = 0f; 
        Player.sharedPlayer().inShield = true;
    }


	// Use this for initialization
	void Start () {
        totalTime = ServiceFactory.SharedFactory.GetToolService().GetToolDuration(TOOL_TYPE.SHIELD);
    }
	
	// Update is called once per frame
	void Update () 
	{
		if (duration >= 0 && !Player.sharedPlayer().isFlight && !Player.sharedPlayer().isPause)
		{
		    // With totalTime 6 and clockScale 2, the shield ends after 3 s of unpaused, non-flight
		    // game time.
		    duration +=Time.deltaTime * Player.sharedPlayer().clockScale;
			if (duration  >= totalTime)
			{
				duration = -1f;
                var param = new Hashtable();
                param.Add("CoolDownIndex", "1-shield"); 
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ACTIVE_TOOL_COOL_DOWN, param);
                Player.sharedPlayer().inShield = false;
                transform.GetComponent<ToolParticleActiveManager>().RecycleShieldParticle();
                // The shield-over stat is only counted when invincibility is granted on expiry.
                if(!Player.sharedPlayer().enlargeInvincible && Player.sharedPlayer().deathRushDuration <0 )
                {
                    Player.sharedPlayer().InvincibleStart(3.0f); 
                    Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_SHIELD_OVER, 1);
                }
		    }
		}
	}

	public float GetDuration()
	{
		return duration;
	}

    /// <summary>
    /// Moves an active shield's duration past totalTime, so the next counting Update ends it
    /// through the normal expiry path; an inactive shield is left alone.
    /// </summary>
    public void KillShield()
    {
         if (duration >= 0)
            duration = (totalTime + 1);
    }
}
