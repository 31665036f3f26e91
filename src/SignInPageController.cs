using UnityEngine;

public class SignInPageController : MonoBehaviour {

	// Signs in and collects the day's prize once a day.
	public void SignIn () {
		ISignInService signInService = ServiceFactory.SharedFactory.GetSignInService ();
		signInService.CheckMonthChange ();
		if (ServiceFactory.SharedFactory.GetTimeService ().GetDailyAmount (SignInService.SIGN_IN_IS_COMPLETE_KEY) <= 0)
			return;
		signInService.SetSignIn ();
		signInService.CollectSignPrize ();
	}

	public void SignInPageHide () {
		gameObject.SetActive (false);
	}
}
