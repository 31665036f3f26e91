/*
 * Moves an obstacle once PlayerNoumenon first enters its trigger. It tweens the second child by a
 * relative offset over moveTime, then plays a sound, hides the road or plays the rock effect,
 * depending on which sibling components exist. Reset puts the saved position back, resets each
 * optional component and clears the moved flag, so the object can play again.
 */
using Holoville.HOTween;
using UnityEngine;

public class SideMover : PoolObjectBehavior
{
    public float xOffset = -10f;
    public float moveTime = 2f;
    public float yOffset = 0;

    private Vector3 positionBackup;
    private SideSharkBite sideSharkBite;
    private RoadFallDown roadFallDown;
    private DominoRoad dominoRoad;
    private RockFall rockFall;
    private RoadShakeDown roadShakeDown;

    protected float localY;
    private bool moved;


    void Start()
    {
    }
    
    private void Awake()
    {
        // The second child's start position is saved for Reset, and each optional component is
        // cached here and may be null.
        positionBackup = transform.GetChild(1).localPosition;
        sideSharkBite = GetComponent<SideSharkBite>();
        roadFallDown = GetComponent<RoadFallDown>();
        dominoRoad = GetComponent<DominoRoad>();
        rockFall = GetComponent<RockFall>();
        roadShakeDown = GetComponent<RoadShakeDown>();
    }

    public override void Reset(Transform bornTransform, Transform localTransform)
	{
	    transform.GetChild(1).localPosition = positionBackup;
        if(sideSharkBite != null)
            sideSharkBite.biteStarted = false;

        if (roadFallDown != null)
            roadFallDown.Reset();

        if (dominoRoad != null)
            dominoRoad.Reset();

        if (rockFall != null) rockFall.Reset();

        if (roadShakeDown != null)
            roadShakeDown.Reset();

	    // localY comes from the given localTransform on each Reset and is read back through
	    // GetLocalY.
	    localY = localTransform.localPosition.y;
	    moved = false;
	}

    public bool IsMoved()
    {
        return moved;
    }

    public void Move()
    {
        moved = true;

        // The offset is relative, so xOffset -10 moves the child 10 units left of the position
        // Reset restored.
        HOTween.To(transform.GetChild(1), moveTime, new TweenParms().Prop("localPosition", new Vector3(xOffset, yOffset, 0), true)
            .OnComplete(OnMoveComplete));

        if(dominoRoad != null)
            dominoRoad.ShowDomino(); 
    }

    void OnMoveComplete()
    {
        // The sound plays only for a horizontal move, and not for the two named objects.
        if (xOffset != 0)
        {
            if (gameObject.name != "AT_W_l1" && gameObject.name != "AT_W_r1")
            {
                Player.sharedPlayer().obstacleUpAudio.Play();
            }
        }

        // A falling road hides its second child once the move ends; RoadFallDown.Reset shows it
        // again.
        if (roadFallDown != null)
            transform.GetChild(1).gameObject.SetActive(false);

        if (rockFall != null)
            rockFall.PlayEffect();
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "PlayerNoumenon" && !IsMoved())
            Move();
    }
    
    public float GetLocalY()
    {
        return localY;
    }
}
