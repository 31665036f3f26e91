using UnityEngine;

public class LeftRightFreezer : MonoBehaviour 
{
	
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
		if (other.gameObject.name == "PlayerNoumenon") 
		{
			// Blocks lane changes until a LeftRightDefreezer is reached.
			Player.sharedPlayer().setFreezeLeftRight(true);
		}
	}
}
