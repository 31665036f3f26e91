using UnityEngine;

/// <summary>
/// Spins the object by rotation degrees per second, scaled by Player.dt.
/// </summary>
public class SelfRotation : MonoBehaviour {
    public Vector3 rotation;
    public bool isStartRandomZ;
    // Use this for initialization
    void Start() {

        if (isStartRandomZ) {
            // Random start angle from 1 to 179 degrees, so copies do not spin in step.
            int rotationZ = UnityEngine.Random.Range(1, 180);
            transform.localEulerAngles = new Vector3(0, 0, rotationZ);
        }
    }

    // Update is called once per frame
    void Update() {
        transform.Rotate(rotation * Player.dt);
    }
}
