/*
 * Shows the stored count of one tool on a label, choosing the tool from the name of the object two
 * levels up. It registers in Awake for count refreshes and for the guide's tool gift, so it still
 * listens when Start skips the first refresh under an object named Prefanb.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.Selrelia.Tools;

public class UITotalTool : MonoBehaviour {
	public static string GUIDE_SEND_TOOL_GIFT_ID = "GUIDE_SEND_TOOL_GIFT_ID";

	void Awake(){
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_REFRESH_TOOL_COUNT);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_TOOL_GUIDE_SEND_GIFT);
	}

	// Use this for initialization
	void Start () {
		if (transform.parent.parent.parent.name == "Prefanb") {
			return;
		}
		RefreshToolCount ();
	}

	// Update is called once per frame
	void Update () {
	}

	void RefreshToolCount(){
		string tName = transform.parent.parent.gameObject.name;
		TOOL_TYPE toolType = TOOL_TYPE.SHIELD;
		// Names 0 to 5 map to six tool types; any other name falls back to SHIELD.
		if (tName == "0") {
			toolType = TOOL_TYPE.PET_ADDITION;
		} else if (tName == "1") {
			toolType = TOOL_TYPE.TAIL_ADDITION;
		} else if (tName == "2") {
			toolType = TOOL_TYPE.SHIELD;
		} else if (tName == "3") {
			toolType = TOOL_TYPE.MAGNET;
		} else if (tName == "4") {
			toolType = TOOL_TYPE.DIE_RUSH;
		} else if (tName == "5") {
			toolType = TOOL_TYPE.SCORE_MULTIPLIER_UP;
		}
		int toolCount = ServiceFactory.SharedFactory.GetToolService().GetToolCount(toolType);
		gameObject.GetComponent<UILabel> ().text = string.Empty + toolCount;
	}

	void GuideSendToolGift(Notification notif){
		// The notification data must carry the gift key, and the gift effect plays only on the
		// slot whose name equals that value.
		string tool_Type = notif.data[GUIDE_SEND_TOOL_GIFT_ID].ToString();
		string currentToolType = transform.parent.parent.gameObject.name;
		if(tool_Type == currentToolType){
			StartCoroutine (OpenTexiao ());
		}
	}

	IEnumerator OpenTexiao(){
		GameObject jiaErTexiao = Instantiate(Resources.Load("PrimitiveObjects/seer/effect_prefab/jia2")) as GameObject;
		jiaErTexiao.transform.parent = transform.parent.parent;
		jiaErTexiao.transform.localScale = Vector3.one;
		jiaErTexiao.transform.localPosition = new Vector3 (-125.0f,-10.0f,-696.8274f);
		// The count is refreshed half a second after the effect appears, and the effect is
		// destroyed right after that.
		yield return new WaitForSeconds(0.5f);
		RefreshToolCount ();
		Destroy (jiaErTexiao);
	}
}
