using UnityEngine;

public class SeerDouRoatationAroundSlefY : MonoBehaviour {

    /// <summary>
    /// Not read; the rate is fixed at 40 degrees per Player.dt about local Z.
    /// </summary>
    public float roationSpeed = 5f;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 40) * Player.dt);
    }


}
