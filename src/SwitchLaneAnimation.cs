/*
 * Plays a character's one-shot Animator clips in response to in-game notifications and keeps the
 * Animator's speed tied to the player's clock. Handlers whose names mirror the registered
 * notifications store requests in private go flags and set UserInput. Update copies those flags
 * into Animator bools only while base layer 0 is in the "empty" state, then clears them, and
 * resets each bool once its target state is reached so a request plays once. While the player is
 * paused Update does nothing, unless a ResultControl has been seen enabled.
 */
using UnityEngine;
using System.Collections;

public class SwitchLaneAnimation : MonoBehaviour {
	private Animator animator;
	/// <summary>
	/// Pending clip requests. They stay set across frames until Update finds the Animator in
	/// "empty", so a request made mid-clip waits for that clip to finish.
	/// </summary>
	private bool goRight = false;
	private bool goLeft = false;
	private bool goUp = false;
	private bool goDownStart = false;
	private bool goDownEnd = false;
	private bool goDie = false;
	private bool goHappy = false;
	private bool inUI = false;
    private bool goReturnHead = false;
    /// <summary>
    /// When true, each lane switch plays its clip only if Random.value exceeds 0.5, roughly half
    /// the time.
    /// </summary>
    public bool randomLeftRightAnim = false;
	/// <summary>
	/// Animator speed captured in Awake; the base value that clockScale multiplies.
	/// </summary>
	private float speedBackup;
	private ResultControl resultScript;
	/// <summary>
	/// Becomes true once ResultControl is found enabled and is never cleared here; after that the
	/// pause check is bypassed, so the result screen keeps animating.
	/// </summary>
	private bool isResult = false;
		
