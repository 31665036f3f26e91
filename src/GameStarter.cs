/*
 * Starts a game or returns to the home page by loading scenes asynchronously from coroutines,
 * through a lazily created shared instance that persists across scenes. StartGame locks buttons
 * and may charge stamina and wait 0.6 s. It then configures the game services and loads
 * "sceneSeer". ReturnUI loads "seer_homepage".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStarter : MonoBehaviour {
	private GameObject preloader;
	private static GameStarter _sharedInstance;

	public static GameStarter SharedGameStarter{
		get {
			// Unity's bool conversion is also false for a destroyed object, so a destroyed
			// instance is replaced by a new one.
			if(!_sharedInstance){
				GameObject gstarter = new GameObject("Default GameStarter");;
				DontDestroyOnLoad(gstarter);
				_sharedInstance = gstarter.AddComponent<GameStarter>();
			}
			return _sharedInstance;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public void StartGame(int gameMode){
        FlurryAgent.logEvent(FlurryAgent.START_GAME_GO_IN_TO_GAMESCENE, null, true);
		MyButton.isFreeze=true;

        // The preloader is stored for StartGameAfterTexiao, so StartGame must run first on the
        // same instance.
        preloader = GameObject.Find("UIPreLoader").gameObject;
        if (gameMode == 2)
        {
            // Stamina is charged only in mode 2 while the guide index is -1. The coroutine then
            // waits 0.6 s before continuing, and buttons stay frozen until it ends.
            if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == -1)
            {
                ServiceFactory.SharedFactory.GetUserInfoService().AddStrengthCount(-1, true);
                ServiceFactory.SharedFactory.GetTimeService().ResetCountDown("CD_STRENGTH_KEY");
                StartCoroutine(ReduceStaminaTexiao(gameMode));
                return;
            }
        }
        StartGameAfterTexiao(gameMode);
    }


    void StartGameAfterTexiao(int gameMode)
    {
        
        // Shows the preloader's first child before the scene load begins.
        preloader.transform.GetChild(0).gameObject.SetActive(true);
        
		MyButton.isFreeze=false;
		ServiceFactory.SharedFactory.GetGameModeService().SetCurrentGameMode(gameMode);
		ServiceFactory.SharedFactory.GetTaskService().ResetDisposableTasks();
		ServiceFactory.SharedFactory.GetSkillService().SetAllGameSkillList();
        // The classic-start KPI is counted and prefs are flushed for every guide index except 0.
        if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() != 0)
        {

            ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_STAR_GAME_CLASSIC, 1);
            PreviewLabs.PlayerPrefs.Flush();
            Debug.Log("Add Classic");

        }
        StartCoroutine(GotoLoadScene());
    }

    IEnumerator ReduceStaminaTexiao(int gameMode)
    {

        yield return new WaitForSeconds(0.6f);
        MyButton.isFreeze = false;
        StartGameAfterTexiao(gameMode);
    }
	
	IEnumerator GotoLoadScene () {
        yield return new WaitForSeconds(0.05f); 

        Debug.Log("sceneRoadBlock_yu_0320   sceneRoadBlock_yu_0320");
        AsyncOperation async = Application.LoadLevelAsync("sceneSeer");

        yield return async;
       
	}

    public void ReturnUI() {
        Debug.Log( ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() +"ccccccccccccccccccccc");

        StartCoroutine(GotoLoadUI());

    }
	
	public IEnumerator GotoLoadUI () {
        yield return new WaitForSeconds(0.05f); 
        AsyncOperation async = Application.LoadLevelAsync("seer_homepage");
        yield return async;
	}
}
