using UnityEngine;

public class TEST : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Log-only method with no side effects.
    /// </summary>
    public void haha() {
        Debug.Log("hahahahahahahahahahahahahahahahahahaha");
    }

}
