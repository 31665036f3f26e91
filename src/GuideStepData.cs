/*
 * Serializable settings for one guide step. They cover position, delay and text, coach
 * conversation lines paired with IsCoachTalking flags, an effect name and position, hide data, and
 * fly-mode arrow settings.
 */
using UnityEngine;

[System.Serializable]
public class GuideStepData 
{
    public Vector3 stepPosition;
    public float stepDelay;
    public string stepDisc;
    public Vector3 stepDiscPositon;
	
	public bool IsCoachMod;
	public bool[] IsCoachTalking;
	public string[] Conversation;
	
	public string FXname;
	public Vector3 FXPosition;
	
	public bool[] IsHideMode;
	public Vector2[] hideData;
	
	public bool isFlyMod;
	public bool hasArrow;		//检查点击飞跃过程时 是否需要指示物
	public int flyModClickType;		//检查点击飞跃过程时 ，如果点击弓箭不消失，则需要写上这个来指定弓箭的点击位置
	public Vector3 flyModClickTypePosition;			//如果点击弓箭不消失，则需要写上这个值，来指定引导箭头的位置
	
}
