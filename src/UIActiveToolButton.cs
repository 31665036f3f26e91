/*
 * Handles an in-game active-tool button whose tool type comes from its GameObject name. A tap
 * spends one owned tool: it starts the tool's effect and decrements the stored count. When none
 * are left, the enlarge tool alone starts a purchase and freezes time. The pay success, failure
 * and cancel handlers then restore the time scale and show a message. A use or a purchase locks
 * the button until a cool-down notification carrying its own name arrives.
 */
using UnityEngine;

public class UIActiveToolButton : MonoBehaviour {

	private TOOL_TYPE 	toolType;
	/// <summary>
	/// Marks that this button started the pending purchase; the pay handlers return at once while
	/// it is false, so results of other buttons' purchases are ignored.
	/// </summary>
	private bool isPaySuccess;
	/// <summary>
	/// The GameObject name, matched against CoolDownIndex in cool-down notifications and used to
	/// choose the effect after a purchase.
	/// </summary>
	private string index;
	/// <summary>
	/// True means the button may be used; each use or purchase sets it false, and a matching
	/// cool-down notification sets it back to true.
	/// </summary>
	private bool IsCoolDown;
	void Awake(){
		index = this.transform.name;
		// Any name other than the three known ones falls back to SHIELD.
		toolType = TOOL_TYPE.SHIELD;
		if(index =="0-enlarge"){
			toolType = TOOL_TYPE.ENLARGE;
		}else if(index =="1-shield"){
			toolType = TOOL_TYPE.SHIELD;
		}else if(index =="2-magnet"){
			toolType = TOOL_TYPE.MAGNET;
		}
		RefreshToolCount();
		IsCoolDown = true;
	}
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_SUCCESS);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.INGAME_ACTIVE_TOOL_COOL_DOWN);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_FAILED);
		NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.SEER_PAY_GAME_CANCEL);
	}

	// Update is called once per frame
	void Update () {
		 
	}
	
	private void ToolCoolDown(Notification notif){
		string cooldownIndex = notif.data["CoolDownIndex"].ToString();
		if(cooldownIndex == index)
		{
			IsCoolDown = true;
		}
	}
		
	private void RefreshToolCount()
	{	
		int toolCount= ServiceFactory.SharedFactory.GetToolService().GetToolCount(toolType);
		this.transform.GetChild(1).GetComponent<UILabel>().text = toolCount + "";
		// Only the enlarge button toggles child 2, shown when the count is zero; e.g. a count of 0
		// shows it and a count of 3 hides it.
		if(toolType == TOOL_TYPE.ENLARGE){			
			if(toolCount>0){
				this.transform.GetChild(2).gameObject.SetActive(false);
			}else{
				this.transform.GetChild(2).gameObject.SetActive(true);
			}
		}		
	}

	private void buyActiveTool()
	{
		// The coach's finger waits on this button in guide 0 step 2 (enlarge) and guide 1 step 0
		// (magnet): the tap moves the guide on, and the next step resumes the run.
		IGuideService guide = ServiceFactory.SharedFactory.GetGuideService();
		// && binds tighter than ||, so these are two complete alternatives: enlarge at guide 0
		// step 2, or magnet at guide 1 step 0.
		if(toolType == TOOL_TYPE.ENLARGE && guide.GetGuideIndex() == 0 && guide.GetGuideStep() == 2 || toolType == TOOL_TYPE.MAGNET && guide.GetGuideIndex() == 1 && guide.GetGuideStep() == 0){
			guide.SetGuideStepToNext();
			NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_START_MOVE_FINGER);
		}
		// The guide step above runs before this check, so a guided tap advances the guide even
		// while the tool is locked.
		if(IsCoolDown == false){
			Debug.LogError("冷却中");
			return;
		}
		int toolCount= ServiceFactory.SharedFactory.GetToolService().GetToolCount(toolType);
		if(toolCount>0){
			if(toolType==TOOL_TYPE.ENLARGE ){
				EnlargeStarter.EnlargeStaticBehavior();
				ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.ENLARGE, -1);

			}else if(toolType == TOOL_TYPE.SHIELD){
				ShieldStarter.ShieldStaticBehavior();
				ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.SHIELD, -1);
			}else if(toolType == TOOL_TYPE.MAGNET){
				MagnetStator.MagnetStaticBehavior();
				ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.MAGNET, -1);
			}
			// Locks the button until the cool-down notification for this index arrives.
			IsCoolDown = false;
			RefreshToolCount();
		}else{
			// Set before paying so this button's pay handlers act on the result; shield and magnet
			// clear it again and return without paying or freezing time.
			isPaySuccess = true;
			if(toolType == TOOL_TYPE.ENLARGE){
				SeerPayServer.SharedPaySDK.PayItem("016");
			}else if(toolType == TOOL_TYPE.SHIELD){
				isPaySuccess = false;
				return;
			}else if(toolType == TOOL_TYPE.MAGNET){
				isPaySuccess = false;
				return;
			}
			// Time stays frozen until one of the pay handlers sets the time scale back to 1.
			Time.timeScale = 0;
		}	
	}

	public void SeerGamePaySuccess(Notification notif){		
		if(!isPaySuccess){		
			return ;
		}
			
		// Enum.Parse throws if the posted PayItemType text is not a member name.
		PayItemType itemType = (PayItemType)System.Enum.Parse(typeof(PayItemType),notif.data["PayItemType"].ToString());		
		Vector3 popPos = Vector3.zero;
		Time.timeScale=1;
		if (itemType == PayItemType.GIFTDAOJU && index=="0-enlarge")
		{
			EnlargeStarter.EnlargeStaticBehavior();			
			FlurryAgent.logEvent("BUY_TOOL_ENLARGE", null, false);		
		}
		else if (itemType == PayItemType.GIFTDAOJU && index=="1-shield")
		{
			ShieldStarter.ShieldStaticBehavior();
		}
		else if (itemType == PayItemType.GIFTDAOJU && index=="2-magnet")
		{
			MagnetStator.MagnetStaticBehavior();	
		}
		// A bought tool starts its effect directly without touching the stored count, and it locks
		// the button like a normal use.
		IsCoolDown = false;
		isPaySuccess = false;
		ConmonPop.passShowSimpleMessage(this,popPos,"购买成功",false);	
	}
	
	public void SeerGamePayFailed(Notification notif){
		if(!isPaySuccess){
			return ;
		}
		PayItemType itemType = (PayItemType)System.Enum.Parse(typeof(PayItemType),notif.data["PayItemType"].ToString());	
		Time.timeScale=1;
		Vector3 popPos =Vector3.zero;
		// Failure and cancel run the same three branches; each clears the flag and pops the
		// message at the button, while any other item leaves the popup at the origin.
		if (itemType == PayItemType.GIFTDAOJU && index=="0-enlarge")
		{
			isPaySuccess = false;
			popPos = this.transform.position;
		}
		else if (itemType == PayItemType.GIFTDAOJU && index=="1-shield")
		{
			isPaySuccess = false;
			popPos = this.transform.position;
		}
		else if (itemType == PayItemType.GIFTDAOJU && index=="2-magnet")
		{
			isPaySuccess = false;
			popPos = this.transform.position;
		}	
		ConmonPop.passShowSimpleMessage(this,popPos,"支付失败",false);
	}
	
	
	public void SeerGamePayCancle(Notification notif){
		Debug.LogError("tool pay  canel");
		if(!isPaySuccess){
			return ;
		}
		PayItemType itemType = (PayItemType)System.Enum.Parse(typeof(PayItemType),notif.data["PayItemType"].ToString());
		Debug.LogError("tool pay  canel");
		Time.timeScale=1;
		Vector3 popPos = Vector3.zero;
		if (itemType == PayItemType.GIFTDAOJU && index=="0-enlarge")
		{
			isPaySuccess = false;
			popPos = this.transform.position;
		}
		else if (itemType == PayItemType.GIFTDAOJU && index=="1-shield")
		{	
			isPaySuccess = false;
			popPos = this.transform.position;
		}
		else if (itemType == PayItemType.GIFTDAOJU && index=="2-magnet")
		{
			isPaySuccess = false;
			popPos = this.transform.position;
		}
		
		ConmonPop.passShowSimpleMessage(this,popPos,"取消了支付",false);
	}
	
	
	
}
