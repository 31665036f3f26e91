/*
 * Component holding a flight energy total that callers read and change by any amount, with no
 * clamp.
 */
using UnityEngine;

public class FlightStatus : MonoBehaviour
{
	private float flightEnergy;

	public float GetFlightEnergy()
	{
		return flightEnergy;
	}

	public void AddFlightEnergy(float amount)
	{
		flightEnergy += amount;
	}
}
