/*
 * Draws an IMGUI overlay with the player's score, truncated to an int, and coin count, plus a
 * button that alternates between posting PauseGame and ReturnGame notifications.
 */
using UnityEngine;

public class UIButten : MonoBehaviour {
	
	/// <summary>
	/// Decides which notification the next press sends; it starts false, so the first press pauses.
	/// </summary>
	private  bool paues;
	private Player playerScript;
	private NotificationCenter pauseCenter;
	
	// Use this for initialization
	void  Start () {
		
		playerScript = Player.sharedPlayer();
		pauseCenter = NotificationCenter.DefaultCenter;		
	}
	
	// Update is called once per frame
	void  Update () {

		
	}
	
	void OnGUI()
	{
		
		GUI.TextField(new Rect(10f, 10f, 100f, 20f), "Score:" + (int)playerScript.score, 25);
		GUI.TextField(new Rect(10f, 30f, 100f, 20f), "Coin:" + playerScript.coin, 25);
		
		if(GUI.Button(new Rect(1150, 475, 50, 50), "Pause"))
		{
	      if (!paues)
	      {
	        PauseGame();
	      }
	      else if (paues)
	      {
	        ReturnGame();
	      }
		}
 	}
	
	void PauseGame()
	{
		paues = true;
		Debug.Log("PauseGame");
		pauseCenter.PostNotification(this, "PauseGame");
	}
	
	void ReturnGame()
	{
		paues = false;
		Debug.Log("ReturnGame");
		pauseCenter.PostNotification(this, "ReturnGame");
	}
	
	
}
