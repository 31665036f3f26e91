/*
 * Side obstacle: when the player's body hits it during a left-right move that is not an auto turn
 * and not flagged shouldNotBounce, it reacts. It spawns a touch particle on the side of the hit,
 * pushes the player back through moveBackLeftRight and plays the crash effect matching the lead
 * character id.
 */
using UnityEngine;

public class LittleObstacleSide : MonoBehaviour
{
    private Player playerScript;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "PlayerNoumenon")
        {
            playerScript = Player.sharedPlayer();
            Debug.Log("enter side " + playerScript.leftRightDuration + " " + playerScript.transform.position + " " +
                      playerScript.leftRightStatus + " " + playerScript.leftRightDuration + " "
                      + playerScript.IsAutoTurning() + " "
                      + playerScript.shouldNotBounce + " " + GetHashCode());
            // A leftRightDuration of -1 skips the bounce entirely.
            if (playerScript.leftRightDuration != -1 && !playerScript.IsAutoTurning() && !playerScript.shouldNotBounce
                )
            {
                Debug.Log("bounce back" + playerScript.transform.position);

                // Middle-to-left and right-to-middle moves place the particle at x -0.2; the other
                // two place it at x 0.2 with x scale -1.
                if ((Player.sharedPlayer().lastLeftRightStatus == LeftRightStatus.MIDDLE &&
                     Player.sharedPlayer().leftRightStatus == LeftRightStatus.LEFT) ||
                    (Player.sharedPlayer().lastLeftRightStatus == LeftRightStatus.RIGHT &&
                     Player.sharedPlayer().leftRightStatus == LeftRightStatus.MIDDLE))
                {
                    Player.sharedPlayer().transform.GetComponent<ToolParticleActiveManager>()
                        .CreateTouchSideObsticeleParicle();
                    Player.sharedPlayer().transform.GetComponent<ToolParticleActiveManager>()
                        .touchSideObsticeleParicle.transform.localPosition = new Vector3(-0.2f, 0.25f, 0);
                }
                if ((Player.sharedPlayer().lastLeftRightStatus == LeftRightStatus.MIDDLE &&
                     Player.sharedPlayer().leftRightStatus == LeftRightStatus.RIGHT) ||
                    (Player.sharedPlayer().lastLeftRightStatus == LeftRightStatus.LEFT &&
                     Player.sharedPlayer().leftRightStatus == LeftRightStatus.MIDDLE))
                {

                    Player.sharedPlayer().transform.GetComponent<ToolParticleActiveManager>().CreateTouchSideObsticeleParicle();
                Player.sharedPlayer().transform.GetComponent<ToolParticleActiveManager>().touchSideObsticeleParicle.transform.localPosition = new Vector3(0.2f, 0.25f, 0);
                Player.sharedPlayer().transform.GetComponent<ToolParticleActiveManager>().touchSideObsticeleParicle.transform.localScale = new Vector3(-1f, 1f, 1f);
                      
                }

                // Runs for every bounce, including moves that match neither particle branch.
                playerScript.moveBackLeftRight(this.gameObject);
			// Ids other than 103, 102 and 104 play no crash effect.
			int characterID = ServiceFactory.SharedFactory.GetLineUpService ().GetLineUpFirstPostionCharacterId ();
		if(characterID == 103){
			Player.sharedPlayer().kaLuLuCrash.Play();
		}else if(characterID == 102){
			Player.sharedPlayer().saiXiaoXiCrash.Play();
		}else if(characterID == 104){
			Player.sharedPlayer().aTieDaCtash.Play();
		}
            }
        }
    }
}
