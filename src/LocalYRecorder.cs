/*
 * Pooled object that, on each Reset, stores the local y position of the given local transform for
 * later reads.
 */
using UnityEngine;

public class LocalYRecorder : PoolObjectBehavior {

	protected float localY;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public float GetLocalY(){
		return localY;
	}

	public override void Reset (Transform bornTransform, Transform localTransform){
		localY = localTransform.localPosition.y;
	}
}
