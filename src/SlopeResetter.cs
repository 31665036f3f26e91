/*
 * A pooled object's hasEntered flag, cleared every time the pool resets the object for reuse.
 */
using UnityEngine;

public class SlopeResetter : PoolObjectBehavior
{
	public bool hasEntered;

	public override void Reset(Transform bornTransform, Transform localTransform)
	{
		hasEntered = false;
	}
}
