/*
 * A component whose SetupElfPosition does nothing.
 */
using UnityEngine;

public class ElfPositionFix : MonoBehaviour
{
	public void SetupElfPosition()
	{
	}
}
