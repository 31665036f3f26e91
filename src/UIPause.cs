/*
 * Controls pausing during a run, from the pause window object. Pausing sets the time scale to 0,
 * posts the tool-timer pause, pause and pause-page notifications, and runs the level integrity
 * check. Resuming hides the page, shows a countdown prefab and restores the time scale; only after
 * 2 seconds does it clear the pause flag, unfreeze buttons and post tool-timer play and return.
 * While a guide is active, the window's collider and first two children are disabled and going to
 * the background does not pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIPause : MonoBehaviour {
	
	private NotificationCenter pauseCenter;
	private AndroidJavaObject jaro;

	/// <summary>
	/// Public because UIReturnGame reads and sets it directly.
	/// </summary>
	public  bool isPaues;
	public GameObject pauseWindow;
	private GameObject preloader;
	// Use this for initialization
	void Start () {
		pauseCenter = NotificationCenter.DefaultCenter;	
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_GOTO_RESULT);	
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_EXIST_PAUSE_GAME);
		pauseWindow = gameObject;

		// A fixed child path under PopUpUIRoot; Restart and BackToMenu show this object before
		// loading.
		preloader = GameObject.Find("PopUpUIRoot").transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
		pauseWindow.SetActive(true);
		//新手引导不出暂停界面
		if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() != -1)
		{
			pauseWindow.GetComponent<BoxCollider>().enabled = false;
			pauseWindow.transform.GetChild(0).gameObject.SetActive(false);
			pauseWindow.transform.GetChild(1).gameObject.SetActive(false);
		}
		
		//add script of profiler
		gameObject.AddComponent<Profiler>();
		gameObject.AddComponent<FindCompentInNowScence>();
	}
	
	// Update is called once per frame
	void  Update () {
		
	}
	
	void OnApplicationPause(bool pauseStatus) {
		Debug.LogError("切换" + pauseStatus);
		if (pauseStatus && ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == -1) {
			//新手引导不能出暂停界面
			GameObject playingUIScene= GameObject.Find("PlayingUI");
			// Only pauses when not already paused and time is still running, so a freeze set
			// elsewhere, such as during a tool purchase, is not turned into a pause.
			if(isPaues == false && Time.timeScale != 0)
			{
				PauseGame();
			}
		}
	}

	void TogglePause()
	{
		if (!isPaues)
		{
			// Opening the pause page clears any cheat list first.
			if (GeneralControler.cheatsList != null) {
				GeneralControler.cheatsList.Clear();
			}
			PauseGame();
		}
		else if (isPaues)
		{
			ReturnGame();
		}
	}
	public void BaiduExistPause(){
		// Repeats the PauseGame steps, including the death-animation guard, but is public so it
		// can be called from outside.
		if (Player.sharedPlayer().inDieAnimation) {
			return;
		}
		Time.timeScale = 0;
		isPaues = true;
		NotificationCenter.DefaultCenter.PostNotification(this , NotificationConstant.INGAME_TOOL_TIMER_PAUSE);
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_GAME);
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_PAGE_SHOW);
		GetComponent<LevelIntegrityCheck> ().CheckIntegrity ();
	}
	
	void PauseGame(){
		// No pausing while the death animation plays.
		if (Player.sharedPlayer().inDieAnimation) {
			return;
		}
		Time.timeScale = 0;
		isPaues = true;
		NotificationCenter.DefaultCenter.PostNotification(this , NotificationConstant.INGAME_TOOL_TIMER_PAUSE);
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_GAME);
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_PAGE_SHOW);
		GetComponent<LevelIntegrityCheck> ().CheckIntegrity ();
	}

	void ReturnGame(){
		// Buttons stay frozen and isPaues stays true until WaitReturnGame finishes.
		MyButton.isFreeze = true;
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_PAGE_HIDE);
		GameObject djs = Instantiate(Resources.Load("PrimitiveObjects/seer/seer_daojishi")) as GameObject;
		GameObject playingUIScene= GameObject.Find("PlayingUI");
		djs.transform.parent = playingUIScene.transform.GetChild(0).GetChild(0);
		djs.transform.GetChild(0).gameObject.SetActive(true);
		djs.transform.localScale = Vector3.one;
		djs.transform.localPosition = new Vector3(0f, 50f, 0f);
		// Time must run during the countdown because WaitForSeconds uses scaled time and would
		// never finish at a time scale of 0.
		Time.timeScale = 1;
		StartCoroutine(WaitReturnGame(djs));
	}
	
	private IEnumerator WaitReturnGame(GameObject ob)
	{
		yield return new WaitForSeconds(2.0f);
		Destroy(ob.gameObject);
		isPaues = false;
		MyButton.isFreeze = false;
		// Tool timers resume only after the 2-second countdown, together with the return
		// notification.
		NotificationCenter.DefaultCenter.PostNotification(this , NotificationConstant.INGAME_TOOL_TIMER_PLAY);
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_RETURN_GAME);
	}

	void Restart(){
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_PAGE_HIDE);
		preloader.SetActive(true);
		Time.timeScale = 1;
		// Restarts in the mode that is currently selected.
		GameStarter.SharedGameStarter.StartGame(ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode());	
	}
	
	void  BackToMenu(){
		pauseCenter.PostNotification(this, NotificationConstant.INGAME_PAUSE_PAGE_HIDE);
		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_CHALLENGE_PAGE_HIDE);
		preloader.SetActive(true);
		Time.timeScale = 1 ;
		GotoLoadUI();
	}
	//其它重新开始依然用它
	private void GotoLoadUI(){
		GameStarter.SharedGameStarter.ReturnUI();
	}
	
	private void Rebirth(){
		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_REBIRTH_PAGE_HIDE);
		NotificationCenter.DefaultCenter.PostNotification(this,NotificationConstant.INGAME_RETURN_GAME);
		Player.sharedPlayer().InvincibleStart(3f);//复活无敌3秒趴
	}
	
	private void GotoResult(){
		NotificationCenter.DefaultCenter.PostNotification(this , NotificationConstant.INGAME_REBIRTH_PAGE_HIDE);
		// Hides the rebirth page and lets the player die for real, which leads to the result.
		Player.sharedPlayer().ActualDie();
	}
	

}
