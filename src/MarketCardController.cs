/*
 * Component holding only static string keys; each key's value equals its own name, so data tables
 * built with them carry readable keys.
 */
using UnityEngine;

// Keys of the UI_BUY_CARD_PANEL_SHOW data.
public class MarketCardController : MonoBehaviour {

	public static string CARD_ID = "CARD_ID";
	public static string IS_PLAYER = "IS_PLAYER";
	public static string IS_COIN = "IS_COIN";
	public static string COST_VALUE = "COST_VALUE";
	public static string BUTTON_INDEX = "BUTTON_INDEX";
	public static string IS_FROM_RECRUIT = "IS_FROM_RECRUIT";
	public static string LEFT_FREE_COUNT = "LEFT_FREE_COUNT";
}
