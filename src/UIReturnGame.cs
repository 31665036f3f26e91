/*
 * Toggles pause on click through the UIPause found on the object named "Button": it posts
 * PauseGame or ReturnGame, flips that script's isPaues, and shows or hides the WindowAnchor
 * object.
 */
using UnityEngine;

public class UIReturnGame : MonoBehaviour {
  
  private NotificationCenter pauseCenter;
  private GameObject window;
  private GameObject pauseButton;
  private UIPause pauseScript;
  private bool isPaues = true;
  
  // Use this for initialization
  void  Start () {
   pauseCenter = NotificationCenter.DefaultCenter;
   // GameObject.Find returns only active objects, so both objects must be active when Start runs
   // or these fields stay null.
   window = GameObject.Find("WindowAnchor");
   pauseButton = GameObject.Find("Button");
   pauseScript = pauseButton.GetComponent<UIPause>();
  }
  
  // Update is called once per frame
  void  Update () {
  }
  
  void OnClick()
  {
	  if (!pauseScript.isPaues)
	  {
	    PauseGame();
	    pauseScript.isPaues = true;
	    window.SetActive(true);
	  }
	  else if (pauseScript.isPaues)
	  {
	    ReturnGame();
	    pauseScript.isPaues = false;
	    window.SetActive(false);
	  }
  }

  void PauseGame()
  {
    Debug.Log("PauseGame");
    pauseCenter.PostNotification(this, "PauseGame");
  }
  
  void ReturnGame()
  {
    Debug.Log("ReturnGame");
    pauseCenter.PostNotification(this, "ReturnGame");
  }
  
}
