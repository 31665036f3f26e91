using UnityEngine;

public class PitchCalculator : MonoBehaviour
{
	// One semitone up per coin in the combo: 12 coins = one octave.
	public static float calculatePitch(int combo)
	{
		return (float)System.Math.Pow(2.0, Mathf.Max(combo, 0) / 12.0);
	}
}
