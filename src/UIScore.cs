/*
 * Shows the player's score, truncated to a whole number, in this object's label every frame once
 * GameInitComplete has fetched the label.
 */
using UnityEngine;

public class UIScore : MonoBehaviour {

   private Player playerScript;
   private UILabel  label;
   private bool ready;
	// Use this for initialization
	void Start () {
			NotificationCenter.DefaultCenter.AddObserver(this,NotificationConstant.INGAME_GAME_INIT_COMPLETE);
  }
  
  // Update is called once per frame
  void  Update () {
	if(ready){
		// The player is fetched on the first ready frame and then kept.
		if(playerScript == null){
			playerScript = Player.sharedPlayer();
		}
		label.text = "" + (int)playerScript.score + "";
	}
  }
  
  private void GameInitComplete(){
  		label =this.gameObject.GetComponent<UILabel>();
  		ready = true;
  }
}
