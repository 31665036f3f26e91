/*
 * Each frame, in the editor too, sets this camera's rotation to the Euler angles in
 * SkyBoxRotation, which SetSkyBoxRotation or the inspector can change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkyboxCamera : MonoBehaviour
{
    private Camera SkyCamera;
    public Vector3 SkyBoxRotation;

    void Start()
    {
        SkyCamera = GetComponent<Camera>();
    }

    public void SetSkyBoxRotation(Vector3 rotation)
    {
        SkyBoxRotation = rotation;
    }

    void Update()
    {
        SkyCamera.transform.rotation = Quaternion.Euler(SkyBoxRotation);
    }
}
