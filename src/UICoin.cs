/*
 * Shows the player's coin count in this object's label every frame, starting once GameInitComplete
 * has set ready.
 */
using UnityEngine;

public class UICoin : MonoBehaviour {

  private Player playerScript;
  public UILabel label;
  
  private float i;
  private bool ready;
  
	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_GAME_INIT_COMPLETE);
  }
  
  // Update is called once per frame
  void  Update () {
		// Until ready is set the label keeps its existing text.
		if(ready){
			label.text = Player.sharedPlayer().coin + "";
		}
  }
   private void GameInitComplete(){
		playerScript = Player.sharedPlayer();
		label =this.gameObject.GetComponent<UILabel>();
		ready = true;
   }
}
