/*
 * Static string codes for the coin, diamond and stamina resource types.
 */
using UnityEngine;

public class GlobalConstant {

    public GlobalConstant() {}
    //属性定义
    public static string COIN_TYPE = "d010";
    public static string DIAMOND_TYPE = "d011";
    public static string STAMINA_TYPE = "d012";
	
}
