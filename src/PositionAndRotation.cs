using UnityEngine;

/// <summary>
/// Mutable pair of a world position and rotation, returned by path sampling.
/// </summary>
public class PositionAndRotation
{
	public Vector3 position;
	public Quaternion rotation;

	public PositionAndRotation(Vector3 position, Quaternion rotation)
	{
		this.position = position;
		this.rotation = rotation;
	}
}
