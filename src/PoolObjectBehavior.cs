using UnityEngine;

/// <summary>
/// Base for pooled parts that ObjectPool resets with birth transforms; the default Reset does
/// nothing.
/// </summary>
public abstract class PoolObjectBehavior : MonoBehaviour
{
	public virtual void Reset(Transform bornTransform, Transform localTransform)
	{
	}
}
