using UnityEngine;

/// <summary>
/// Sign-in button with no click behaviour; Start only logs its name.
/// </summary>
public class SignInButton : MonoBehaviour {
	public SignInButton(){
	}

	// Use this for initialization
	void Start () {
		Debug.Log (transform.gameObject.name);
	}

	// Update is called once per frame
	void Update () {
	}

	void ClickThis(){
	}
}
