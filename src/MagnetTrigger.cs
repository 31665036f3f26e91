/*
 * When a coin or bean enters the magnet range, calls Suck on its Magnet component.
 */
using UnityEngine;

public class MagnetTrigger : MonoBehaviour 
{
	private Magnet coinScript;

	void Start () 
	{
	}
	
	void Update () 
	{
	
	}
		
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "Coin" || other.gameObject.name == "seer_dou")
		{
			coinScript = other.gameObject.GetComponent<Magnet>();
	
			coinScript.Suck();
		}
	}
}
