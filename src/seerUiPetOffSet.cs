using UnityEngine;

public class seerUiPetOffSet : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Only the object five levels down goes to layer 8. Its own children keep their layers.
        transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.layer = 8;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
