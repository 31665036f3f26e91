/*
 * Runs the double-coin effect. OnDoubleCoin sets the player's coin multiplier to 2, starts the
 * timer and posts a countdown notice. Update advances the timer by frame time times the player's
 * clockScale, standing still while the player flies or is paused, and restores the multiplier to 1
 * once the tool's duration is reached.
 */
using System.Collections;
using UnityEngine;

public class DoubleCoinManager : MonoBehaviour
{
	/// <summary>
	/// A value of -1 means no effect is running; otherwise it holds the scaled seconds elapsed.
	/// </summary>
	private float duration = -1f;
	private float totalTime;

	void Start()
	{
		totalTime = ServiceFactory.SharedFactory.GetToolService().GetToolDuration(TOOL_TYPE.DOULE_COIN);
	}

	public void OnDoubleCoin()
	{
		GetComponent<ToolParticleActiveManager>().CreateGetToolParticle();
		duration = 0;
		Player.sharedPlayer().coinMultiplier = 2;
		Player.sharedPlayer().inGameStats.UpdateStats(TaskService.TARGET_TYPE_DOUBLECOIN_EFFECTION, 1);
		Hashtable ht = new Hashtable();
		ht.Add("ToolType", TOOL_TYPE.DOULE_COIN);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_CREAT_NEW_TOOL_COUNTDOWN, ht);
	}

	public float GetDuration()
	{
		return duration;
	}

	void Update()
	{
		Player player = Player.sharedPlayer();
		if (duration < 0 || player.isFlight || player.isPause)
			return;
		duration += Time.deltaTime * player.clockScale;
		if (duration >= totalTime) {
			duration = -1f;
			player.coinMultiplier = 1;
		}
	}

	public void KillDoubleCoin()
	{
		// Pushing the timer past totalTime makes the next counting Update end the effect. Because
		// Update skips frames while flying or paused, the end waits for those to stop.
		if (duration >= 0)
			duration = totalTime + 1;
	}
}
