/*
 * Each frame once GameInitComplete has fetched the player and the label, shows the current score
 * multiplier as "x" plus one decimal, e.g. 2 shows as "x2.0".
 */
using UnityEngine;

public class UIMultiplier : MonoBehaviour {
  
  private Player playerScript;
   private UILabel label;

   private bool ready;
   void Start () 
   {
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_GAME_INIT_COMPLETE);
   }
  // Update is called once per frame
  void  Update () {
	if(ready){
		label.text = "x" + string.Format("{0:F1}", playerScript.currentScoreMultiplier);
	}
  }
  
  private void GameInitComplete(){
  		playerScript = Player.sharedPlayer();
  		label =this.gameObject.GetComponent<UILabel>();
  		ready = true;
	}
}
