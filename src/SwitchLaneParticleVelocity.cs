/*
 * Kicks legacy particles sideways on each lane switch and lets the push fade out. The handlers set
 * gravityX and forceX to plus or minus 15 and start HOTween tweens that drive those public fields
 * to 0 by name, so renaming either field breaks its tween. Every frame, Update copies gravityX
 * into the emitter's local x velocity and forceX into the particle animator's x force.
 */
using UnityEngine;
using Holoville.HOTween;

public class SwitchLaneParticleVelocity : MonoBehaviour {
public float maxForceLeftRight = 15f;
public float maxForceX = 15f;
public float maxAngleUpwards = 15f;

public float gravityX;
public float forceX;
public float timeFactor = 3f;

private ParticleEmitter emitter;
private ParticleAnimator animator;

void Start(){
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_LEFT);
	NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_RIGHT);
	
	emitter = GetComponent<ParticleEmitter>();
	animator = GetComponent<ParticleAnimator>();
}

void Update () {
	// Only x is overwritten; the emitter's current y and z velocity are kept.
	emitter.localVelocity = new Vector3(gravityX, emitter.localVelocity.y, emitter.localVelocity.z);
	animator.force = new Vector3(forceX, 0, 0);
}

void onSwitchLeft(){
    gravityX = maxForceLeftRight;

    {
        Sequence seq = new Sequence(
        new SequenceParms());
        {
            // The last argument is a delay equal to the duration, so the value holds at 15 for
            // that time and then falls linearly to 0. For example, leftRightSpeed 0.3 and
            // timeFactor 3 give 0.1 s held and 0.1 s of fade.
            seq.Append(HOTween.To(this,
                                   Player.sharedPlayer().leftRightSpeed / timeFactor,
                                   "gravityX",
                                   0,
                                   false, EaseType.Linear, Player.sharedPlayer().leftRightSpeed / timeFactor));
            seq.Play();
        }
    }

    forceX = maxForceX;
    {
        Sequence seq = new Sequence(
        new SequenceParms());
        {
            seq.Append(HOTween.To(this,
                      Player.sharedPlayer().leftRightSpeed / timeFactor,
                      "forceX",
                      0,
                      false, EaseType.Linear, Player.sharedPlayer().leftRightSpeed / timeFactor));
            seq.Play();
        }
    }
}

/// <summary>
/// Mirror of onSwitchLeft with negated start values.
/// </summary>
void onSwitchRight(){
	gravityX = -maxForceLeftRight;
    {
        Sequence seq = new Sequence(
        new SequenceParms());
        {
            seq.Append(HOTween.To(this,
                                   Player.sharedPlayer().leftRightSpeed / timeFactor,
                                   "gravityX",
                                   0,
                                   false, EaseType.Linear, Player.sharedPlayer().leftRightSpeed / timeFactor));
            seq.Play();
        }
    }

    forceX = -maxForceX;
    {
        Sequence seq = new Sequence(
        new SequenceParms());
        {
            seq.Append(HOTween.To(this,
                      Player.sharedPlayer().leftRightSpeed / timeFactor,
                      "forceX",
                      0,
                      false, EaseType.Linear, Player.sharedPlayer().leftRightSpeed / timeFactor));
            seq.Play();
        }
    }
}
}
