using UnityEngine;

public class LeftRightDefreezer : MonoBehaviour 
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
			Debug.Log("left right freezer " + transform.position + " " + name);
			// Lets the player change lanes again.
			Player.sharedPlayer().setFreezeLeftRight(false);
		}
	}
}
