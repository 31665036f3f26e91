using UnityEngine;

public class TestLoadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void OnGUI () {
	
		// Loads the named scene, which must be in the build settings.
		if (GUI.Button(new Rect(50,50,100,100), "aaa")) {
						
			Application.LoadLevel("SceneForPaishouFinalTang");
						
				}
	}
}
