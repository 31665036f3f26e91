/*
 * Runs the timed magnet power-up on the player. OnMagnet starts or restarts it: the trigger
 * collider is enabled, the buff flag is set, effects and a countdown notification are posted, and
 * the loop audio starts after a short delay. Update advances duration in scaled game time and ends
 * the effect once it reaches the tool's total duration. KillMagnet forces that end on the next
 * counting frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MagnetManager : MonoBehaviour 
{
	/// <summary>
	/// -1 means inactive. Any value of 0 or more is the time elapsed in the current magnet.
	/// </summary>
	private float duration = -1f;
	
	private float totalTime;
	
	private GameObject fx;
	
	private GameObject magnetTrigger;

	public void Start()
	{
		// Total length is read once from the tool service.
		totalTime = ServiceFactory.SharedFactory.GetToolService().GetToolDuration(TOOL_TYPE.MAGNET);
	}
	
	public void OnMagnet()
	{
		if(magnetTrigger == null){
			magnetTrigger = GameObject.Find("MagnetTrigger").gameObject;
		}

		transform.GetComponent<ToolParticleActiveManager>().CreateGetToolParticle();
		// The magnet particle is created only when no magnet is running. A repeat pickup only
		// resets duration to 0, which extends the effect.
		if(duration < 0){
			transform.GetComponent<ToolParticleActiveManager>().CreateMagnetParticle();
		}
		magnetTrigger.collider.enabled = true;
		Player.sharedPlayer().magnetBuff = true;
		duration = 0;
		Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_MAGNET_EFFECTION, 1);

		Hashtable ht = new Hashtable();
		ht.Add("ToolType", TOOL_TYPE.MAGNET);
		NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_CREAT_NEW_TOOL_COUNTDOWN, ht);

		StartCoroutine(startLoopMagnetAudio());
	}
	
	IEnumerator startLoopMagnetAudio(){
		// Loop audio starts 0.4 s after pickup.
		yield return new WaitForSeconds(0.4f);
		
		Player.sharedPlayer().magnetLoopAudio.Play();
	}
	
	public float GetDuration(){
		return duration;
	}
	
	private void Update(){
		// Counting stops while the player is flying or paused, and the player's clockScale speeds
		// it up or slows it down. magnetTrigger is always set here, because duration leaves -1
		// only in OnMagnet.
		if(duration >= 0 && !Player.sharedPlayer().isFlight && !Player.sharedPlayer().isPause) {
			duration += Time.deltaTime * Player.sharedPlayer().clockScale;
			if(duration >= totalTime) {
				duration = -1f;
				
				Hashtable ht = new Hashtable();
				ht.Add("CoolDownIndex", "2-magnet");
				NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_ACTIVE_TOOL_COOL_DOWN, ht);
				Player.sharedPlayer().magnetBuff = false;
				transform.GetComponent<ToolParticleActiveManager>().RecycleMagnetParticle();
				magnetTrigger.collider.enabled = false;

				Player.sharedPlayer().magnetLoopAudio.Stop();
			}
		}
	}
	
	public void KillMagnet()
	{
		if(duration >= 0){
			// Setting duration past totalTime makes the next counting Update run the end branch.
			// If no magnet is running, nothing changes.
			duration = totalTime + 1;
		}
	}
}
