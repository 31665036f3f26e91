/*
 * Starts a road-following fish: touching this trigger enables its RoadFollower at the player's
 * speed times playerSpeedRatio, and Update then advances it each frame.
 */
using UnityEngine;

public class FishEnabler : MonoBehaviour
{	
	
	public GameObject fishRoadFollower;
	
	public float playerSpeedRatio = 1.0f;
	
	private RoadFollower roadFollower;
	// Use this for initialization
	
	
	
	void Awake(){
		// Hides the parent's third child; throws if the parent has fewer children.
		transform.parent.GetChild(2).gameObject.SetActive(false);
		
	}
	
	void Start ()
	{
		roadFollower = fishRoadFollower.GetComponent <RoadFollower >();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (roadFollower.enabled)
		{
			roadFollower.UpdatePosition();
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "PlayerNoumenon") 
		{
			roadFollower.enabled = true;
			roadFollower.speed = Player.sharedPlayer().roadFollower.speed * playerSpeedRatio;
		}
	}
}
