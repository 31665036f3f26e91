/*
 * Trigger handler that tests whether the entering collider is named PlayerNoumenon.
 */
using UnityEngine;

public class OnComingFish : MonoBehaviour 
{
	private Player playerScript;
	
	void Start () 
	{	
	}
	
	void Update () 
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "PlayerNoumenon")
		{
		}
	}
}
