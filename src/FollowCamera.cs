using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	public float cameraFarClip = 300f;
	public float jumpCameraTargetHeightRatio = 0.5f;
	public float jumpCameraHeightRatio = 0.5f;
	public float cameraBaseHeight = 1f;
	public float cameraBaseFront = 10f;
	public float height = 10f;
	public float heightBackUp = 10f;
	public float backward;
	public bool shouldFollowCamera = true;

	void Update()
	{
		if (shouldFollowCamera)
			AdjustCamera();
	}

	// Places this object (the main camera's holder) height above the rig, backward behind the player, looking at the camera target.
	public void AdjustCamera()
	{
		Player player = Player.sharedPlayer();
		if (player == null || player.cameraTarget == null)
			return;
		Transform target = player.cameraTarget.transform, rig = target.parent;
		transform.position = rig.TransformPoint(new Vector3(target.localPosition.x, height, player.transform.localPosition.z - backward));
		transform.rotation = Quaternion.LookRotation(target.position - transform.position, rig.up);
	}
}
