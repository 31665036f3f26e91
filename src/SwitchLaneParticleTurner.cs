/*
 * Tilts, spins and lowers this transform to follow lane switches and swimming, periodically plays
 * a turn-around pose, and flashes material alpha while blinking. The switch and swim-up handlers
 * each build fresh HOTween sequences that tilt and then return to identity rotation. The shared
 * turnBackSeq is built once in Awake and replayed by Update every 30 units of Player.dt. While it
 * runs, isTurningBack is set and those handlers do nothing until the sequence completes. Swim-down
 * moves this transform and one child of the player down and back.
 */
using UnityEngine;
using Holoville.HOTween;

public class SwitchLaneParticleTurner : MonoBehaviour {
public float maxAngle = 15f;
public float maxAngleUpwards = 15f;
public float maxRoll;
public float maxAngleSwimDownEnd;
public float maxSwimDownShrinkScale = 1f;
private float maxSwimDownYOffset = -0.4f;

/// <summary>
/// Each half of a tilt takes leftRightSpeed / timeFactor seconds; for example 0.3 / 3 gives 0.1 s
/// out and 0.1 s back.
/// </summary>
public float timeFactor = 3f;
private float originalScale;
private Sequence turnBackSeq;
private bool isTurningBack;
private float turningBackTime = 30f;
/// <summary>
/// Accumulates Player.dt only while the player is not paused; reaching turningBackTime triggers
/// turnBack.
/// </summary>
private float turningBackDuration;

/// <summary>
/// A value below zero means not blinking; only the sign is read.
/// </summary>
private float blinkDuration = -1f;
private Renderer skinnedRenderer;

private void Awake() {
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_LEFT);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_RIGHT);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWIMUP);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWIMDOWN_START);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWIMDOWN_END);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_START_BLINK);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_END_BLINK);
	
	originalScale = transform.localScale.x;
	
	turnBackSeq = new Sequence(
		new SequenceParms()
		.OnComplete(() => turnBackComplete()));
	// Kept alive after completion so turnBack can replay it with Restart.
	turnBackSeq.autoKillOnComplete = false;
	
	Vector3 showExpressionAngle = new Vector3(-30,-170,0);
	
	// The first 0.2 s tween turns to the pose, and its OnComplete posts the blink-expression
	// notification as the pose is reached.
	TweenParms showExpressionParm = new TweenParms()
		.Prop("localRotation" , showExpressionAngle)
		.OnComplete(() => showExpression());
	
	 
	turnBackSeq.Append( HOTween.To(transform, 
	                               0.2f, 
	                               showExpressionParm));
	
	// Tweening to the angle already held makes this a 1 s hold. The next step returns to identity
	// in 0.2 s, 1.4 s in all before turnBackComplete clears isTurningBack.
	turnBackSeq.Append( HOTween.To(transform, 
		                               1f, 
		                               "localRotation",
		                               showExpressionAngle,
		                               false, EaseType.Linear, 0f) );
	
	turnBackSeq.Append( HOTween.To(transform, 
		                               0.2f, 
		                               "localRotation",
		                               Quaternion.Euler(0,0,0),
		                               false, EaseType.Linear, 0f) );

	// The alpha methods below write _Alpha on every material of this renderer.
	skinnedRenderer = GetComponentInChildren<Renderer>();
}

private void Update() {
	if(Player.sharedPlayer() == null)
		return;
	
	if(Player.sharedPlayer().isPause) return;

	turningBackDuration += Player.dt;
	// The counter resets even when turnBack declines, so the next attempt waits another full 30.
	if(turningBackDuration >= turningBackTime){
		turningBackDuration = 0f;
		turnBack();
	}

	if(blinkDuration >= 0f){
		blinkDuration += Player.dt;
		FlashUpdate(0.2f);
	}
}

private void showExpression(){
	NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_ON_EXPRESSION_BLINK);
}

private void turnBackComplete(){
	isTurningBack = false;
}

private void turnBack(){
	// No turn-around while accelerating, enlarging, dying or in a tunnel; each check needs the
	// named component on the player object.
	if(Player.sharedPlayer().GetComponent<SpeedManager>().isInAccelerator() ||
		Player.sharedPlayer().GetComponent<Enlarge>().isEnlarging() ||
		Player.sharedPlayer().inDieAnimation || 
		Player.sharedPlayer().GetComponent<TunnelSideGameManager>().GetIsInTunnel()){ 
		return;
	}

	isTurningBack = true;
	turnBackSeq.Restart();
}

private void onSwitchLeft(){
	if(enabled == false){
		return;
	}
	// Skipped while turning back so two sequences never drive localRotation at once.
	if(isTurningBack){ 
		return;
	}
	// Yaws by -maxAngle with roll maxRoll, then returns to identity; onSwitchRight mirrors both
	// signs.
	Sequence seq = new Sequence(
		new SequenceParms());
	seq.Append( HOTween.To(transform, 
	                       Player.sharedPlayer().leftRightSpeed/timeFactor, 
	                       "localRotation",
	                       Quaternion.Euler(0,-maxAngle,maxRoll),
	                       false, EaseType.Linear, 0f) );
	seq.Append( HOTween.To(transform, 
	                       Player.sharedPlayer().leftRightSpeed/timeFactor, 
	                       "localRotation",
	                       Quaternion.Euler(0,0,0),
	                       false, EaseType.Linear, 0f) );
	seq.Play();
}

