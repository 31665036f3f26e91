using UnityEngine;

/// <summary>
/// Hides its parent panel when the attached NGUI widget is clicked.
/// </summary>
public class ResuigenceClose : MonoBehaviour {
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    void OnClick() {

        transform.parent.gameObject.SetActive(false);

    }
}
