/*
 * Loads tool and mystery box definitions once from Resources when constructed, then answers
 * questions about them and keeps player progress in PreviewLabs.PlayerPrefs. Tool rows come from a
 * tab- or space-separated text asset, and boxes come from a JSON array. Per-tool upgrade levels,
 * owned counts and the single active box id are stored under fixed key prefixes. Tool durations
 * combine the level's value from the loaded table with a permanent bonus from the skill service.
 */
using UnityEngine;
using System.Collections;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;
using System.Collections.Generic;
using LitJson;
using System;

public class ToolService : IToolService
{
	/// <summary>
	/// Both TextAssets are loaded once in the constructor, so every lookup afterwards works on the
	/// parsed lists.
	/// </summary>
	private TextAsset allToolsTextData;
	private TextAsset allMyseriousBoxesTextData;
	private IList<ToolInGame> allTools;
	private IList<MyseriousBox> allMyseriousBoxes;
	private float shieldDuration = 9f;
	private float dieRushDuration = 2f;
	private float magnetDuration = 7f;
	private float enlargeDuration = 8f;
	private float doubleCoinDuration = 8f;
	public static string TOTAL_TOOL_KEY = "TOTAL_TOOL_KEY";
	public static string TOTAL_COIN_KEY = "TOTAL_COIN_KEY";
	public static string MYSTERIOUS_BOX_KEY = "MYSTERIOUS_BOX_KEY";
	public ToolService()
	{
		LoadAllTools();
		LoadAllMyseriousBoxes();
	}
	
	// get all myserious box data from json
	private void LoadAllMyseriousBoxes()
	{
		allMyseriousBoxes = new List<MyseriousBox>();
		allMyseriousBoxesTextData = (TextAsset)Resources.Load("myseriousBoxData");
		
		// Expects a JSON array whose elements carry id, desc and skills. The skills node is kept
		// as raw JsonData and only turned into strings by GetNowActiveMyseriousBoxSkill.
		JsonData data = JsonMapper.ToObject(allMyseriousBoxesTextData.ToString());
		
		IList<MyseriousBox> boxes = new List<MyseriousBox>();
		
		// item skill list
		for(int i = 0; i < data.Count; i++)
		{
			int id = int.Parse(data[i]["id"].ToString());
			string description = data[i]["desc"].ToString();
			JsonData skills = data[i]["skills"];
			MyseriousBox item = new MyseriousBox();
			item.id = id;
			item.desc = description;
			item.skill = skills;
			
			boxes.Add(item);			
		}
		
		allMyseriousBoxes = boxes;
		
	}


	// get all tool data from json
	private void LoadAllTools()
	{
		allTools = new List<ToolInGame>();
		allToolsTextData = (TextAsset)Resources.Load("ToolDataList");
		
		// Row 0 is skipped as a header, and parsing stops at the first blank line, so any rows
		// after it are ignored.
		string[] lines = allToolsTextData.text.Split(new char[] { '\n' });
		IList<ToolInGameData> levelDataList;
		// label will be 8 skills ie. magnet, die-rush, jump, FireBall, coin, scoreMulti, enlarge, shield
		for (int i = 1; i < lines.Length; i++)
		{
			ToolInGame item  = new ToolInGame();

			if (lines[i].Trim().Length == 0)
			{
				break;
			}

			ToolInGameData data;
			// Splitting on spaces as well as tabs means the name and description columns must each
			// be a single word, or the later columns shift.
			string[] words = lines[i].Split(new char[] { '\t', ' '});
            words = DeleteStringBlank.DeleteBlank(words);
			int id = int.Parse(words[0]);
			item.id = id;

			TOOL_TYPE toolType = (TOOL_TYPE)Enum.Parse(typeof(TOOL_TYPE), words[1].ToString());
			item.toolType = toolType;

			string toolName = words[2].ToString();
			item.name = toolName;
			
			string toolDisc = words[3].ToString().Trim();
			item.disc = toolDisc;

			levelDataList = new List<ToolInGameData>();
			// After id, type, name and description, each level takes three columns (cost type,
			// price, value). Thirteen words give (13 - 4) / 3 = 3 levels, and leftover words are
			// dropped.
			int len = (words.Length - 4 ) / 3;

			for(int j = 0; j < len; j++)
			{
                data = new ToolInGameData();
				int costType =  int.Parse(words[3 + j * 3 + 1].ToString());
				data.costType = costType;
                int price = int.Parse(words[3 + j * 3 + 2].ToString());
				data.price = price;
				float value = float.Parse(words[3 + j * 3 + 3].ToString());
				data.value = value;

                levelDataList.Add(data);
			}

			item.toolData = levelDataList;
			allTools.Add(item);
		}
	}

