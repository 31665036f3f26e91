/*
 * On Android, the Escape key opens the panel held as the first child and pauses time only in game
 * mode 2. EnsureClicle and CancleClicle close the panel and restore normal time, and EnsureClicle
 * also quits the application.
 */
using UnityEngine;

public class SeerEsCapeGame : MonoBehaviour {

    AndroidJavaObject jaro;

	// Use this for initialization
	void Start () {

     
	}
	
	// Update is called once per frame
	void Update () {

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                transform.GetChild(0).gameObject.SetActive(true);
                if (ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode() == 2)
                {
                    // Both close handlers set timeScale back to 1, which undoes this pause.
                    Time.timeScale = 0;
                }
            }
        }
	}

    public void EnsureClicle()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        Time.timeScale = 1;
        Application.Quit();
    }

    public void CancleClicle()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        Time.timeScale = 1;
    }



}