private void onSwitchRight(){
	if(enabled == false){
		return;
	}
	if(isTurningBack){ 
		return;
	}
	Sequence seq = new Sequence(
		new SequenceParms());
	seq.Append( HOTween.To(transform, 
	                       Player.sharedPlayer().leftRightSpeed/timeFactor, 
	                       "localRotation",
	                       Quaternion.Euler(0,maxAngle,-maxRoll),
	                       false, EaseType.Linear, 0f) );
	seq.Append( HOTween.To(transform, 
	                       Player.sharedPlayer().leftRightSpeed/timeFactor, 
	                       "localRotation",
	                       Quaternion.Euler(0,0,0),
	                       false, EaseType.Linear, 0f) );
	seq.Play();
}


private void onSwimup(){
	if(enabled == false){
		return;
	}
	if(isTurningBack){ 
		return;
	}
	// Integer Random.Range excludes its maximum, so 1..5 gives a 1-in-5 barrel roll, and the inner
	// 1..2 picks its direction evenly. After the 0.35 s spin, the zero-length tween snaps the
	// euler angles back to 0.
	if(Random.Range(1,6)==1){
		Sequence seq = new Sequence(
			new SequenceParms());
		if(Random.Range(1,3) == 1){
			seq.Append( HOTween.To(transform, 
		                       0.35f, 
		                       "localEulerAngles",            
		                       new Vector3(0, 0, 360), 
		                       false, EaseType.Linear, 0f) );
		}else{
			seq.Append( HOTween.To(transform, 
		                           0.35f, 
		                           "localEulerAngles",            
		                           new Vector3(0, 0, -360), 
		                           false, EaseType.Linear, 0f) );
		}
		seq.Append( HOTween.To(transform, 
	                       0f, 
		                   "localEulerAngles",            
	                       new Vector3(0, 0, 0), 
	                       false, EaseType.Linear, 0f) );
		seq.Play();
	}
	// Runs whether or not the roll happened: a pitch by maxAngleUpwards and back, timed like the
	// lane tilts.
	Sequence seq2 = new Sequence(
		new SequenceParms());
	Quaternion q = Quaternion.Euler(maxAngleUpwards,0,0);
	seq2.Append( HOTween.To(transform, 
	                       Player.sharedPlayer().leftRightSpeed/timeFactor, 
	                       "localRotation",
	                       q,
	                       false, EaseType.Linear, 0f) );
	seq2.Append( HOTween.To(transform, 
	                       Player.sharedPlayer().leftRightSpeed/timeFactor, 
	                       "localRotation",
	                       Quaternion.Euler(0,0,0),
	                       false, EaseType.Linear, 0f) );
	seq2.Play();
}

private void onSwimDownStart(){
	if(enabled == false){
		return;
	}
	
	// While enlargeInvincible is set, the dive lowers nothing. Otherwise this transform moves to y
	// -0.4 and the player child at GetChild path 3,0,0,2 moves to y -0.9 (-0.4 - 0.5), so that
	// child depends on the hierarchy's sibling order.
	if(Player.sharedPlayer().enlargeInvincible == false){
		HOTween.To(transform,
       	                    Player.sharedPlayer().swimDownTransitionTime, 
       	                    "localPosition",			           
       	                    new Vector3(transform.localPosition.x,
       	                                maxSwimDownYOffset,
       	                                transform.localPosition.z), 
       	                    false, EaseType.Linear, 0f);
		HOTween.To(Player.sharedPlayer().transform.GetChild(3).GetChild(0).GetChild(0).GetChild(2),
									Player.sharedPlayer().swimDownTransitionTime, 
									"localPosition",			           
									new Vector3(0f,
												maxSwimDownYOffset-0.5f,
												0f), 
									false, EaseType.Linear, 0f);
		}
}

private void onSwimDownEnd(){
	if(enabled == false){
		return;
	}
	// Restores y to 0 whether or not the dive lowered it. This transform keeps its x and z, while
	// the child is set to the origin.
	HOTween.To(transform, 
	           Player.sharedPlayer().swimDownTransitionTime, 
	           "localPosition",			           
	           new Vector3(transform.localPosition.x,
	                       0,
	                       transform.localPosition.z), 
	           false, EaseType.Linear, 0f);
	HOTween.To(Player.sharedPlayer().transform.GetChild(3).GetChild(0).GetChild(0).GetChild(2),
	                       Player.sharedPlayer().swimDownTransitionTime, 
	                       "localPosition",			           
	                       new Vector3(0f,
	                                   0,
	                                   0f), 
	                       false, EaseType.Linear, 0f);
}

public void FlashUpdate(float duration){
	// PingPong over Time.time makes t run 0 to 1 and back every 2 * duration seconds, so with 0.2
	// the alpha cycles from 1 to 0.2 every 0.4 s. For example, Time.time 0.1 gives t 0.5 and alpha
	// 0.6.
	float t = Mathf.PingPong(Time.time, duration) / duration;
	for(int i = 0; i<skinnedRenderer.materials.Length;i++)
		skinnedRenderer.materials[i].SetFloat("_Alpha", 
		                                     Mathf.Lerp(1, 0.2f, t));
}
public void StartBlink(){
	blinkDuration = 0f;
}

/// <summary>
/// Stops flashing and restores full alpha immediately rather than waiting for Update.
/// </summary>
public void EndBlink(){
	blinkDuration = -1f;
	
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
