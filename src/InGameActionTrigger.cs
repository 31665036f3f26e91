/*
 * Counts a jump-over or slide-over stat, chosen by througthbosSpecies, when the player's body
 * passes this trigger. Nothing is counted while enlargeInvincible is true or for other enum
 * values.
 */
using UnityEngine;

public class InGameActionTrigger : MonoBehaviour {

    public JumpOrSlideObstacles througthbosSpecies;
    void OnTriggerEnter(Collider other)
    {
        // Logged for every collider that enters, before the player name check.
        Debug.Log("`````````````````````dev fly away");
        if (other.gameObject.name == "PlayerNoumenon")
        {
            if (Player.sharedPlayer().enlargeInvincible == true)
            {
                return;
            }
            else
            {
                if (this.througthbosSpecies == JumpOrSlideObstacles.JUMPOVER)
                {

                    Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_jUMP_OVER_OBSTACLES, 1.0f);
                }
                else if (this.througthbosSpecies == JumpOrSlideObstacles.SLIDEOVER)
                {

                    Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_SLIDE_OVER_OBSTACLES, 1.0f);
                }
            }
        }
	}
}
