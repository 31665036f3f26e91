/*
 * Pushes the scene-wide Physics.gravity sideways along the player's parent right axis after a lane
 * switch, then lets it decay linearly to zero. The switch handlers set gravityX to plus or minus 4
 * and start a decay lasting leftRightSpeed / 0.3 seconds. Update applies the gravity, then
 * advances the decay with Player.dt.
 */
using UnityEngine;
using Holoville.HOTween;

public class SwitchLaneParticleForcer : MonoBehaviour {
private float maxForceLeftRight = 4f;
private float maxAngleUpwards = 8f;
private float timeFactor = 3f / 10f;

public float gravityX;

private Tweener tweenLeft;
private Tweener tweenRight;

public float tailStart;
public float tailEnd;
public float tailDuration;
public float TailTotaltime;

public void startTweenTailGravityX(float _TailTotaltime, float _tailEnd){
    tailStart = gravityX;
    tailEnd = _tailEnd;
    tailDuration = 0f;
    TailTotaltime = _TailTotaltime;
}

void Start(){
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_LEFT);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_RIGHT);
}

void Update () {
    Physics.gravity = Player.sharedPlayer().transform.parent.right.normalized * gravityX;

	// A negative tailDuration means no decay is running. Example: with 1 s total, halfway through
	// gravityX = 4 + (0 - 4) * 0.5 = 2.
	if(tailDuration >= 0f){
		tailDuration += Player.dt;
		float f = tailDuration / TailTotaltime;
		gravityX = tailStart + ( tailEnd-tailStart ) * f;

		if(f>=1f){
			gravityX = tailEnd;
			tailDuration = -1f;
		}
	}
}

void onSwitchLeft(){
    gravityX = maxForceLeftRight;
	startTweenTailGravityX(Player.sharedPlayer().leftRightSpeed/timeFactor,0f);
}

void onSwitchRight(){
    gravityX = -maxForceLeftRight;
    startTweenTailGravityX(Player.sharedPlayer().leftRightSpeed / timeFactor, 0f);
}
}
