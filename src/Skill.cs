/*
 * Data holders for skills and their buffs. A Skill lists SkillBuff entries, each a buffId with a
 * buffDuration. Buff holds count and percentage fields under a buffid. UIScroreAddData and
 * PostGameBonusData are not marked Serializable and carry working values.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class Skill 
{
    public string skillNumber;
    public int targetMode;
    public SkillType skillType;
    public int refreshskillTime;
    public string carryPet;
    //任务可赠送的道具
    public int task;
	public string skillDescription;
	public string rewardDescription;
	
	public bool isClicleEffect;
	
	public List<SkillBuff> buffs;
}
/// <summary>
/// Links a Skill to a UI score add count and percent, both floats.
/// </summary>
public class UIScroreAddData
{
	public Skill skill;
	public float uiScroreAddCount;
	public float uiScroreAddPercent;
	
}
/// <summary>
/// Repeats the six gameOver score, coin and exp fields that Buff also declares, with the same names
/// and types.
/// </summary>
public class PostGameBonusData
{
	public int gameOverScoreCount;
	public float gameOverScorepercent;
	public int gameOverCoinCount;
	public float gameOverCoinpercent;
	public int gameOverExpCount;
	public float gameOverExppercent;
}
[System.Serializable]
public class SkillBuff
{
	public int buffId;
	public int buffDuration;
}
[System.Serializable]
public class Buff
{
	public int buffid;
	public int reviveCount;
	public int playSound;
	public int playEffet;
	public float uiAddcout;
	public float uiaddprecent ;
	public float immediatelyAddcount;
	public float immediatelyAddprecent;
	public int immediatelyScoreCount;//分数
	public float immediatelyScorepercent;
	public int gameOverScoreCount;
	public float gameOverScorepercent;
	public int immediatelyCoinCount;//金币
	public float fligthCionUpPercent;
	public float shieldCionUpPercent;
	public float enlargeCoinUpPercent;
	public float magnetCoinUpPercent;
	public float doubleCoinUpPercent;
	public int gameOverCoinCount;
	public float gameOverCoinpercent;
	public int immediatelyExpCount;//经验
	public int gameOverExpCount;
	public float gameOverExppercent;
	public float flyaddEnginepercent;
	public float flyEnginepercent;
	public float flyEngineConsumedown;
	public int MagnetGet;
	public float magnetTimeadd;
	public int magnetIconget;
	public int shieldGet;
	public float shieldTimeadd;
	public int shieldIconget;
	public int enlargeGet;
	public float enlargeTimeadd;
	public int enlargeIconget;
	public int doubleCionGet;
	public float doubleCionTimeadd;
	public int doubleCionIconget;
	public int Expdoubleget;
	public float Expdoublepercent;
	public int getchongci;
	public float chongcitime;
	public int booldjieliget;
	//UI显示
	public int diamodget;
	public int cionget;
}
