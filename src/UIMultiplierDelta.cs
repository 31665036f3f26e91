/*
 * Shows, each frame with one decimal, the current score multiplier plus
 * Player.TEAM_SCORE_MULTIPLIER_DELTA.
 */
using UnityEngine;

public class UIMultiplierDelta : MonoBehaviour {

  private Player playerScript;
  private UILabel label;
  private bool ready;
	void Start () {
		playerScript = Player.sharedPlayer();
		label =this.gameObject.GetComponent<UILabel>();
  }
  // Update is called once per frame
  void  Update () {
	  // The player and label come from Start with no init wait, so the text updates from the first
	  // frame.
	  label.text = string.Format("{0:F1}", playerScript.currentScoreMultiplier + Player.TEAM_SCORE_MULTIPLIER_DELTA);
	}
}