	// if failed, -1 as the return data
	private int ConvertTypeToId(TOOL_TYPE type)
	{
		for(int i = 0; i < allTools.Count; i++)
		{
			if(type == allTools[i].toolType)
			{
				return allTools[i].id;
			}
		}

		return -1;
	}

	// return all tools data
	public IList<ToolInGame> GetAllToolsData()
	{
		IList<ToolInGame> allToolsData = new List<ToolInGame>();
		// The cached list itself is returned, so callers share the same instance the service uses
		// for lookups.
		allToolsData = allTools;

		return allToolsData;
	}

	// Get target myserious box, if not found, it will return null, or return specified box
	public MyseriousBox GetMyseriousBox(int myseriousBoxId)
	{
		for(int i = 0; i < allMyseriousBoxes.Count; i++)
		{
			if(allMyseriousBoxes[i].id == myseriousBoxId)
			{
				return allMyseriousBoxes[i];
			}
		}

		return null;
	}

	// buy a myserious box, and return it
	public MyseriousBox BuyMyseriousBox()
	{
		System.Random rd = new System.Random();
		// Next(0, 10) yields 0 to 9. If no loaded box has the drawn id, the stored id stays but
		// GetMyseriousBox returns null.
		int myseriousIndex= rd.Next(0, 10); // buy myserious box index, and we have 10 myserious boxes

		PlayerPrefs.SetInt(MYSTERIOUS_BOX_KEY, myseriousIndex,true); // 每次 购买 神秘礼包 覆盖前一次的 道具道具

		// return it
		return GetMyseriousBox(myseriousIndex);
	}

	public void BuyMyseriousBoxIndex(int myseriousIndex)
	{
		PlayerPrefs.SetInt(MYSTERIOUS_BOX_KEY, myseriousIndex,true); // 每次 购买 神秘礼包 覆盖前一次的 道具道具
		
	}

	// return the active myseriousbox
	public MyseriousBox GetActiveMyseriousBox()
	{
		if(!PlayerPrefs.HasKey(MYSTERIOUS_BOX_KEY))
		{
			// -1 is the stored marker for no active box. The first query writes it so later reads
			// find the key.
			PlayerPrefs.SetInt(MYSTERIOUS_BOX_KEY, -1,true);
			return null;
		}

		int id = PlayerPrefs.GetInt(MYSTERIOUS_BOX_KEY);

		if(id == -1)
		{
			return null;
		}

		return GetMyseriousBox(id);
	}

	// use it and clear out the active myserious pack
	public void UseMyseriousBox()
	{
		PlayerPrefs.SetInt(MYSTERIOUS_BOX_KEY, -1,true);
	}

	public string[] GetNowActiveMyseriousBoxSkill()
	{
		MyseriousBox box = GetActiveMyseriousBox();
		
		// box is null, or not active
		if(box == null||box.skill.Count == 0)
		{
			return null;
		}

		// if is active
		string[] ss = new string[box.skill.Count];
		for(int i = 0; i < box.skill.Count; i++)
		{
			ss[i] = box.skill[i].ToString();
		}
		
		return ss;
	}
	
	// get tool level
	public int GetToolLevel(TOOL_TYPE toolType)
	{
		string toolKey = toolType.ToString() + "_LEVEL";
		
		if(!PlayerPrefs.HasKey(toolKey))
		{
            // Levels start at 0 and index straight into a tool's per-level data rows.
            PlayerPrefs.SetInt(toolKey, 0,true); //初始化
		}
		
		return PlayerPrefs.GetInt(toolKey);
	}