	void Awake(){
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_LEFT);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWITCH_RIGHT);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWIMUP);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SWIMDOWN_START);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_DIE);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_REBIRTH);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_HAPPY);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_PAUSE_GAME);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_RETURN_GAME);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_IDLE);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_RETURN_HEAD);
		animator = GetComponent<Animator>();
		speedBackup = animator.speed;
	}

	void Start(){
		// ResultControl is looked up by object name only when a player exists; if none is found,
		// resultScript stays null and isResult stays false.
		if(Player.sharedPlayer() != null){
			GameObject rootObj = GameObject.Find("ResultControl");
			if(rootObj != null){
				resultScript = rootObj.GetComponent<ResultControl>();
			}
		}
	}
	
	void Update(){
		if(resultScript != null && resultScript.enabled && isResult == false){
			isResult = true;
		}

		bool isPause = false;
		if(isResult == false && Player.sharedPlayer() != null && Player.sharedPlayer().isPause){
			isPause = true;
		}

		// Returning early leaves animator.speed untouched, so the 0 set by PauseGame holds for the
		// whole pause.
		if(Player.sharedPlayer() != null && isPause){
			return;
		}
				
		// Example: speedBackup 1 and clockScale 0.5 give speed 0.5; without a player the speed is
		// fixed at 1.
		if(Player.sharedPlayer() != null){
			animator.speed = speedBackup * Player.sharedPlayer().clockScale;
		}else{
			animator.speed = 1.0f;
		}

		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.empty")){
			animator.SetBool("UserInput", false);
			
			animator.SetBool("GoLeft",goLeft);
			animator.SetBool("GoRight",goRight);
			animator.SetBool("GoUp",goUp);
			animator.SetBool("GoDownStart",goDownStart);
			animator.SetBool("GoDownEnd",goDownEnd);
			animator.SetBool("GoDie",goDie);
			animator.SetBool("GoHappy",goHappy);
            animator.SetBool("GoReturnHead", goReturnHead);

			goLeft = false;
			goRight = false;
			goUp = false;
			goDownStart = false;
			goDownEnd = false;
			goDie = false;
			goHappy = false;
            goReturnHead = false;
		}
		// Clearing each bool once its state is entered stops the transition from firing again when
		// the clip returns to "empty". GoDie is cleared only by the next pass through "empty" or
		// by onRebirth.
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.right")){
			animator.SetBool("GoRight",false);
		}
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.left")){
			animator.SetBool("GoLeft",false);
		}
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.up")){
			animator.SetBool("GoUp",false);
		}
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.downStart")){
			animator.SetBool("GoDownStart",false);
		}
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.downEnd")){
			animator.SetBool("GoDownEnd",false);
		}
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.happy")){
			animator.SetBool("GoHappy",false);
		}
        if (stateInfo.nameHash == Animator.StringToHash("Base Layer.returnHead"))
        {
            animator.SetBool("GoReturnHead", false);
        }
	}
	
	void onSwitchLeft(){
		if(enabled == false){
			return;
		}
        // A skipped switch sets nothing, not even UserInput. Clearing the other direction flags
        // keeps only the latest direction pending.
        if(randomLeftRightAnim == false || Random.value > 0.5)
        {
			animator.SetBool("UserInput", true);
            goUp = false;
            goLeft = true;
            goRight = false;
        }
	}
	
	void onSwitchRight(){
		if(enabled == false){
			return;
		}
        if(randomLeftRightAnim == false || Random.value > 0.5)
        {
            animator.SetBool("UserInput", true);
            goUp = false;
            goLeft = false;
            goRight = true;
        }
	}
	
	void onSwimup(){
		if(enabled == false){
			return;
		}
		animator.SetBool("UserInput", true);
		goUp=true;
		goLeft = false;
		goRight = false;
		
	}
	
	void onSwimDownStart(){
		if(enabled == false){
			return;
		}
		animator.SetBool("UserInput", true);
		goDownStart = true;
	}

	/// <summary>
	/// Bypasses the "empty" gate: GoDie is cleared on the Animator directly and "Take 001" starts
	/// at once.
	/// </summary>
	void onRebirth(){
		if(enabled == false){
			return;
		}
		
		goDie = false;
		animator.SetBool("GoDie",goDie);
		
		animator.Play("Take 001");
	}
	
	void onDie(){
		if(enabled == false){
			return;
		}
		animator.SetBool("UserInput", true);
		goDie = true;
	}
	
	/// <summary>
	/// Posts the happy-expression notification now, and RecoverNormalExpression posts the normal
	/// one 1.2 seconds of scaled time later.
	/// </summary>
	public  void onHappy(){
		if(enabled == false){
			return;
		}
		animator.SetBool("UserInput", true);
		goHappy = true;
		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_ON_EXPRESSION_HAPPY);
		StartCoroutine(RecoverNormalExpression());
	}
	
	void onIdle(){
		// Runs before the enabled check, so even a disabled component jumps to "idle"; only the
		// InUI flag requires the component to be enabled.
		animator.Play("idle");
		
		if(enabled == false){
			return;
		}
		animator.SetBool("InUI", true);
		inUI = true;
	}

    void onReturnHead()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Ignored during the dive states so a swim-down clip is not cut off. Otherwise returnHead
        // plays immediately, and Update clears GoReturnHead once that state is current.
        if (enabled == false ||
            stateInfo.nameHash == Animator.StringToHash("Base Layer.downStart") ||
            stateInfo.nameHash == Animator.StringToHash("Base Layer.downEnd"))
        {
            return;
        }
        animator.Play("returnHead");
        animator.SetBool("GoReturnHead", true);
        goReturnHead = true;

        Debug.Log("<color=teal>in:</color> ");
    }

    IEnumerator RecoverNormalExpression(){
		yield return new WaitForSeconds(1.2f);
		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_ON_EXPRESSION_NORMAL);
	}

	void PauseGame(){
		animator.speed = 0;
	}
	
	/// <summary>
	/// Uses the same formula as Update and reads Player.sharedPlayer() directly.
	/// </summary>
	void ReturnGame(){
		animator.speed = speedBackup*Player.sharedPlayer().clockScale;
	}
}
