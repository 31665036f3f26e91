/*
 * A lazily created singleton that bridges to Android Unicom payment. PayUnicom asks the current
 * activity to pay and passes this object's name so the result can come back. The Success, Cancel
 * and Fail callbacks each post the matching pay notification.
 */
using UnityEngine;

public class UnicomPaySdk : MonoBehaviour {

	private static UnicomPaySdk _sharedInstance;

	public static UnicomPaySdk SharedCMCCSDK {
		get {
			// Unity's bool conversion treats a destroyed instance as missing, so a new object is
			// made. DontDestroyOnLoad keeps it across scene loads, so the answer can still find it
			// by name.
			if (!_sharedInstance) {
				GameObject SDKObject = new GameObject ("Default SharedUnicomPaySdk");
				DontDestroyOnLoad (SDKObject);
				_sharedInstance = SDKObject.AddComponent<UnicomPaySdk> ();
			}
			return _sharedInstance;
		}
	}

	// The Java side answers by SendMessage of Success, Cancel or Fail to this object.
	public void PayUnicom (string payCode) {
		AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		curActivity.Call ("UnicomPay", payCode, gameObject.name);
	}

	/// <summary>
	/// The argument is not read here or in Cancel and Fail; only which method is called matters.
	/// </summary>
	public void Success (string useless) {
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.SEER_SERVER_PAY_SUCCESS);
	}

	public void Cancel (string useless) {
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.SEER_SERVER_PAY_CANCLE);
	}

	public void Fail (string useless) {
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.SEER_SERVER_PAY_FAILED);
	}
}
