/*
 * Builds and queries the set of skills the player currently has equipped, using two text resource
 * tables as its catalogue. GetAllSkillList and GetAllBuffList must run first to fill the skill and
 * buff dictionaries. SetAllGameSkillList then gathers skill numbers from the line-up cards,
 * level-5 cards, the used tail, the used pet and the active mysterious box, and sorts them into
 * permanent, task and time lists. Task skills fire through FireSkillWithTaskID, which applies each
 * immediate buff to the Player. The permanent list, filtered by the current game mode bitmask,
 * feeds the summing getters for flight, coin, tool duration and pre- and post-game bonuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class SkillService : ISkillService
{
	/// <summary>
	/// Skills that stay in effect for the whole run; every summing getter reads this list and
	/// filters it by game mode on each call.
	/// </summary>
	private List<Skill> permanantSkills;
	private List<Skill> timeBasedSkills;
	/// <summary>
	/// Task skills; each carries the task id that later fires it through FireSkillWithTaskID.
	/// </summary>
	private List<Skill> actionBasedSkills;

	private TextAsset allSkillsTextData;
	/// <summary>
	/// Skill catalogue keyed by skill number, filled by GetAllSkillList; it stays null until that
	/// call, so lookups must come after it.
	/// </summary>
	private Dictionary<string, Skill> allskillsdicWithskillnumber;

	private TextAsset allbuffersTextData;
	/// <summary>
	/// Buff catalogue keyed by buff id, filled by GetAllBuffList.
	/// </summary>
	private Dictionary<int, Buff> allbuffers;

	/// <summary>
	/// Distinct task ids of the current task skills, handed to the task service at the end of
	/// SetAllGameSkillList.
	/// </summary>
	private List<int> allneedaddtaskid;

	/// <summary>
	/// True when the last SetAllGameSkillList found an active mysterious box skill; it gates skill
	/// s040 in GetPermanantSkillsUp.
	/// </summary>
	private bool isUsedMyseriousBox = false;
	
	public SkillService()
	{
		
	}


	/// <summary>
	/// 刷新玩家现在所有带上的技能
	/// </summary>
	public void SetAllGameSkillList()
	{
		// Existing lists are emptied and reused, so repeated calls start from nothing instead of
		// stacking skills from the previous line-up.
		if (permanantSkills != null)
		{
			permanantSkills.Clear();
		}
		else
		{
			permanantSkills = new List<Skill>();
		}
		if (timeBasedSkills != null)
		{
			timeBasedSkills.Clear();
		}
		else
		{
			timeBasedSkills = new List<Skill>();
		}
		if (actionBasedSkills != null)
		{
			actionBasedSkills.Clear();
		}
		else
		{
			actionBasedSkills = new List<Skill>();
		}
		
		// Each line-up entry is passed as a card id; -1 marks an empty slot, which the second loop
		// skips but the first still passes to GetCharacterSkillsWithCardId.
		int[] lineUp = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
		foreach (int characterId in lineUp)
		{
			string[] skillNums = ServiceFactory.SharedFactory.GetCardService().GetCharacterSkillsWithCardId(characterId);
			if (skillNums != null)
			{
				AddSkillInList(skillNums);
			}
		}
		
		foreach (int cardId in lineUp)
		{
			if (cardId != -1)
			{
				Card card = ServiceFactory.SharedFactory.GetCardService().GetCard(cardId);
				// Cards at level 5 or above also add the max-level skill, looked up by the card's
				// character id.
				if (card.level >= 5)
				{
					PlayerUpgradeInfo playerUpgradeInfo = ServiceFactory.SharedFactory.GetGameDataService().GetPlayerUpgradeInfoByPlayerId(card.characterId);
					AddSkillInList(new string[] { playerUpgradeInfo.maxLevelSkillId });
				}
			}
		}
		
		string[] allUsedTailSkills = ServiceFactory.SharedFactory.GetTailService().GetNowUsedTailSkills();
		if (allUsedTailSkills != null)
		{
			AddSkillInList(allUsedTailSkills);
		}
		
		string[] allUsedPetSkills = ServiceFactory.SharedFactory.GetPetDataService().GetNowUsedPetSkills();
		if (allUsedPetSkills != null)
		{
			AddSkillInList(allUsedPetSkills);
		}
		string[] mySeriousBoxActiveSkill = ServiceFactory.SharedFactory.GetToolService().GetNowActiveMyseriousBoxSkill();
		// Reset before the check so the previous refresh's value does not carry over when no box
		// skill is active now.
		isUsedMyseriousBox = false;
		if (mySeriousBoxActiveSkill != null)
		{
			AddSkillInList(mySeriousBoxActiveSkill);
			isUsedMyseriousBox = true;
		}
		

		
		if (allneedaddtaskid != null)
		{
			allneedaddtaskid.Clear();
		}
		else
		{
			allneedaddtaskid = new List<int>();
		}
		// Collected only after every source has been added, so task ids from tail, pet and box
		// skills are included; each task id is kept once.
		foreach (Skill item in actionBasedSkills)
		{
			if (!allneedaddtaskid.Contains(item.task))
			{
				allneedaddtaskid.Add(item.task);
			}
		}
		
		if (allneedaddtaskid != null)
		{
			ServiceFactory.SharedFactory.GetTaskService().AddSkillActiveTask(allneedaddtaskid);
		}
	}
	
	/// <summary>
	/// Appends one skill to the current lists without clearing them, so the next
	/// SetAllGameSkillList drops it again. Its task id is not added to allneedaddtaskid.
	/// </summary>
	public void AddSeerSkill(string skillNum)
	{
		
		Debug.Log(skillNum);
		AddSkillInList(new string[]{skillNum});
	}

	/// <summary>
	/// Each number is trimmed before lookup. A skill whose type matches none of the three branches
	/// is dropped. Duplicates are not filtered, so a skill reached from two sources is stored twice
	/// and its buffs are counted twice by the summing getters.
	/// </summary>
	private void AddSkillInList(string[] skills)
	{
		for (int i = 0; i < skills.Length; i++)
		{
			Debug.Log("skills" + skills[i]);
			Skill skill = GetSkillWithSkillNum(skills[i].Trim());
			if (skills[i] == "s023")
			{
				
			}
			if (skill.skillType == SkillType.PERMANNTE_SKILL)
			{
				// carryPet "-1" means the skill has no carrier requirement; any other value must
				// pass CheckRoleForm.
				if (skill.carryPet == "-1")
				{
					permanantSkills.Add(skill);
				}
				else
				{
					bool isequip = CheckRoleForm(skill);
					if (isequip)
					{
						permanantSkills.Add(skill);
					}
				}
			}
			else if (skill.skillType == SkillType.TASK_SKILL)
			{
				if (skill.carryPet == "-1")
				{
					actionBasedSkills.Add(skill);
				}
				else
				{
					bool isequip = CheckRoleForm(skill);
					if (isequip)
					{
						actionBasedSkills.Add(skill);
					}
				}
			}
			else if (skill.skillType == SkillType.TIME_SKILL)
			{
				if (skill.carryPet == "-1")
				{
					timeBasedSkills.Add(skill);
				}
				else
				{
					bool isequip = CheckRoleForm(skill);
					if (isequip)
					{
						timeBasedSkills.Add(skill);
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Checks that every carrier in skillnow.carryPet is equipped. It builds tokens for what is in
	/// use: "c" plus character id for each line-up card, "b" plus tail id and "p" plus pet id. Each
	/// comma-separated requirement is normalised by StringDeleteZero and must appear among them.
	/// For example carryPet "c003,p12" becomes c3 and p12 and passes only when character 3 is in
	/// the line-up and pet 12 is in use.
	/// </summary>
	private bool CheckRoleForm(Skill skillnow)
	{
		List<string> currentew = new List<string>();
		string currentributeStr = string.Empty;
		string currentPetStr = string.Empty;
		bool isequip = true;
		
		int[] lineUp = ServiceFactory.SharedFactory.GetLineUpService().GetLineUp();
		for (int i = 0; i < lineUp.Length; i++)
		{
			if (ServiceFactory.SharedFactory.GetCardService().GetCard(lineUp[i]) != null)
			{ 
				string currrolestr = ("c" + ServiceFactory.SharedFactory.GetCardService().GetCard(lineUp[i]).characterId).Trim();
				currentew.Add(currrolestr);
			}
		}

		Tail currentTail = ServiceFactory.SharedFactory.GetTailService().GetUsedTail();
		if (currentTail != null)
		{
			currentributeStr = ("b" + ServiceFactory.SharedFactory.GetTailService().GetUsedTail().id).Trim();
			currentew.Add(currentributeStr);
		}
		Pet currentPet = ServiceFactory.SharedFactory.GetPetDataService().GetUsedPet();
		if (currentPet != null)
		{
			currentPetStr = ("p" + ServiceFactory.SharedFactory.GetPetDataService().GetUsedPet().id).Trim();
			currentew.Add(currentPetStr);
		}

		string[] skillneedcarry = skillnow.carryPet.Split(',');
	
		for (int i = 0; i < skillneedcarry.Length; i++)
		{
			skillneedcarry[i] = StringDeleteZero(skillneedcarry[i]);
			if (!currentew.Contains(skillneedcarry[i]))
			{
				isequip = false;
			}
		}
		return isequip;
	}

	/// <summary>
	/// Drops leading zeros after the one-letter prefix by parsing the rest as an int: "b010" gives
	/// "b10". The input must be one prefix letter followed by digits, or the indexing or int.Parse
	/// throws.
	/// </summary>
	private string StringDeleteZero(string skillsequip)
	{
		string returnstr = skillsequip[0].ToString();
		returnstr += int.Parse(skillsequip.Remove(0, 1));
		return returnstr;
	}

	private IEnumerator CheckTimeBasedSkills()
	{
		int i = 0;
		while (i < timeBasedSkills.Count)
		{
			yield return new WaitForSeconds(60);
			i++;
		}
	}


	/// <summary>
	/// Empties the three skill lists but keeps them allocated, so later getters see empty lists
	/// rather than null ones; allneedaddtaskid and isUsedMyseriousBox are left as they were.
	/// </summary>
	public void ClearSkillList()
	{
		if (actionBasedSkills != null)
		{
			actionBasedSkills.Clear();
		}
		if (timeBasedSkills != null)
		{
			timeBasedSkills.Clear();
		}
		if (permanantSkills != null)
		{
			permanantSkills.Clear();
		}
	}

	/// <summary>
	/// Fires every task skill whose task equals taskid, in list order; a skill stored twice fires
	/// twice. Permanent and time skills never fire here.
	/// </summary>
	public void FireSkillWithTaskID(int taskid)
	{
		List<Skill> skillToBeFired = new List<Skill>();
		foreach (Skill item in actionBasedSkills)
		{
			if (item.task == taskid)
			{
				skillToBeFired.Add(item);
			}
		}
		if (skillToBeFired.Count != 0)
		{
			foreach (Skill item in skillToBeFired)
			{
				FireSkill(item);
			}
			
		}
	}

	/// <summary>
	/// Only buffs with duration -1 are applied; buffs with any other duration are ignored by this
	/// method. A buff id of -1 or one missing from the catalogue yields null from GetbuffWithID and
	/// is skipped.
	/// </summary>
	public void FireSkill(Skill skill)
	{
		
		foreach (SkillBuff skillbuff in skill.buffs)
		{
			if (skillbuff.buffDuration == -1)
			{
				//如果持续时间为-1,表示技能是立即生效的技能

				Buff currentbuff = GetbuffWithID(skillbuff.buffId);
				if (currentbuff != null)
				{
					//仅作用一次不持续的技能
					if (currentbuff.reviveCount != 0)
					{
						//如果增加复活次数
					}
					if (currentbuff.playSound != 0)
					{
						//是否增加声音
					}
					if (currentbuff.playEffet != 0)
					{
						//是否增加ui变化
					}
					if (currentbuff.uiAddcout != 0)
					{
					}
					if (currentbuff.uiaddprecent != 0)
					{
					}
					if (currentbuff.doubleCoinUpPercent != 0)
					{
						//场景中的双倍奖励、磁铁奖励和金币盒吃到攻击金币加成
						Debug.LogError("1extra score  `````````300" + currentbuff.doubleCoinUpPercent);
						Player.sharedPlayer().UpdataCoinWithPercent(currentbuff.doubleCoinUpPercent);
					}
					if (currentbuff.immediatelyAddcount != 0)
					{
						// Skill numbers s010 and s106 pass true as the third argument, all others
						// false. The second argument is true for this count field and false for
						// the percent field below.
						if (skill.skillNumber == "s010" || skill.skillNumber == "s106")
						{
							Player.sharedPlayer().UpdataCurrentScoreMultiplier(currentbuff.immediatelyAddcount, true, true);
						}
						else
						{
							Player.sharedPlayer().UpdataCurrentScoreMultiplier(currentbuff.immediatelyAddcount, true, false);
						}
					}
					if (currentbuff.immediatelyAddprecent != 0)
					{
						if (skill.skillNumber == "s010" || skill.skillNumber == "s106")
						{
							Player.sharedPlayer().UpdataCurrentScoreMultiplier(currentbuff.immediatelyAddprecent, false, true);
						}
						else
						{
							Player.sharedPlayer().UpdataCurrentScoreMultiplier(currentbuff.immediatelyAddprecent, false, false);
						}
					}

					if (currentbuff.immediatelyScoreCount != 0)
					{
						// true marks a flat score amount; the percent branch below passes false.
						Player.sharedPlayer().UpdataScoreFromTaskSkill(currentbuff.immediatelyScoreCount, true);
					}
					if (currentbuff.immediatelyScorepercent != 0)
					{
						Player.sharedPlayer().UpdataScoreFromTaskSkill(currentbuff.immediatelyScorepercent, false);
					}
					if (currentbuff.immediatelyCoinCount != 0)
					{
						Debug.LogError("item.immediatelyCoinCount" + currentbuff.immediatelyCoinCount);
						Player.sharedPlayer().UpdataCoinFromTaskSkill(currentbuff.immediatelyCoinCount);
					}
					if (currentbuff.immediatelyExpCount != 0)
					{
						Player.sharedPlayer().UpdataExtraExp(currentbuff.immediatelyExpCount);
					}
					if (currentbuff.flyEnginepercent != 0)
					{
						// Adds a share of the current energy: with 40 energy and flyEnginepercent
						// 0.5, 20 is passed to AddFlightEnergy.
						float energy = Player.sharedPlayer().flightStatus.GetFlightEnergy() * currentbuff.flyEnginepercent;
						Player.sharedPlayer().flightStatus.AddFlightEnergy(energy);
					}
					if (currentbuff.MagnetGet != 0)
					{
						// Starts the magnet at once through the MagnetManager component on the
						// Player.
						Player.sharedPlayer().GetComponent<MagnetManager>().OnMagnet();
						//获取磁铁
					}
					if (currentbuff.magnetTimeadd != 0)
					{
					}
					if (currentbuff.magnetIconget != 0)
					{
						//显示获取道具icon
					}
					if (currentbuff.shieldGet != 0)
					{
						//获取盾
					}
					if (currentbuff.shieldTimeadd != 0)
					{
					}
					if (currentbuff.shieldIconget != 0)
					{
						//显示获取icon
					}
					if (currentbuff.enlargeGet != 0)
					{
						//获取放大器
					}
					if (currentbuff.enlargeTimeadd != 0)
					{
					}
					if (currentbuff.enlargeIconget != 0)
					{
						//获取icon
					}
					// Starts the double-coin effect at once through the DoubleCoinManager on the
					// Player.
					if (currentbuff.doubleCionGet != 0)
					{
						//获取双倍奖励
						Player.sharedPlayer().GetComponent<DoubleCoinManager>().OnDoubleCoin();
					}
					if (currentbuff.doubleCionTimeadd != 0)
					{
						//添加双倍奖励持续时间
					}
					if (currentbuff.doubleCionIconget != 0)
					{
						//展示icon
					}
					if (currentbuff.Expdoubleget != 0)
					{
						
					}
					if (currentbuff.Expdoublepercent != 0)
					{
						
					}
					if (currentbuff.getchongci != 0)
					{
						
					}
					if (currentbuff.chongcitime != 0)
					{
						
					}
					if (currentbuff.booldjieliget != 0)
					{
						
					}
					if (currentbuff.diamodget != 0)
					{
						
					}
					if (currentbuff.cionget != 0)
					{
						
					}
				}
			}

		}
	}

	/// <summary>
	/// Sums flyEngineConsumedown over the mode-filtered permanent buffs; returns 0 when none apply
	/// or the lists were never built.
	/// </summary>
	public float GetFligthStatusEnergyConsumptionDown()
	{
		List<Buff> allBuffs = GetAllBuffInpermanantSkills();
		if (allBuffs == null)
		{
			return 0;
		}
		float flystatusdownpercent = 0f;
		foreach (Buff allbuff in allBuffs)
		{
			if (allbuff.flyEngineConsumedown != 0)
			{
				flystatusdownpercent += allbuff.flyEngineConsumedown;
			}
		}
		return flystatusdownpercent;
	}

	/// <summary>
	/// Collects the buffs of every permanent skill whose targetMode shares a bit with the current
	/// game mode: with mode 2, targetMode 3 passes (2 &amp; 3 = 2) and targetMode 1 does not.
	/// Unlike the pre- and post-game methods it keeps buffs of any duration. A buff reached twice
	/// is listed twice and summed twice by callers. Returns null only when SetAllGameSkillList has
	/// never run.
	/// </summary>
	private List<Buff> GetAllBuffInpermanantSkills()
	{
		if (permanantSkills == null)
		{
			return null;
		}
		List<Buff> allBuffs = new List<Buff>();
		int currentGameMode = ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode();
		foreach (Skill skillItem in permanantSkills)
		{
			if ((currentGameMode & skillItem.targetMode) > 0)
			{
				foreach (SkillBuff skillbuff in skillItem.buffs)
				{
					Buff buffnow = GetbuffWithID(skillbuff.buffId);
					if (buffnow != null)
					{
						allBuffs.Add(buffnow);
					}
				}
			}
		}
		return allBuffs;
	}

	/// <summary>
	/// Sum of fligthCionUpPercent over the mode-filtered permanent buffs.
	/// </summary>
	public float GetFligthStatusCoinGetAddPercent()
	{
		List<Buff> allBuffs = GetAllBuffInpermanantSkills();
		if (allBuffs == null)
		{
			return 0;
		}
		float fligthStatuscoinPercent = 0f;
		foreach (Buff allbuff in allBuffs)
		{
			if (allbuff.fligthCionUpPercent != 0)
			{
				fligthStatuscoinPercent += allbuff.fligthCionUpPercent;
			}
		}
		return fligthStatuscoinPercent;
	}

	/// <summary>
	/// Sum of enlargeCoinUpPercent over the mode-filtered permanent buffs.
	/// </summary>
	public float GetEnlargeCoinExtraIncrease()
	{
		List<Buff> allBuffs = GetAllBuffInpermanantSkills();
		if (allBuffs == null)
		{
			return 0;
		}
		float enlargeCoinGetExtraIncrease = 0f;
		foreach (Buff allbuff in allBuffs)
		{
			if (allbuff.enlargeCoinUpPercent != 0)
			{
				enlargeCoinGetExtraIncrease += allbuff.enlargeCoinUpPercent;
			}
		}
		return enlargeCoinGetExtraIncrease;
	}

	/// <summary>
	/// True as soon as any mode-filtered permanent buff has a nonzero getchongci.
	/// </summary>
	public bool GetIfcanDierushFromMyserious()
	{
		List<Buff> allBuffs = GetAllBuffInpermanantSkills();
		if (allBuffs == null)
		{
			return false;
		}
		bool ifcanDiRush = false;
		foreach (Buff allbuff in allBuffs)
		{
			if (allbuff.getchongci != 0)
			{
                ifcanDiRush = true;
                break;
			}
		}
		return ifcanDiRush;
	}

	/// <summary>
	/// Sum of flyaddEnginepercent over the mode-filtered permanent buffs.
	/// </summary>
	public float GetFligthStatusEnergyBottleExtraUp()
	{
		List<Buff> allBuffs = GetAllBuffInpermanantSkills();
		if (allBuffs == null)
		{
			return 0;
		}
		float flystatusenergyextraup = 0f;
		foreach (Buff allbuff in allBuffs)
		{
			if (allbuff.flyaddEnginepercent != 0)
			{
				flystatusenergyextraup += allbuff.flyaddEnginepercent;
			}
		}
		return flystatusenergyextraup;
	}

	/// <summary>
	/// Sum of doubleCoinUpPercent; the same field drives UpdataCoinWithPercent when a task skill
	/// fires.
	/// </summary>
	public float GetDoubleCoinExtraPercent()
	{
		List<Buff> allBuffs = GetAllBuffInpermanantSkills();
		if (allBuffs == null)
		{
			return 0;
		}
		float doublecoinextrapercent = 0f;
		foreach (Buff allbuff in allBuffs)
		{
			if (allbuff.doubleCoinUpPercent != 0)
			{
				doublecoinextrapercent += allbuff.doubleCoinUpPercent;
			}
		}
		return doublecoinextrapercent;
	}

	/// <summary>
	/// Adds up extra duration for one tool type over the mode-filtered permanent skills, using the
	/// matching field: doubleCionTimeadd, enlargeTimeadd, shieldTimeadd, magnetTimeadd or
	/// chongcitime. Any other TOOL_TYPE gives 0. For example two buffs with shieldTimeadd 2 and 3
	/// give 5.
	/// </summary>
	public float GetPermanantSkillsUp(TOOL_TYPE type)
	{
		if (permanantSkills == null)
		{
			return 0;
		}
		int currentGameMode = ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode();
		float effectTime = 0f;
		foreach (Skill skillItem in permanantSkills)
		{
			if ((currentGameMode & skillItem.targetMode) > 0)
			{
				foreach (SkillBuff skillbuff in skillItem.buffs)
				{
					Buff buffnow = GetbuffWithID(skillbuff.buffId);
					if (buffnow != null)
					{
						if (type == TOOL_TYPE.DOULE_COIN)
						{
							if (buffnow.doubleCionTimeadd != 0)
							{
								effectTime += buffnow.doubleCionTimeadd;
							}
						}
						else if (type == TOOL_TYPE.ENLARGE)
						{
							if (buffnow.enlargeTimeadd != 0)
							{
								effectTime += buffnow.enlargeTimeadd;
							}
						}
						else if (type == TOOL_TYPE.SHIELD)
						{
							// Shield time from skill s040 counts only when the last
							// SetAllGameSkillList found a mysterious box skill.
							if (skillItem.skillNumber == "s040")
							{
								if (isUsedMyseriousBox)
								{
							        if (buffnow.shieldTimeadd != 0)
							        {
								        effectTime += buffnow.shieldTimeadd;
							        }
								}
							}
							else
							{
							    if (buffnow.shieldTimeadd != 0)
							    {
								    effectTime += buffnow.shieldTimeadd;
							    }
							}
						}
						else if (type == TOOL_TYPE.MAGNET)
						{
							if (buffnow.magnetTimeadd != 0)
							{
								effectTime += buffnow.magnetTimeadd;
							}
						}
						else if (type == TOOL_TYPE.DIE_RUSH)
						{
							if (buffnow.chongcitime != 0)
							{
								effectTime += buffnow.chongcitime;
							}
						}
					}
				}
			}
		}
		return effectTime;
	}
	/// <summary>
	/// Builds one entry per mode-filtered permanent skill holding the summed uiAddcout and
	/// uiaddprecent of its immediate (duration -1) buffs. Skills with both sums zero are left out,
	/// and null is returned instead of an empty list when nothing remains, so callers must handle
	/// null.
	/// </summary>
	public List<UIScroreAddData> GetPreGameScoreMultiplierDelta()
	{
		if (permanantSkills == null)
		{
			return null;
		}
		int currentGameMode = ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode();
		float alladdBuffPercent = 0f;
		float alladdBuffcount = 0f;
		UIScroreAddData uiscoreaddItem;
		List<UIScroreAddData> skillscorelists = new List<UIScroreAddData>();
		foreach (Skill skillItem in permanantSkills)
		{
			if ((currentGameMode & skillItem.targetMode) > 0)
			{
				alladdBuffPercent = 0f;
				alladdBuffcount = 0f;
				foreach (SkillBuff skillbuff in skillItem.buffs)
				{
					Buff buffnow = GetbuffWithID(skillbuff.buffId);
					if (buffnow != null && skillbuff.buffDuration == -1)
					{
						if (buffnow.uiAddcout != 0)
						{
							alladdBuffcount += buffnow.uiAddcout;
						}
						if (buffnow.uiaddprecent != 0)
						{
							alladdBuffPercent += buffnow.uiaddprecent;
						}
					}
				}
				uiscoreaddItem = new UIScroreAddData();
				uiscoreaddItem.skill = skillItem;
				uiscoreaddItem.uiScroreAddCount = alladdBuffcount;
				uiscoreaddItem.uiScroreAddPercent = alladdBuffPercent;
				if (alladdBuffcount != 0 || alladdBuffPercent != 0)
				{
					skillscorelists.Add(uiscoreaddItem);
				}
			}
		}
		if (skillscorelists.Count == 0)
		{
			return null;
		}
		return skillscorelists;
	}

	/// <summary>
	/// Uses only the first skill number of the tail; returns null when the tail is unknown or has
	/// no skills.
	/// </summary>
	public string GetTailSkillsDescription(int currentTailID)
	{
		string[] skillnumberandskillconut = ServiceFactory.SharedFactory.GetTailService().GetNowClicleTailSkillsWithID(currentTailID);
		if (skillnumberandskillconut != null)
		{
			return GetSkillWithSkillNum(skillnumberandskillconut[0]).skillDescription;
		}

		return null;
	}

	public string GetSkillDesWithSkillNumber(string skillnum)
	{
		return GetSkillWithSkillNum(skillnum).skillDescription;
	}

	/// <summary>
	/// Same first-skill lookup, for a pet id.
	/// </summary>
	public string GetNowPetSkillsDes(int currentPetID)
	{
		string[] skillnumberandskillconut = ServiceFactory.SharedFactory.GetPetDataService().GetPetSkillsWithID(currentPetID);
		if (skillnumberandskillconut != null)
		{
			return GetSkillWithSkillNum(skillnumberandskillconut[0]).skillDescription;
		}

		return null;
	}

	/// <summary>
	/// Same first-skill lookup, for a card id.
	/// </summary>
	public string GetNowClicleCardSkillsDes(int currentCardID)
	{
		string[] skillnumberandskillconut = ServiceFactory.SharedFactory.GetCardService().GetCharacterSkillsWithCardId(currentCardID);
		if (skillnumberandskillconut != null)
		{
			return GetSkillWithSkillNum(skillnumberandskillconut[0]).skillDescription;
		}

		return null;
	}
	/// <summary>
	/// Same first-skill lookup, through GetCharacterCharcterIdWithCardId with a character id.
	/// </summary>
	public string GetNowClicleCardSkillsDesInTujian(int currentCharcterID)
	{
		string[] skillnumberandskillconut = ServiceFactory.SharedFactory.GetCardService().GetCharacterCharcterIdWithCardId(currentCharcterID);
		if (skillnumberandskillconut != null)
		{
			return GetSkillWithSkillNum(skillnumberandskillconut[0]).skillDescription;
		}

		return null;
	}
	/// <summary>
	/// Returns every description for a card in a fixed three-slot array; unused slots stay null,
	/// and the card's skill list must not exceed three entries.
	/// </summary>
	public string[] GetNowClicleCardSkillsDess(int cardID)
	{
		string[] skillnumberandskillconut = ServiceFactory.SharedFactory.GetCardService().GetCharacterSkillsWithCardId(cardID);
		string[] skillDes = new string[3];
		if (skillnumberandskillconut != null)
		{
			for (int i = 0; i < skillnumberandskillconut.Length; i++)
			{
				skillDes[i] = GetSkillWithSkillNum(skillnumberandskillconut[i]).skillDescription;
			}
		}
		return skillDes;
	}

	/// <summary>
	/// Accumulates the six game-over score, coin and experience fields of immediate (duration -1)
	/// buffs from mode-filtered permanent skills into a new PostGameBonusData. Returns null only
	/// when the lists were never built; otherwise an object is returned even when nothing matched.
	/// </summary>
	public PostGameBonusData GetPostGameMultiplierDelta()
	{
		if (permanantSkills == null)
		{
			return null;
		}
		int currentGameMode = ServiceFactory.SharedFactory.GetGameModeService().GetCurrentGameMode();
		PostGameBonusData PostGameParameterData = new PostGameBonusData();
		foreach (Skill skillItem in permanantSkills)
		{
			if ((currentGameMode & skillItem.targetMode) > 0)
			{
				foreach (SkillBuff skillbuff in skillItem.buffs)
				{
					Buff buffnow = GetbuffWithID(skillbuff.buffId);
					if (buffnow != null && skillbuff.buffDuration == -1)
					{
						if (buffnow.gameOverScoreCount != 0)
						{
							PostGameParameterData.gameOverScoreCount += buffnow.gameOverScoreCount;
						}
						if (buffnow.gameOverScorepercent != 0)
						{
							PostGameParameterData.gameOverScorepercent += buffnow.gameOverScorepercent;
						}
						if (buffnow.gameOverCoinCount != 0)
						{
							PostGameParameterData.gameOverCoinCount += buffnow.gameOverCoinCount;
						}
						if (buffnow.gameOverCoinpercent != 0)
						{
							PostGameParameterData.gameOverCoinpercent += buffnow.gameOverCoinpercent;
						}
						if (buffnow.gameOverExpCount != 0)
						{
							PostGameParameterData.gameOverExpCount += buffnow.gameOverExpCount;
						}
						if (buffnow.gameOverExppercent != 0)
						{
							PostGameParameterData.gameOverExppercent += buffnow.gameOverExppercent;
						}
					}
				}
			}
		}
		return PostGameParameterData;
	}


	/// <summary>
	/// Loads the SkilllistEX text asset and rebuilds the skill catalogue; it must run before any
	/// skill lookup.
	/// </summary>
	public void GetAllSkillList()
	{
		allSkillsTextData = (TextAsset)Resources.Load("SkilllistEX");
		allskillsdicWithskillnumber = new Dictionary<string, Skill>();
		string[] lines = allSkillsTextData.text.Split('\n');
		// maxcount stops the row loop at the first empty line, counting that line itself: with an
		// empty line at index 5, maxcount is 6 and the loop below breaks at 5. With no empty line
		// it covers every line.
		int maxcount = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Length == 0)
			{
				maxcount = i + 1;
				break;
			}
			else
			{
				maxcount = lines.Length;
			}
		}
		// Rows start at index 3, so the first three lines are headers. A whitespace-only line also
		// ends the table.
		for (int i = 3; i < maxcount; i++)
		{
			List<SkillBuff> buffs = new List<SkillBuff>();
			Skill skillItem = new Skill();
			if (lines[i].Trim().Length == 0)
			{
				break;
			}
			// Split breaks on every tab and space, so the column indexes below assume each field
			// is a single token.
			string[] words = lines[i].Split('\t', ' ');
			words = DeleteStringBlank.DeleteBlank(words);
			skillItem.skillNumber = words[0];
			// targetMode is a bitmask tested against the current game mode with &.
			skillItem.targetMode = int.Parse(words[1]);
			int forskillType = int.Parse(words[2]);
			skillItem.refreshskillTime = int.Parse(words[3]);
			skillItem.carryPet = words[4];
			skillItem.task = int.Parse(words[5]);
			skillItem.skillDescription = words[6];
			skillItem.rewardDescription = words[7];
			if (int.Parse(words[8]) == 1)
			{
				skillItem.isClicleEffect = true;
			}
			else
			{
				skillItem.isClicleEffect = false;
			}
			// Columns 9 to 14 hold three buff pairs, id first and duration second; a duration of
			// -1 marks an immediate buff.
			SkillBuff skillBuff = new SkillBuff();
			skillBuff.buffDuration = int.Parse(words[10]);
			skillBuff.buffId = int.Parse(words[9]);
			buffs.Add(skillBuff);
			skillBuff = new SkillBuff();
			skillBuff.buffDuration = int.Parse(words[12]);
			skillBuff.buffId = int.Parse(words[11]);
			buffs.Add(skillBuff);
			skillBuff = new SkillBuff();
			skillBuff.buffDuration = int.Parse(words[14]);
			skillBuff.buffId = int.Parse(words[13]);
			buffs.Add(skillBuff);
			skillItem.buffs = buffs;
			// Type 0 is permanent, 1 task, 2 time; any other value is logged and the skill keeps
			// the default type.
			if (forskillType == 0)
			{
				skillItem.skillType = SkillType.PERMANNTE_SKILL;
			}
			else if (forskillType == 1)
			{
				skillItem.skillType = SkillType.TASK_SKILL;
			}
			else if (forskillType == 2)
			{
				skillItem.skillType = SkillType.TIME_SKILL;
			}
			else
			{
				Debug.Log("Type Not Contain");
			}
			// Indexer assignment lets a repeated skill number overwrite the earlier row.
			allskillsdicWithskillnumber[skillItem.skillNumber] = skillItem;
		}
	}

	/// <summary>
	/// Returns null for an unknown number instead of throwing.
	/// </summary>
	private Skill GetSkillWithSkillNum(string skillnumber)
	{
		if (!allskillsdicWithskillnumber.ContainsKey(skillnumber))
		{
			return null;
		}
		return allskillsdicWithskillnumber[skillnumber];
	}

	/// <summary>
	/// Loads BufflistEx and rebuilds the buff catalogue from 45 columns per row, skipping one
	/// header line; the end-of-table rule matches GetAllSkillList.
	/// </summary>
	public void GetAllBuffList()
	{
		allbuffersTextData = (TextAsset)Resources.Load("BufflistEx");
		allbuffers = new Dictionary<int, Buff>();
		string[] lines = allbuffersTextData.text.Split('\n');
		int maxcount = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Length == 0)
			{
				maxcount = i + 1;
				break;
			}
			else
			{
				maxcount = lines.Length;
			}
		}
		for (int i = 1; i < maxcount; i++)
		{
			Buff buffItem = new Buff();
			if (lines[i].Trim().Length == 0)
			{
				break;
			}
			string[] words = lines[i].Split('\t', ' '); //分割字符串
			words = DeleteStringBlank.DeleteBlank(words);
			buffItem.buffid = int.Parse(words[0]);
			buffItem.reviveCount = int.Parse(words[1]);
			buffItem.playSound = int.Parse(words[2]);
			buffItem.playEffet = int.Parse(words[3]);
			buffItem.uiAddcout = float.Parse(words[4]);
			buffItem.uiaddprecent = float.Parse(words[5]);
			buffItem.immediatelyAddcount = float.Parse(words[6]);
			buffItem.immediatelyAddprecent = float.Parse(words[7]);
			buffItem.immediatelyScoreCount = int.Parse(words[8]);
			buffItem.immediatelyScorepercent = float.Parse(words[9]);
			buffItem.gameOverScoreCount = int.Parse(words[10]);
			buffItem.gameOverScorepercent = float.Parse(words[11]);
			buffItem.immediatelyCoinCount = int.Parse(words[12]);
			buffItem.fligthCionUpPercent = float.Parse(words[13]);
			buffItem.shieldCionUpPercent = float.Parse(words[14]);
			buffItem.enlargeCoinUpPercent = float.Parse(words[15]);
			buffItem.magnetCoinUpPercent = float.Parse(words[16]);
			buffItem.doubleCoinUpPercent = float.Parse(words[17]);
			buffItem.gameOverCoinCount = int.Parse(words[18]);
			buffItem.gameOverCoinpercent = float.Parse(words[19]);
			buffItem.immediatelyExpCount = int.Parse(words[20]);
			buffItem.gameOverExpCount = int.Parse(words[21]);
			buffItem.gameOverExppercent = float.Parse(words[22]);
			buffItem.flyaddEnginepercent = float.Parse(words[23]);
			buffItem.flyEnginepercent = float.Parse(words[24]);
			buffItem.flyEngineConsumedown = float.Parse(words[25]);
			buffItem.MagnetGet = int.Parse(words[26]);
			buffItem.magnetTimeadd = float.Parse(words[27]);
			buffItem.magnetIconget = int.Parse(words[28]);
			buffItem.shieldGet = int.Parse(words[29]);
			buffItem.shieldTimeadd = float.Parse(words[30]);
			buffItem.shieldIconget = int.Parse(words[31]);
			buffItem.enlargeGet = int.Parse(words[32]);
			buffItem.enlargeTimeadd = float.Parse(words[33]);
			buffItem.enlargeIconget = int.Parse(words[34]);
			buffItem.doubleCionGet = int.Parse(words[35]);
			buffItem.doubleCionTimeadd = float.Parse(words[36]);
			buffItem.doubleCionIconget = int.Parse(words[37]);
			buffItem.Expdoubleget = int.Parse(words[38]);
			buffItem.Expdoublepercent = float.Parse(words[39]);
			buffItem.getchongci = int.Parse(words[40]);
			buffItem.chongcitime = float.Parse(words[41]);
			buffItem.booldjieliget = int.Parse(words[42]);
			buffItem.diamodget = int.Parse(words[43]);
			buffItem.cionget = int.Parse(words[44]);
			// Add throws on a repeated buff id, unlike the skill table, where the later row wins.
			allbuffers.Add(buffItem.buffid, buffItem);
		}
	}

	/// <summary>
	/// Buff id -1 marks an empty slot and yields null, as does an id absent from the catalogue.
	/// </summary>
	private Buff GetbuffWithID(int BuferID)
	{
		if (BuferID != -1)
		{
			if (allbuffers.ContainsKey(BuferID))
			{
				return allbuffers[BuferID];
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}
}
