using UnityEngine;

/// <summary>
/// Forwards sign-in clicks to the SignInPageController on a parent.
/// </summary>
public class SignInPageButton : MonoBehaviour {
	public SignInPageButton(){
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void SignIn(){
		transform.parent.GetComponent<SignInPageController> ().SignIn ();
	}

	void SignInPageHide(){
		transform.parent.GetComponent<SignInPageController>().SignInPageHide();
	}

	void SignInByDay(){
		// The day buttons sit three levels below the controller, unlike the others, which sit one
		// level below.
		transform.parent.parent.parent.GetComponent<SignInPageController> ().SignIn ();
	}
}