	// upgrade level
	public void UpgradeLevel(TOOL_TYPE toolType)
	{
		int currentLevel = GetToolLevel(toolType);

		string toolKey = toolType.ToString() + "_LEVEL";
		PlayerPrefs.SetInt(toolKey, currentLevel+1,true);
		// Reports currentLevel + 2: from level 0 it stores 1 and reports 2.
		ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_PROP_UPGRADE, currentLevel + 2);

	}

	public string GetToolIcon(TOOL_TYPE toolType)
	{
		if(toolType == TOOL_TYPE.DIE_RUSH)
		{
			return "magnetIcon";
		}
		else if(toolType == TOOL_TYPE.ENLARGE)
		{
			return "EnlargeIcon";
		}
		else if(toolType == TOOL_TYPE.MAGNET)
		{
			return "magnetIcon";
		}
		else if(toolType == TOOL_TYPE.DOULE_COIN)
		{
			return "DoubleCoinIcon";
		}
		else if(toolType == TOOL_TYPE.SHIELD)
		{
			return "shieldIcon";
		}
		else
		{
			UnityEngine.Debug.Log("fault 404");
			return null;
        	}
	}

	// get tool time from tool json
	private float GetToolTime(TOOL_TYPE type)
	{
		// get tool id first
		int toolId = ConvertTypeToId(type);
		
		if(toolId == -1)
		{
			// if failed, just return 0
			return 0.0f;
		}
		// then get tool level and traverse 
		int level = GetToolLevel(type);
		// The tool id is used directly as a list index, so ids in the data file must equal their
		// row position from 0. A stored level past the last data row throws.
		ToolInGameData levelData = allTools[toolId].toolData[level];

		// 返回的 是 float 类型的 技能数值
		return levelData.value;
	}

	/// <summary>
	/// For the six listed types, the duration is the current level's value plus the skill service's
	/// permanent bonus. Any other type logs and returns 0.
	/// </summary>
	public float GetToolDuration(TOOL_TYPE toolType)
	{
		if(toolType == TOOL_TYPE.DIE_RUSH)
		{
			return GetToolTime(TOOL_TYPE.DIE_RUSH) + ServiceFactory.SharedFactory.GetSkillService().GetPermanantSkillsUp(toolType);
		}
		else if(toolType == TOOL_TYPE.ENLARGE)
		{
			return GetToolTime(TOOL_TYPE.ENLARGE) + ServiceFactory.SharedFactory.GetSkillService().GetPermanantSkillsUp(toolType);
		}
		else if(toolType == TOOL_TYPE.MAGNET)
		{
			return GetToolTime(TOOL_TYPE.MAGNET) + ServiceFactory.SharedFactory.GetSkillService().GetPermanantSkillsUp(toolType);
		}
		else if(toolType == TOOL_TYPE.DOULE_COIN)
		{
			return GetToolTime(TOOL_TYPE.DOULE_COIN)  + ServiceFactory.SharedFactory.GetSkillService().GetPermanantSkillsUp(toolType);
		}
		else if(toolType == TOOL_TYPE.SHIELD)
		{
			return GetToolTime(TOOL_TYPE.SHIELD) + ServiceFactory.SharedFactory.GetSkillService().GetPermanantSkillsUp(toolType);
		}
		
		else if(toolType == TOOL_TYPE.SCORE_MULTIPLIER_UP)
		{
			return GetToolTime(TOOL_TYPE.SCORE_MULTIPLIER_UP)  + ServiceFactory.SharedFactory.GetSkillService().GetPermanantSkillsUp(toolType);
		}
		
	
		else
		{
			UnityEngine.Debug.Log("fault 404");
			return 0.0f;
		}
	}

	public int GetToolCount(TOOL_TYPE toolType)
	{
		return PlayerPrefs.GetInt(TOTAL_TOOL_KEY + toolType.ToString());
	}

	public void AddToolCount(TOOL_TYPE toolType, int delta)
	{
		int count = PlayerPrefs.GetInt(TOTAL_TOOL_KEY + toolType.ToString());
		// Read-add-write, so a negative delta subtracts and nothing here stops the count going
		// below zero.
		PlayerPrefs.SetInt(TOTAL_TOOL_KEY + toolType.ToString(), count +  delta,true);
		UnityEngine.Debug.Log("totalTool=" + TOTAL_TOOL_KEY);
	}

	
	public void SetToolCount(TOOL_TYPE toolType, int count)
	{
		//这个接口 主要是用来  任务系统中 需要 记录 toolType 的使用次数的情况
		PlayerPrefs.SetInt(TOTAL_TOOL_KEY + toolType.ToString(), count,true);
	}


}
