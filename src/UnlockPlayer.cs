/*
 * Runs the purchase of an unlock. RefreshPrice picks the pay item, Buy starts payment, and the pay
 * notifications registered in Start are acted on only while the stored item matches the
 * notification's PayItemType. Success closes the offer and tells memberSwitcher to unlock. Failure
 * and cancel only show a message and leave the offer open.
 */
using UnityEngine;

// Unlock offer for a locked relay member while the run is frozen; its buttons send Buy or Cancel.
public class UnlockPlayer : MonoBehaviour {

	public MemberSwitcher memberSwitcher;
	public int charcterId;
	public GameObject ex;

	/// <summary>
	/// Set by RefreshPrice and cleared by Close. While it is null, no offer is open and every pay
	/// notification is ignored.
	/// </summary>
	private string payItemId;

	void Start () {
		// Registers for all three pay results, and each handler checks IsMine before acting.
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.SEER_PAY_GAME_SUCCESS);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.SEER_PAY_GAME_FAILED);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.SEER_PAY_GAME_CANCEL);
	}

	// Kalulu (103) is item "006" (UNLOCKKLL), the others "005" (UNLOCKATD); both bill as "解锁新人物", 10 yuan.
	public void RefreshPrice (int cardId) {
		payItemId = cardId == 103 ? "006" : "005";
		GetComponentInChildren<UILabel> ().text = "10";
	}

	public void Buy () {
		SeerPayServer.SharedPaySDK.PayItem (payItemId);
	}

	/// <summary>
	/// Restores the normal time scale before posting the resume notifications, so the game is
	/// running again when their observers react.
	/// </summary>
	public void Cancel () {
		Close ();
		Time.timeScale = 1;
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_TOOL_TIMER_PLAY);
		NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.INGAME_RETURN_GAME);
	}

	/// <summary>
	/// Clears payItemId first so that later pay notifications no longer match. Then it hides the
	/// parent object and destroys ex.
	/// </summary>
	void Close () {
		payItemId = null;
		transform.parent.gameObject.SetActive (false);
		Destroy (ex);
	}

	/// <summary>
	/// Compares the notification's PayItemType as text with the type of the stored item: "006" maps
	/// to UNLOCKKLL and any other item to UNLOCKATD. A null item always gives false.
	/// </summary>
	bool IsMine (Notification notif) {
		return payItemId != null && notif.data ["PayItemType"].ToString () == (payItemId == "006" ? PayItemType.UNLOCKKLL : PayItemType.UNLOCKATD).ToString ();
	}

	public void SeerGamePaySuccess (Notification notif) {
		if (!IsMine (notif))
			return;
		Close ();
		memberSwitcher.UnlockSuccess ();
		ConmonPop.passShowSimpleMessage (this, new Vector3 (), "支付成功", false);
	}

	public void SeerGamePayFailed (Notification notif) {
		if (IsMine (notif))
			ConmonPop.passShowSimpleMessage (this, new Vector3 (), "支付失败", false);
	}

	public void SeerGamePayCancle (Notification notif) {
		if (IsMine (notif))
			ConmonPop.passShowSimpleMessage (this, new Vector3 (), "取消了支付", false);
	}
}
