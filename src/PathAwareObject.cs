/*
 * Base component that records where it was laid: the path, the fraction along it and the
 * template's local position, set by LayPattern and read by the relive point lookup.
 */
using UnityEngine;

public class PathAwareObject : MonoBehaviour
{
	protected Path path;
	protected float zProportion;
	protected Vector3 bornLocalPosition;
	protected bool activeAtStart = true;

	public virtual void setBornPosition(Path path, float zProportion, Vector3 bornLocalPosition)
	{
		this.path = path;
		this.zProportion = zProportion;
		this.bornLocalPosition = bornLocalPosition;
	}

	public float getBornZProportion()
	{
		return zProportion;
	}

	public Path getBornPath()
	{
		return path;
	}
}
