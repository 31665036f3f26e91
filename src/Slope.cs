/*
 * A slope trigger. When PlayerNoumenon enters, it raises the player toward the parent's recorded
 * local y plus heightOffset at slopeUpRatio. On exit, it calls leaveSlopeBox. The parent's
 * SlopeResetter flag marks an entry in progress.
 */
using UnityEngine;

public class Slope : MonoBehaviour
{
    public float heightOffset = 5.3f;
    public float slopeUpRatio = 1.0f;
    public bool shouldFallUponLeftRightTurn = true;
    private SlopeResetter resetter;

    void Awake()
    {
        // The parent must carry a SlopeResetter, since every entry reads its flag.
        resetter = transform.parent.gameObject.GetComponent<SlopeResetter>();
    }

    void OnTriggerEnter(Collider other)
    {
        // Finding the flag already set clears it, so the check below still passes and the slope is
        // entered again instead of being skipped.
        if (other.gameObject.name == "PlayerNoumenon" && resetter.hasEntered)
        {
            Debug.LogWarning("slope error, probably because slope box is too thin");
            resetter.hasEntered = false;
        }

        if (other.gameObject.name == "PlayerNoumenon" && !resetter.hasEntered)
        {
            resetter.hasEntered = true;
            // The target height adds heightOffset to the recorded y, so a localY of 2 with the
            // default 5.3 gives 7.3.
            var localY = GetComponentInParent<LocalYRecorder>().GetLocalY();
            Debug.Log("slope ACTUAL enter " + (localY + heightOffset) + " " + Player.sharedPlayer().transform.position);
            Player.sharedPlayer().slopingVelocityYRatio = slopeUpRatio;
            Player.sharedPlayer().slopeUp(localY + heightOffset, shouldFallUponLeftRightTurn);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PlayerNoumenon")
        {
            Debug.Log("leave slope");
            Player.sharedPlayer().leaveSlopeBox();
        }
    }
}
