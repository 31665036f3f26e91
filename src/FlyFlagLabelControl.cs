/*
 * Component whose only member is a public static string key for a fly-flag message.
 */
using UnityEngine;

public class FlyFlagLabelControl : MonoBehaviour
{
	public static string FLY_FLAG_MESSAGE = "FLY_FLAG_MESSAGE";
}
