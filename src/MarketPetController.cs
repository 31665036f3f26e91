/*
 * Component holding one shared static flag, PET_TYPE, which is false until something sets it.
 */
using UnityEngine;

public class MarketPetController : MonoBehaviour {

	public static bool PET_TYPE;
}
