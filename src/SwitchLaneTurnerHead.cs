/*
 * Posts a return-head notification on a repeating timer and flashes the first child Renderer's
 * _Alpha between 1 and 0.2 while blinking.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class SwitchLaneTurnerHead : MonoBehaviour {
	
	private Renderer skinnedRenderer;
	private float turningBackTime = 10;
	private void Start() {
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_START_BLINK);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_END_BLINK);
		StartCoroutine(TurnBack());
	}
	
	/// <summary>
	/// Each run waits turningBackTime (10) seconds, plus another 10 if the component is disabled
	/// when it starts, then posts and launches a fresh TurnBack as its successor. skinnedRenderer
	/// is fetched only after the first posting, so until then FlashUpdate returns early and
	/// EndBlink only resets blinkDuration.
	/// </summary>
	private IEnumerator TurnBack(){
		if(enabled == false){ 
			yield return new WaitForSeconds(turningBackTime);
		}
		
		yield return new WaitForSeconds(turningBackTime);
		
		Debug.Log("<color=red>notse:</color> return");

		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_ON_RETURN_HEAD);
		
		StartCoroutine(TurnBack());

		skinnedRenderer = GetComponentInChildren<Renderer>();
	}

	private float blinkDuration = -1;
	private void Update() {
		// With 0.2, each alpha cycle lasts 0.4 s of Time.time.
		if(blinkDuration >= 0f){
			blinkDuration += Player.dt;
			FlashUpdate(0.2f);
		}
	}
	
	public void FlashUpdate(float duration){
		float t = Mathf.PingPong(Time.time, duration) / duration;
		if(skinnedRenderer == null || skinnedRenderer.materials == null){
			return;
		}
		for(int i = 0; i<skinnedRenderer.materials.Length;i++)
			skinnedRenderer.materials[i].SetFloat("_Alpha", 
			                                      Mathf.Lerp(1, 0.2f, t));
	}
	public void StartBlink(){
		Debug.Log("start blink");
		blinkDuration = 0f;
	}
	
	public void EndBlink(){
		blinkDuration = -1f;
		if(skinnedRenderer == null){
			return;
		}
		
		for(int i = 0; i<skinnedRenderer.materials.Length;i++)
			skinnedRenderer.materials[i].SetFloat("_Alpha", 
			                                      1f);
	}
	
	public void SetAlpha(float alpha){
		for(int i = 0; i<skinnedRenderer.materials.Length;i++)
			skinnedRenderer.materials[i].SetFloat("_Alpha", 
			                                      alpha);
	}
}
