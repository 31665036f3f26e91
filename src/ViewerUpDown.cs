/*
 * Bobs a pooled object's local y up by yUp and back indefinitely, each leg eased over
 * moveTimeForward seconds of Player.dt. It starts after a random delay once Reset has activated
 * it.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class ViewerUpDown : PoolObjectBehavior {
	public float moveTimeForward = 0.3f;
	public float yUp = 0.5f;

	private float yBackup;
	private float start;
	private float end;
	private float tweenDuration = -1;
	private bool isForwarding;

	bool alive;
	float randomStartDelay;
	float duration;

	void Awake(){
		yBackup = transform.localPosition.y;
	}

	void Update(){
		if(alive == true){
			duration += Player.dt;
			// tweenDuration stays -1 until the random delay of 0 to 2 s has passed.
			if(tweenDuration < 0f  &&  duration > randomStartDelay ){
				tweenDuration = 0f;
			}
			if(tweenDuration >= 0f){
				tweenDuration += Player.dt;
				if(isForwarding){
					float t = tweenDuration/moveTimeForward;
					// Quad.EaseInOut(t, start, change, 1): for example, yBackup 1 and yUp 0.5 go
					// from 1 to 1.5 over 0.3 s. At t >= 1 the leg flips and start and end swap.
					transform.localPosition = new Vector3(transform.localPosition.x,Quad.EaseInOut(t, start, end - start, 1),transform.localPosition.z);
					if(t>=1f){
						isForwarding = false;
						tweenDuration = 0f;
						start = end;
						end = yBackup;
					}
				}else{
					float t = tweenDuration/moveTimeForward;
					transform.localPosition = new Vector3(transform.localPosition.x,Quad.EaseInOut(t, start, end - start, 1),transform.localPosition.z);
					if(t>=1f){
						tweenDuration = 0f;
						isForwarding = true;
						start = yBackup;
						end = yBackup + yUp;
					}		
				}
			}
		}
	}
	
	/// <summary>
	/// A null bornTransform leaves the object inactive. The rest height comes from bornTransform,
	/// not from this transform.
	/// </summary>
	public override void Reset(Transform bornTransform, Transform localTransform) {
		if(bornTransform == null){
			return;
		}

		yBackup = bornTransform.localPosition.y;

		alive = true;

		tweenDuration = -1;
		isForwarding = true;
		duration = 0f;
		randomStartDelay = UnityEngine.Random.value * 2;
		
		start = yBackup;
		end = yBackup + yUp;
	}

}
