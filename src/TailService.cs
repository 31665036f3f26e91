/*
 * Holds the fixed catalogue of tails read from the TailData JSON resource and keeps each tail's
 * bought flag, its level and the in-use tail id in PreviewLabs.PlayerPrefs. The Tail objects are
 * created once in the constructor with their saved state. Each purchase, gift or upgrade then
 * updates both the object and its saved key. The used tail is stored only as an id and resolved
 * through GetTail on every call, and the skill arrays returned here feed the skill service.
 */
using System.Collections.Generic; 
using LitJson;
using UnityEngine;
using PreviewLabs;

public class TailService : ITailService
{
    /// <summary>
    /// Key holding the id of the tail in use; when it is absent, no tail is in use.
    /// </summary>
    public static string USED_TAIL_ID_KEY = "USED_TAIL_ID_KEY";
    
    public static string TAILS_KEY = "TAILS_KEY";
    
    /// <summary>
    /// Prefix with the tail id appended, so tail 3 is saved under TAIL_IS_BOUGHT_KEY3; the level
    /// key works the same way.
    /// </summary>
    private static string TAIL_IS_BOUGHT_KEY = "TAIL_IS_BOUGHT_KEY";
	
    private static string TAIL_LEVEL_KEY = "TAIL_LEVEL_KEY";
    
    private IList<Tail> Tails;

    public TailService()
    {
        TextAsset objectData = (TextAsset)Resources.Load("TailData");
        JsonData data = LitJson.JsonMapper.ToObject(objectData.ToString());
        IList<Tail> list = new List<Tail>();
        // Reads exactly the first 16 entries of the JSON array, so the resource must hold at least
        // that many.
        for (int i = 0; i < 16; i++)
        {
            string rawName              = data[i]["name"].ToString();
            int rawId                   = int.Parse(data[i]["id"].ToString());
            int rawTopLevel                = int.Parse(data[i]["topLevel"].ToString());
            string rawDesc              = data[i]["desc"].ToString();
            string rawModel             = data[i]["3dmodel"].ToString();
            string rawImage             = data[i]["image"].ToString();
            JsonData rawSkillsData        = data[i]["skills"];
            Tail tail = new Tail();
            tail.name = rawName;
            tail.id = rawId;
            tail.level = GetTailLevel(tail.id);
            tail.topLevel = rawTopLevel;
            tail.isBought = GetTailIsBouhtStatus(tail.id);
            tail.desc = rawDesc;
            tail.model = rawModel;
            tail.image = rawImage;
            // Skills stay as raw JsonData; the skill getters convert each element with ToString.
            tail.skills = rawSkillsData;

            list.Add(tail);
        }
        Tails = list;        
    }
	
	private void SetTailIsBouhtStatus(int tailId, bool isBought)
	{
        string key = TAIL_IS_BOUGHT_KEY + tailId.ToString();
        PreviewLabs.PlayerPrefs.SetBool(key, isBought, true);      
	}
	
	/// <summary>
	/// A missing key is first written as false, so the default is saved after the first read.
	/// </summary>
	private bool GetTailIsBouhtStatus(int tailId)
	{
        string key = TAIL_IS_BOUGHT_KEY + tailId.ToString();
        if (!PreviewLabs.PlayerPrefs.HasKey(key))
        {
            PreviewLabs.PlayerPrefs.SetBool(key, false, true);
        }
        return PreviewLabs.PlayerPrefs.GetBool(key);
	}
	
	private void SetTailLevel(int tailId, int level)
	{
        string key = TAIL_LEVEL_KEY + tailId.ToString();
        PreviewLabs.PlayerPrefs.SetInt(key, level, true);
	}
	
	/// <summary>
	/// Unsaved tails start at level 1, written back on the first read.
	/// </summary>
	private int GetTailLevel(int tailId)
	{
        string key = TAIL_LEVEL_KEY + tailId.ToString();
        if (!PreviewLabs.PlayerPrefs.HasKey(key))
        {
            PreviewLabs.PlayerPrefs.SetInt(key, 1, true);
        }
        return PreviewLabs.PlayerPrefs.GetInt(key);
	}

    public void BuyTail(int tailId)
    {
   		Tail tail = GetTail(tailId);
		tail.isBought = true;
		SetTailIsBouhtStatus(tail.id, tail.isBought);

		ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_TAIL_BUY, 1);
    }

    /// <summary>
    /// A gift unlocks an unowned tail, otherwise raises its level by one up to topLevel; at
    /// topLevel it only logs. No task event is reported.
    /// </summary>
    public void GiveTail(int tailId)
    {
   		Tail tail = GetTail(tailId);
        if (!tail.isBought)
        {
            tail.isBought = true;
			SetTailIsBouhtStatus(tail.id, tail.isBought);
        }
        else if (tail.level < tail.topLevel)
        {
            tail.level += 1;

			SetTailLevel(tail.id, tail.level);
        }
        else
        {
            Debug.Log("currentTailLevel Max");
        }
    }

    public void UpgradeTail(int tailId)
    {
   		Tail tail = GetTail(tailId);
		tail.level += 1;

		SetTailLevel(tail.id, tail.level);

		// Reports the new level, not 1, to the task service.
		ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_TAIL_UPGRADE, tail.level);
    }
	
    /// <summary>
    /// Linear search by id; returns null when no tail matches.
    /// </summary>
    public Tail GetTail(int tailId)
    {		
        for (int i = 0; i < Tails.Count; i++)
        {
            if (Tails[i].id == tailId)
            {
                return Tails[i];
            }
        }
        return null;
    }

   public string[] GetNowUsedTailSkills()
    {
        Tail tail = GetUsedTail();
        if (tail != null)
        {
            if (tail.skills.Count != 0)
            {
                string[] allskills = new string[tail.skills.Count];
                for (int i = 0; i < tail.skills.Count; i++)
                {
                    allskills[i] = tail.skills[i].ToString();
                }
                return allskills;
            }
        }
        return null;
    }
    public string[] GetNowClicleTailSkillsWithID(int id)
    {
        Tail tail = this.GetTail(id);
        if (tail != null)
        {
            if (tail.skills.Count != 0)
            {
                string[] allskills = new string[tail.skills.Count];
                for (int i = 0; i < tail.skills.Count; i++)
                {
                    allskills[i] = tail.skills[i].ToString();
                }
                return allskills;
            }
        }
        return null;
    }


    /// <summary>
    /// Returns the service's own list, so changes to its Tail objects change service state.
    /// </summary>
    public IList<Tail> GetAllTails()
    {
        return Tails;
    }

    public Tail GetUsedTail()
    {
        if (!PreviewLabs.PlayerPrefs.HasKey(USED_TAIL_ID_KEY))
        {
            return null;
        }
        return this.GetTail(PreviewLabs.PlayerPrefs.GetInt(USED_TAIL_ID_KEY));
    }

    public void UseTail(int tailId)
    {
        PreviewLabs.PlayerPrefs.SetInt(USED_TAIL_ID_KEY, tailId, true);

		ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_TAIL_EQUIPMENT, 1);
    }

    /// <summary>
    /// Matches by parity only: tail 3 with skill 5 gives true, tail 3 with skill 4 gives false.
    /// </summary>
    public bool HasSkill(int tailId, int skillId)
    {
        if (tailId % 2 == skillId % 2)
        {
            return true;
        }
        return false;
    }
}
