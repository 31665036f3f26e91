/*
 * Lifts an invincible or enlarged player onto higher ground. On entry it records the next ground
 * level from the parent's LocalYRecorder plus the parent's local y. It then starts an autopilot
 * super jump if the player is below that level, not sloping up and not already autopiloting.
 */
using UnityEngine;

public class InvincibleAutoJump : MonoBehaviour
{       
		/// <summary>
		/// When true, enlargeInvincible alone does not start the jump; only isInvincible() does.
		/// </summary>
		public bool noResponseToEnlarge = false;
        // Use this for initialization
        void Start ()
        {
        }
        
        // Update is called once per frame
        void Update ()
        {
        
        }

        void OnTriggerEnter (Collider other)
        {
                if (other.gameObject.name == "PlayerNoumenon") {
                        float localY = GetComponentInParent<LocalYRecorder>().GetLocalY();
                        // Set on every player entry, even when no jump follows.
                        Player.sharedPlayer ().nextGroundLevel = localY + transform.parent.localPosition.y;
                        Debug.Log(" inxxxxxxxxxxxxxx ");
                        if (!Player.sharedPlayer ().isJumpingByAutoPilot) {
                                if (Player.sharedPlayer ().isInvincible () || (!noResponseToEnlarge && Player.sharedPlayer ().enlargeInvincible)) {
                                        Debug.Log(" inyyyyyyyyyyyyy ");
                                        if (Player.sharedPlayer ().transform.localPosition.y < Player.sharedPlayer ().nextGroundLevel && !Player.sharedPlayer ().IsSlopingUp ()) {
                                                Debug.Log(" inzzzzzzzzzzzzz ");
                                                Debug.Log ("invincible swim up! " + Player.sharedPlayer ().nextGroundLevel + " current local y " + Player.sharedPlayer ().transform.localPosition.y + " "
                                                           + Player.sharedPlayer ().transform.position);
                                                
												Player.sharedPlayer ().isJumpingByAutoPilot = true;
                                                // The height is the gap to the ground plus one; for
                                                // example, ground 2 and player at 0.5 give 2.5. The
                                                // flag set above blocks a second jump here and makes
                                                // FallDemise skip fallDown while it stays set.
                                                Player.sharedPlayer().Superjump(Player.sharedPlayer ().nextGroundLevel - Player.sharedPlayer ().transform.localPosition.y + 1,0.37f);
                                        }    
                                }
                                
                        }
                }
        }
}
