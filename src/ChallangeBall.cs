/*
 * Serializable holder with a single percentage value for a ChallangeBall.
 */
using UnityEngine;

[System.Serializable]
public class ChallangeBall {
	public float percentage;
}
