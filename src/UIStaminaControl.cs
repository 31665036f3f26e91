/*
 * Shows the stamina count with a label and up to five water dots, refreshing at Start and on the
 * stamina refresh notification it registers for. Below five, a coroutine replaces the label with
 * the cool-down time every second. At five or more that coroutine is stopped, and the label shows
 * MAX or the surplus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class UIStaminaControl : MonoBehaviour {
	private int stamina;
	private float waterStartPostitionX = -256.5f;
	private float waterStartPostitionY = -0.9f;
	private float waterInterval = 24; 

	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_REFRESH_STAMINA_COUNT, null);
		RefreshStaminaCount ();
	}

	// Update is called once per frame
	void Update () {
	}



	void RefreshStaminaCount(){
		stamina = ServiceFactory.SharedFactory.GetUserInfoService().GetStrengthCount();
		string numStr = stamina.ToString();
		if (stamina == 5) {
			numStr = "MAX";
			StopCoroutine ("GetWaterColdTime");
			transform.GetChild (0).GetComponent<UILabel> ().text = numStr;
		} else if(stamina > 5) {
			// Example: stamina 7 shows +2.
			numStr = "+"+ (stamina - 5);
			StopCoroutine ("GetWaterColdTime");
			transform.GetChild (0).GetComponent<UILabel> ().text = numStr;
		}else if (stamina < 5) {
			StartCoroutine ("GetWaterColdTime");
		}

		Transform stag = transform.GetChild (1);
		// With a full bar and more than four dots already present, the dots are kept. Otherwise
		// they are destroyed and rebuilt, capped at five; for example, stamina 3 gives dots at x
		// -256.5, -232.5 and -208.5.
		if (stamina >= 5 && stag.childCount > 4) {
		} else {
			for (int i = 0; i < stag.childCount; i++) {
				Destroy(stag.transform.GetChild(i).gameObject);
			}
			stag.DetachChildren ();
			int num = stamina;
			if (num > 5) {
				num = 5;
			}
			for (int i = 0; i < num; i++) {
				GameObject waterDot = (GameObject)Instantiate (Resources.Load ("UI/UIPrefab/WaterDot"));
				waterDot.transform.parent = stag;
				waterDot.transform.localScale = Vector3.one;
				waterDot.transform.localPosition = new Vector3 (waterStartPostitionX + waterInterval * i, waterStartPostitionY, 0.0f);
			}
		}
	}


	IEnumerator GetWaterColdTime(){
		while (true) {
			int coldTime = ServiceFactory.SharedFactory.GetTimeService().GetCountDownRemainedDuration(UserInfoService.CD_STRENGTH_KEY);

			int min = coldTime / 60;
			int second = coldTime % 60;

			// A negative remaining time gives a negative remainder; for example, -5 gives 0
			// minutes and -5 seconds, which is shown as 00:00.
			if (second < 0) {
				second = 0;
			}

			transform.GetChild (0).GetComponent<UILabel> ().text = string.Format ("{0:D2}", min) + ":" + string.Format ("{0:D2}", second);

			yield return new WaitForSeconds(1);
		}
	}
		

}
