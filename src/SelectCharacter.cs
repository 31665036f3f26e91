/*
 * Builds in-game model paths for the team from the lineup and card services and swaps which model
 * hangs under the player. Awake may write a fixed lineup when the guide index is 1, then reorders
 * the team around the first slot. It also passes each model through the pool once. Start builds
 * two scale-bounce sequences on the player's fourth child and attaches the first member.
 * SelectRole and SwitchToNextMember cycle through members by index and return the previous model
 * to the pool.
 */
using UnityEngine;
using Holoville.HOTween;

public class SelectCharacter : MonoBehaviour {
	private string[] characterChange;
	private int characterNumber;

	private GameObject playingRole;

	private Player playerScript;
	private int characterCount;

	private Sequence seq;
	private Sequence seqInEnlarge;

	private GameObject tempPlayer;

	void Awake()
	{
        // With guide index 1, slots 0, 1 and 2 are written with fixed values before the lineup is
        // read.
        if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() == 1)
        {
            ServiceFactory.SharedFactory.GetLineUpService().ChangeToLineup(0, 5);
            ServiceFactory.SharedFactory.GetLineUpService().ChangeToLineup(1, 1);
            ServiceFactory.SharedFactory.GetLineUpService().ChangeToLineup(2, 3);
        }
		int[] lineup = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
        // A first value of 1, 2 or 3 picks a team order that puts that value first and the other
        // two after it, with -1 in the fourth place; for example, 2 gives 2, 1, 3, -1. Any other
        // value leaves the lineup as it is.
        if (lineup[0] == 1)
        {
            ServiceFactory.SharedFactory.GetLineUpService().SetTeamLineup(1, 2, 3, -1);
        }
        else if (lineup[0] == 2)
        {
			ServiceFactory.SharedFactory.GetLineUpService().SetTeamLineup(2, 1, 3, -1);
        }
        else if (lineup[0] == 3)
        {
			ServiceFactory.SharedFactory.GetLineUpService().SetTeamLineup(3, 1, 2, -1);
        }

        lineup = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
		// The array holds three paths, so the loop below expects at most three slots that are not
		// -1; characterCount counts the filled entries.
		characterChange = new string[3];
		characterCount = 0;
		for(int i = 0;i<lineup.Length;i++)
        {
			if (lineup[i] != -1)
			{
                Debug.LogError(lineup[i]);
                Debug.LogError(ServiceFactory.SharedFactory.GetCardService().GetCard(lineup[i]).characterId);
				characterChange[characterCount] = "InGameCharacters/character" + ServiceFactory.SharedFactory.GetCardService().GetCard(lineup[i]).characterId;
               
				// Each model is taken and handed straight back, so every path has been through the
				// pool before Start and SelectRole request it.
				GameObject model = ObjectPool.DefaultObjectPool.GetObjectFromPool(characterChange[characterCount]);
				ObjectPool.DefaultObjectPool.returnObjectToPool(model);
				characterCount++;
			}
        }
	}
	
	// Use this for initialization
	void Start () 
	{
		this.playerScript = Player.sharedPlayer();

		// Squashes the player's fourth child to (2, 1.2, 1.2) and back to 1 over 0.3 s; with
		// autoKillOnComplete off, Restart can replay it on every switch.
		this.seq = new Sequence();
		this.seq.autoKillOnComplete = false;
		this.seq.Append (HOTween.To(Player.sharedPlayer().transform.GetChild(3), 0.15f, new TweenParms().Prop("localScale",
			new Vector3(2f,1.2f,1.2f))));
		this.seq.Append (HOTween.To(Player.sharedPlayer().transform.GetChild(3), 0.15f, new TweenParms().Prop("localScale",
			new Vector3(1f,1f,1f))));

		// The variant used while enlarged pulses from 3 down to 2.5, the enlarged scale, instead
		// of back to 1.
		this.seqInEnlarge = new Sequence();
		this.seqInEnlarge.autoKillOnComplete = false;
		this.seqInEnlarge.Append (HOTween.To(Player.sharedPlayer().transform.GetChild(3), 0.15f, new TweenParms().Prop("localScale",
			new Vector3(3f,3f,3f))));
		this.seqInEnlarge.Append (HOTween.To(Player.sharedPlayer().transform.GetChild(3), 0.15f, new TweenParms().Prop("localScale",
			new Vector3(2.5f,2.5f,2.5f))));

		this.characterNumber = 0;


		// The first member is attached at the origin under the fourth child's first child, with
		// its own third child hidden until SelectRole runs.
		playingRole = ObjectPool.DefaultObjectPool.GetObjectFromPool(characterChange[0]);
		playingRole.transform.parent = playerScript.transform.GetChild(3).GetChild(0);
		playingRole.transform.localPosition = new Vector3(0,0,0);
		playingRole.transform.GetChild(2).gameObject.SetActive(false);
        
        // These position fixes run after the model is attached.
        Player.sharedPlayer().GetComponent<TailPositionFix>().SetupTailPosition();
        Player.sharedPlayer().GetComponent<PetPositionFix>().SetupPetPosition();
        Player.sharedPlayer().GetComponent<ElfPositionFix>().SetupElfPosition();
	}

	void Update()
	{
	}

	/// <summary>
	/// Returns the current model to the pool and attaches the chosen one with its transform reset.
	/// It turns on its shadow and lane-switch parts, shows its third child and plays the bounce
	/// that fits the enlarge state. If the player is invincible, it also starts the particle blink.
	/// </summary>
	void SelectRole(int playingRoleIndex)
	{
		if(playingRole != null)
		{
			ObjectPool.DefaultObjectPool.returnObjectToPool(playingRole);
		}
        playingRole = ObjectPool.DefaultObjectPool.GetObjectFromPool(characterChange[playingRoleIndex]);
        playingRole.transform.parent = playerScript.transform.GetChild(3).GetChild(0);
		playingRole.transform.localPosition = Vector3.zero;
        playingRole.transform.localRotation = Quaternion.identity;
        playingRole.transform.localScale = Vector3.one;
        playingRole.transform.GetChild(0).GetComponent<ShadowController>().enabled = true;

		SwitchLaneParticleTurner particleTurner = playingRole.transform.GetChild(1).GetChild(0).GetComponent<SwitchLaneParticleTurner>();
		
		// The particle turner is optional here, while the lane-switch animation below is used
		// without a null check.
		if(particleTurner != null)
		{
			particleTurner.enabled = true;
		}
        playingRole.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<SwitchLaneAnimation>().enabled = true;

		playingRole.transform.GetChild(2).gameObject.SetActive(true);

		this.characterNumber = playingRoleIndex;

		if(!Player.sharedPlayer().GetComponent<Enlarge>().isEnlarging())
		{
			seq.Restart ();
		}
		else
		{
			seqInEnlarge.Restart();
		}

		if (particleTurner != null && Player.sharedPlayer().isInvincible())
		{
			particleTurner.StartBlink();
		}
	}

	public void SwitchToNextMember()
	{
		int []lineup = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
		// The index wraps around the team; with three members and characterNumber 2, (2 + 1) % 3
		// gives 0, the first member.
		SelectRole((characterNumber + 1)%(characterCount));
	}

	public string GetNextMemberModel()
	{
		// Uses the same wrap as SwitchToNextMember but only reports the path, without switching.
		return characterChange[(characterNumber + 1)%(characterCount)];
	}

    public int GetNextMemberId()
    {
        return (characterNumber + 1) % (characterCount);
    }
}
