/*
 * Runs the enlarge tool. OnEnlarge grows the player's child 3 (Character in the scene builder) to
 * 2.5 times its size over 0.3 seconds, sets enlargeInvincible and posts a countdown notice. Update
 * counts scaled time, standing still while the player flies or is paused, up to the tool's
 * duration. It then tweens the size back to 1, posts the cool-down for the "0-enlarge" button and,
 * when deathRushDuration is negative, starts 3 seconds of invincibility.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class Enlarge : MonoBehaviour
{
	private float duration = -1f;
	private float totalTime;

	void Start()
	{
		totalTime = ServiceFactory.SharedFactory.GetToolService().GetToolDuration(TOOL_TYPE.ENLARGE);
	}

	public bool isEnlarging()
	{
		return duration >= 0;
	}

	public void OnEnlarge()
	{
		Player player = Player.sharedPlayer();
		GetComponent<ToolParticleActiveManager>().CreateGetToolParticle();
		// The grow tween runs only from the idle state; a pickup during an active effect just
		// restarts the timer at 0.
		if (duration < 0)
			HOTween.To(player.transform.GetChild(3), 0.3f, new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 2.5f)));
		duration = 0;
		player.enlargeInvincible = true;
		player.inGameStats.UpdateStats(TaskService.TARGET_TYPE_ENLARGE_EFFECTION, 1);
		Hashtable ht = new Hashtable();
		ht.Add("ToolType", TOOL_TYPE.ENLARGE);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_CREAT_NEW_TOOL_COUNTDOWN, ht);
	}

	void Update()
	{
		Player player = Player.sharedPlayer();
		if (duration < 0 || player.isFlight || player.isPause)
			return;
		duration += Time.deltaTime * player.clockScale;
		// Until totalTime is reached nothing else changes. Setting duration to -1 afterwards stops
		// further counting and makes isEnlarging false.
		if (duration < totalTime)
			return;
		duration = -1f;
		player.enlargeInvincible = false;
		HOTween.To(player.transform.GetChild(3), 0.3f, new TweenParms().Prop("localScale", Vector3.one));
		Hashtable ht = new Hashtable();
		ht.Add("CoolDownIndex", "0-enlarge");
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ACTIVE_TOOL_COOL_DOWN, ht);
		if (player.deathRushDuration < 0)
			player.InvincibleStart(3f);
	}

	public void KillEnlarge()
	{
		// Pushing the timer past totalTime lets the next counting Update run the whole shrink,
		// cool-down and invincibility path rather than skipping it.
		if (duration >= 0)
			duration = totalTime + 1;
	}
}
