/*
 * Keeps the game's tutorial state in PreviewLabs PlayerPrefs and holds the table of guided steps
 * that drive an on-screen finger. InitializeFreshmenGuide must run first. It seeds the stored
 * guide index and step, builds guideDatas (a list of guides, each an ordered list of steps) and
 * builds guideCompleteConvertor, which names the guide that follows each finished one. Callers
 * read the current step through GetGuideStepFingerMoveData and advance with SetGuideStepToNext,
 * which moves within a guide or hops to the next one; an index of -1 means no guide is running. A
 * separate persisted recycle list of guide indices lets ActiveRecycle restart some guides later,
 * and many first-time flags read true until a setter clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GuideService: MonoBehaviour,IGuideService
{
	/// <summary>
	/// Each string below is a PlayerPrefs key. The FIRST_* flags read as true until their setter
	/// stores false, because their getters create a missing entry as true.
	/// </summary>
	private static string FIRST_FLY="FIRST_FLY";
	private static string FIRST_AELLY="FIRST_AELLY";
	private static string FIRST_EVENT="FIRST_EVENT";
	private static string FIRST_EVENT_MARKET="FIRST_EVENT_MARKET";
	private static string FIRST_PET="FIRST_PET";
	private static string FIRST_TAIL="FIRST_TAIL";
	private static string FIRST_TOOL="FIRST_TOOL";
	/// <summary>
	/// GUIDE_INDEX holds the current guide (a row of guideDatas) or -1 when none runs. GUIDE_STEP
	/// holds the step within it, and LAST_GUIDE_INDEX is read only when a finished guide maps to
	/// -2.
	/// </summary>
	private static string GUIDE_INDEX="GUIDE_INDEX";
	private static string GUIDE_STEP="GUIDE_STEP";
	private static string LAST_GUIDE_INDEX="LAST_GUIDE_INDEX";
	/// <summary>
	/// Used as a prefix with the guide number appended, so index 3 uses the key "LIGHT_GUIDE3".
	/// </summary>
	private static string LIGHT_GUIDE="LIGHT_GUIDE";
	/// <summary>
	/// The recycle list is stored as one comma-separated string of guide indices, e.g. "2,4".
	/// </summary>
	private static string RECYCLE_LIST="RECYCLE_LIST";
	
	private static string PLAY_GAME_TIMES="PLAY_GAME_TIMES";
	
    /// <summary>
    /// Public, so code outside this class can address the same entry.
    /// </summary>
    public static string FIRST_IN_GAME = "First_in_Game";
    
	/// <summary>
	/// Positions the finger points at. Steps copy these Vector3 values into stepPosition when the
	/// table is built, so changing a field afterwards does not move steps already built.
	/// </summary>
	private  Vector3 PET_BUTTON_POSITION=new Vector3(-250, 365, 0);
	private  Vector3 ACTIVE_ENLARGE_BUTTON_POSITION=new Vector3(-249.9f, -471.4f, 0);
	private  Vector3 ACTIVE_MAGNET_BUTTON_POSITION=new Vector3(250, -471.4f, 0);
	private  Vector3 ACHIEVEMENT_TASK_BUTTON_POSITION=new Vector3(233, 397, 0);
	private  Vector3 TASK_BUTTON_POSITION=new Vector3(236, 413, 0);
	private  Vector3 TASK_GOTO_BUTTON_POSITION=new Vector3(23.5f, -88, 0);
    private Vector3 START_BUTTON_POSITION = new Vector3(0, -350, 0);
	private  Vector3 PLAYER_BUTTON_POSITION=new Vector3(143, -233, 0);
	private  Vector3 BOBBLE_BUTTON_POSITION=new Vector3(-46, -233, 0);
	private  Vector3 BUY_PLAYER_BUTTON_POSITION=new Vector3(220f, -385, 0);
	private  Vector3 RETURN_BUTTON_POSITION=new Vector3(-251.5f, 399, 0);
	
	/// <summary>
	/// Used as a step's position when the step should point at nothing visible; it lies far outside
	/// the range of the other positions.
	/// </summary>
	private Vector3 FAR_AWAY_POSITION=new Vector3(9999,9999,9999);

    /// <summary>
    /// Row i is guide i, holding its steps in order; null until InitializeFreshmenGuide runs, and
    /// every method indexing it depends on that call.
    /// </summary>
    private IList<IList<GuideStepData>> guideDatas;
    /// <summary>
    /// Entry i is the guide to start once guide i's last step is passed: -1 ends guided play, and
    /// -2 defers to the entry of the guide stored as LAST_GUIDE_INDEX.
    /// </summary>
    private int[] guideCompleteConvertor;

    /// <summary>
    /// Guides listed here may be added to the persisted recycle list; CheckIsRecycleGuide tests
    /// membership by exact string match.
    /// </summary>
    private string canRecycleGuideList= "2,4,24,27,28,29,30,31,32,33,34,35";

	/// <summary>
	/// Rescales the two active-button x coordinates by how much wider the screen's aspect is than
	/// 640x1136, overriding the field initializers, which run first. Example: a 768x1024 screen has
	/// ratio 0.75, and 0.75 / 0.5634 ≈ 1.331, so the enlarge button's x becomes -249.9 × 1.331 ≈
	/// -332.7 while y stays -471.4.
	/// </summary>
	public GuideService ()
	{
		 float device = ((float) Screen.width)/ ((float)Screen.height);
		 float normal = 640/1136f;
		 float magnif = device/normal;
		 ACTIVE_ENLARGE_BUTTON_POSITION=new Vector3(-249.9f*magnif, -471.4f, 0);
		 ACTIVE_MAGNET_BUTTON_POSITION=new Vector3(249.9f*magnif, -471.4f, 0); 
	}
	
	/// <summary>
	/// Returns true until SetIsFirstLigtGuide runs for the same index; a missing key is first
	/// stored as true so the answer persists.
	/// </summary>
	public bool GetIsFirstLigtGuide(int index)
	{
		if(!PlayerPrefs.HasKey(LIGHT_GUIDE+index))
		{
			PlayerPrefs.SetBool(LIGHT_GUIDE+index,true,true);
		}
		return PlayerPrefs.GetBool(LIGHT_GUIDE+index);
	}
	
	public void SetIsFirstLigtGuide(int index)
	{
		
        PlayerPrefs.SetBool(LIGHT_GUIDE + index, false, true);
		
	}
	
	/// <summary>
	/// Returns the stored indices as strings in stored order, or an empty list when no key exists.
	/// A stored empty string yields a one-element list holding "", which AddRecycleList and
	/// ActiveRecycle both guard against.
	/// </summary>
	public List<string> GetRecycleList()
	{
		if(PlayerPrefs.HasKey(RECYCLE_LIST))
		{
			string strs = PlayerPrefs.GetString(RECYCLE_LIST);
			return new List<string>(strs.Split(','));	
		}
		else
		{
			return new List<string>();		
		}
	}
	
	/// <summary>
	/// Appends the index at most once. Example: with "2" stored, adding 4 writes "2,4". With ""
	/// stored (left when RemoveRecycleList deleted the last entry), the empty element is dropped
	/// first, so adding 4 writes "4" rather than ",4".
	/// </summary>
	public void AddRecycleList(int index)
	{
		
		if (!PlayerPrefs.HasKey(RECYCLE_LIST)) 
		{
			PlayerPrefs.SetString(RECYCLE_LIST,index.ToString(),true);
		}
		else 
		{
			List<string> list = GetRecycleList();
			if (!list.Contains(index.ToString())) 
			{
				if (list.Contains(string.Empty)) {
					list.Remove(string.Empty);
				}
				list.Add(index.ToString());
				string strs = string.Join(",", list.ToArray());
				Debug.Log("zzzz="+strs);
				PlayerPrefs.SetString(RECYCLE_LIST,strs,true);
			}
		}
	}
	
	/// <summary>
	/// Deletes the index if present. Removing the only entry stores "", which reads back as [""]
	/// rather than an empty list.
	/// </summary>
	public void RemoveRecycleList(int index)
	{
		if(PlayerPrefs.HasKey(RECYCLE_LIST))
		{
			string strs = PlayerPrefs.GetString(RECYCLE_LIST);
			List<string> list = new List<string>(strs.Split(','));
			if(list.Contains(index.ToString()))
			{
				list.Remove(index.ToString());
				string str = string.Join(",",list.ToArray());
				Debug.Log("zz="+str);
				PlayerPrefs.SetString(RECYCLE_LIST,str,true);	
			}
		}
	}
	
	/// <summary>
	/// At index -1 or 1, scans idx from its last element to its first and starts, at step 0, the
	/// first entry also found in the recycle list, then posts UI_START_MOVE_FINGER with CAN_TALK
	/// false. Example: with list "2,4" and idx {"2","4","24"}, "24" is skipped, "4" matches and
	/// guide 4 starts. At any other index it records the current guide in the recycle list when
	/// CheckIsRecycleGuide allows it.
	/// </summary>
	public void ActiveRecycle(string[] idx)
	{
		List<string> list = GetRecycleList();
		int index = GetGuideIndex();
		// Index 1 is accepted as well as -1, so the scan can also replace guide 1 while it is
		// current.
		if(index==-1||index==1)
		{
			Debug.Log("<color=teal>触发</color> list.Count="+list.Count);
			// Skips the scan when the list is empty or its first element is the "" left by
			// removals.
			if(list.Count>0&&list[0]!=string.Empty)
			{
				Debug.Log("value="+list[0]);
				for(int i=idx.Length-1;i>=0;i--)
				{
					Debug.Log("----"+idx[i]);
					if(list.Contains(idx[i]))
					{
						// idx[i] matched an entry AddRecycleList wrote from an int, so it parses
						// back to that guide number.
						SetGuideIndex(int.Parse(idx[i]));
						
				        Hashtable hash=new Hashtable();
						hash.Add(GuideFingerController.CAN_TALK,false);
						NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_START_MOVE_FINGER,hash);
						
						// Only the first match counts; entries earlier in idx are not examined.
						break;
					}
				}
			}
		
		}
		else
		{
			if(CheckIsRecycleGuide(index))
			{
				if(!list.Contains(index.ToString()))
				{
					AddRecycleList(index);
				}
			}
		}
	}

	/// <summary>
	/// Splits the fixed list on every call; e.g. 24 returns true, 3 returns false.
	/// </summary>
	public bool CheckIsRecycleGuide(int index)
	{
			List<string> list = new List<string>(canRecycleGuideList.Split(','));
			if(list.Contains(index.ToString()))
			{
				return true;
			}
			else
			{
				return false;
			}
		
	}
	
	/// <summary>
	/// Returns the step count of a guide, or -1 for the no-guide index -1; any other index must lie
	/// within guideDatas.
	/// </summary>
	public int GetGuideIndexLength(int index)
	{
		if(index==-1)
		{
			return -1;
		}
		else{
			return guideDatas[index].Count;
		}
	}
	
	/// <summary>
	/// Stores true when the key is missing, so a fresh install reports true until
	/// SetIsFirstTool(false). Each GetIsFirst* method below repeats this pattern with its own key.
	/// </summary>
	public bool GetIsFirstTool()
	{
		if(!PlayerPrefs.HasKey(FIRST_TOOL))
		{
			SetIsFirstTool(true);
		}
		return PlayerPrefs.GetBool(FIRST_TOOL);
	}
	
	public void SetIsFirstTool(bool isFirst)
	{
		PlayerPrefs.SetBool(FIRST_TOOL,isFirst,true);
	}
	
	public bool GetIsFirstTail()
	{
		if(!PlayerPrefs.HasKey(FIRST_TAIL))
		{
			SetIsFirstTail(true);
		}
		return PlayerPrefs.GetBool(FIRST_TAIL);
	}
	
	public void SetIsFirstTail(bool isFirst)
	{
		PlayerPrefs.SetBool(FIRST_TAIL,isFirst,true);
	}
	
	public bool GetIsFirstPet()
	{
		if(!PlayerPrefs.HasKey(FIRST_PET))
		{
			SetIsFirstPet(true);
		}
		return PlayerPrefs.GetBool(FIRST_PET);
	}
	
	public void SetIsFirstPet(bool isFirst)
	{
		PlayerPrefs.SetBool(FIRST_PET,isFirst,true);
	}
	
	public bool GetIsFirstEvent()
	{
		if(!PlayerPrefs.HasKey(FIRST_EVENT))
		{
			SetIsFirstEvent(true);
		}
		return PlayerPrefs.GetBool(FIRST_EVENT);
	}
	
	public void SetIsFirstEvent(bool isFirst)
	{
		PlayerPrefs.SetBool(FIRST_EVENT,isFirst,true);
	}
	
	public bool GetIsFirstEventMarket()
	{
		if(!PlayerPrefs.HasKey(FIRST_EVENT_MARKET))
		{
			SetIsFirstEventMarket(true);
		}
		return PlayerPrefs.GetBool(FIRST_EVENT_MARKET);
	}
	
	public void SetIsFirstEventMarket(bool isFirst)
	{
		PlayerPrefs.SetBool(FIRST_EVENT_MARKET,isFirst,true);
	}
	
	public bool GetIsFirstFly()
	{
		if(!PlayerPrefs.HasKey(FIRST_FLY))
		{
			SetIsFirstFly(true);
		}
			return PlayerPrefs.GetBool(FIRST_FLY);
		}
	
	public void SetIsFirstFly(bool isfly)
	{
		PlayerPrefs.SetBool(FIRST_FLY,isfly,true);
	}
	
	public bool GetIsFirstAelly()
	{
		Debug.Log("abccc"+PlayerPrefs.HasKey(FIRST_AELLY));
		if(!PlayerPrefs.HasKey(FIRST_AELLY))
		{
          SetIsFirstAelly(true);
		  Debug.Log("abc");
		}
		return PlayerPrefs.GetBool(FIRST_AELLY);
	}
	
	public void SetIsFirstAelly(bool isfirst)
	{
		PlayerPrefs.SetBool(FIRST_AELLY,isfirst,true);
		Debug.Log("aaaaaa");
	}
	
	/// <summary>
	/// Starts at 0 on a new install. SetPlayGameTimes reads through this getter and stores the
	/// value plus one, e.g. 0 becomes 1.
	/// </summary>
	public int GetPlayGameTimes()
	{
		if(!PlayerPrefs.HasKey(PLAY_GAME_TIMES))
		{
			PlayerPrefs.SetInt(PLAY_GAME_TIMES,0,true);
		}
		
		return PlayerPrefs.GetInt(PLAY_GAME_TIMES);
	}
	
	public void SetPlayGameTimes()
	{
		int result = GetPlayGameTimes();
		result++;
		PlayerPrefs.SetInt(PLAY_GAME_TIMES,result,true);
	}
	
	public int GetGuideLength()
	{
		return guideDatas.Count;
	}
	
	public int GetLastGuideIndex()
	{
		return PlayerPrefs.GetInt (LAST_GUIDE_INDEX);
	}
	
	public void SetLastGuideIndex(int index)
	{
		Debug.Log("hahahaha");
		PlayerPrefs.SetInt (LAST_GUIDE_INDEX,index,true);
	}
	
	/// <summary>
	/// Switching guide always restarts it at step 0, so a caller needing another step must call
	/// SetGuideStep afterwards.
	/// </summary>
	public void SetGuideIndex(int index)
	{
		PlayerPrefs.SetInt (GUIDE_INDEX,index,true);
		Debug.Log("SetGuideIndex ="+index);
		SetGuideStep (0);
	}
	
	public int GetGuideIndex()
	{
		return PlayerPrefs.GetInt (GUIDE_INDEX);
	}
	
	public int GetGuideStep()
	{
		return PlayerPrefs.GetInt(GUIDE_STEP);
	}
	
	public void SetGuideStep(int step)
	{
			PlayerPrefs.SetInt (GUIDE_STEP, step, true);
	}
	
	/// <summary>
	/// Inside a guide it moves to the next step; past the last step it switches guide through
	/// guideCompleteConvertor. Example: guide 0 has 4 steps, so from step 3 the test 4 &lt;= 3
	/// fails and guide 1 starts at step 0. Guide 2 has one step, so from step 0 it maps to -1 and
	/// guided play ends. Both branches lift MyButton.isFreeze.
	/// </summary>
	public void SetGuideStepToNext ()
	{
		Debug.LogWarning("SetGuideStepToNext~  GuideIndex="+GetGuideIndex()+"  Step="+GetGuideStep());
		int step=GetGuideStep ();
		int index=GetGuideIndex();
		// -1 is the no-guide state: nothing advances, and only the button freeze is lifted.
		if(index == -1)//触发节点
		{
			MyButton.isFreeze=false;
		}
		else
		{
			// Count-1 is the last step's index, so this holds while another step remains.
			if(step+1<=guideDatas[index].Count-1)
			{
				
				step++;
				SetGuideStep(step);
				
			}
			else
			{
				SetGuideStep(0);
				int nextIndex=guideCompleteConvertor[index];
				if(nextIndex==-2)
				{
					// -2 starts the successor of the guide saved by SetLastGuideIndex, not that
					// guide itself.
					SetGuideIndex(guideCompleteConvertor[GetLastGuideIndex()]);
	
				}
				else
				{
					SetGuideIndex(nextIndex);
       
					
				}
			}
				
			MyButton.isFreeze=false;
		}
	}
	
	public IList<IList<GuideStepData>> GetGuideStepMoveData ()
	{
		return guideDatas;
	}
	
	/// <summary>
	/// Returns the step the finger should show now, or null when no guide runs. It needs guideDatas
	/// built and the stored step within the current guide, which SetGuideIndex and
	/// SetGuideStepToNext maintain.
	/// </summary>
	public GuideStepData GetGuideStepFingerMoveData ()
	{
		if(GetGuideIndex()==-1)
		{
			return null;
		}
		return guideDatas[GetGuideIndex ()][GetGuideStep ()];
	}
	
	public bool GetIsFirstInGame()
	{
		
        if (!PlayerPrefs.HasKey(FIRST_IN_GAME))
        {
            SetIsFirstInGame(true);
        }
        return PlayerPrefs.GetBool(FIRST_IN_GAME);
		
	}
	
	public void SetIsFirstInGame(bool isFirst)
	{
		
        PlayerPrefs.SetBool(FIRST_IN_GAME, isFirst, true);
		
	}
	
	// 初始化新手引导数据
	public void InitializeFreshmenGuide ()
	{
		
        // Seeds index and step only when absent, so a player who quits mid-guide resumes at the
        // stored guide and step; the step table itself is rebuilt on every call.
        if (!PlayerPrefs.HasKey(GUIDE_INDEX))
            SetGuideIndex (0);
        if (!PlayerPrefs.HasKey(GUIDE_STEP))
            SetGuideStep (0);
		 
		guideDatas = new List<IList<GuideStepData>>();
		
        // 第一步
        IList<GuideStepData> guideSteps1 = new List<GuideStepData>();
        // Guide 0 has four steps. Only the third has coach dialogue and points at the enlarge
        // button; the others point at FAR_AWAY_POSITION.
        GuideStepData guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc="*游戏开始用*";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps1.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc="*游戏开始用*";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps1.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		// Each step here gives IsCoachTalking one entry per Conversation line.
		guideStepData.Conversation=new string[]{"当面临无法破解的攻势时,无敌胶囊可以帮你脱离困境"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=ACTIVE_ENLARGE_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps1.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc="*游戏开始用*";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps1.Add (guideStepData);
		
		guideDatas.Add (guideSteps1);
		
		// 第二步
        IList<GuideStepData> guideSteps2 = new List<GuideStepData>();
		// Guide 1 has the same shape with the coach step first, pointing at the magnet button.
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		guideStepData.Conversation=new string[]{"当金币太多拾取不来，磁铁胶囊可以帮忙"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=ACTIVE_MAGNET_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps2.Add(guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc="*游戏开始用*";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps2.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc="*游戏开始用*";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps2.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc="*游戏开始用*";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps2.Add (guideStepData);
		
		
		
		guideDatas.Add (guideSteps2);
		
		//第三步
	    IList<GuideStepData> guideSteps3 = new List<GuideStepData>();
		
		// Guides 2 to 7 have one step each. Guides 3, 5, 6 and 7 point off-screen and rely on
		// dialogue alone; guide 4 points at the achievement button with no coach mode and no
		// conversation.
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		guideStepData.Conversation=new string[]{"升级你的角色，可以获得更高的得分；在角色满级时还会解锁强力的满级技能哦~ "};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=PET_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps3.Add (guideStepData);
		
		guideDatas.Add (guideSteps3);
		
		// 第四步
        IList<GuideStepData> guideSteps4 = new List<GuideStepData>();

		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		guideStepData.Conversation=new string[]{"这里有来自宇宙各处的可爱精灵，他们可以永久的陪伴你游戏，挑一只吧~"};
		guideStepData.IsCoachTalking=new bool[]{false};
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps4.Add (guideStepData);

		
		guideDatas.Add(guideSteps4);
		
		// 第五步
        IList<GuideStepData> guideSteps5 = new List<GuideStepData>();
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
        guideStepData.stepPosition=ACHIEVEMENT_TASK_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps5.Add (guideStepData);
		
		guideDatas.Add(guideSteps5);
		
		// 第六步
        IList<GuideStepData> guideSteps6 = new List<GuideStepData>();
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		guideStepData.Conversation=new string[]{"这里有你在赛尔星际世界完成的成就哦，快看看把~"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps6.Add (guideStepData);
		
		guideDatas.Add(guideSteps6);
		
		// 第七步
        IList<GuideStepData> guideSteps7 = new List<GuideStepData>();
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		guideStepData.Conversation=new string[]{"多重召唤会使你获得的赛尔豆也会成倍增长，同时随机召唤一只临时宠物，送给你两个，快试试吧！"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps7.Add (guideStepData);
		
		guideDatas.Add(guideSteps7);
		
		
		// 第八步
        IList<GuideStepData> guideSteps8 = new List<GuideStepData>();
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=true;
		guideStepData.Conversation=new string[]{"炫酷光芒会大量增加你的得分奖励，同时给你加特技！特技！这里有两个，快拿去看看吧~！"};
		guideStepData.IsCoachTalking=new bool[]{false};
        guideStepData.stepPosition=FAR_AWAY_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps8.Add (guideStepData);
		
		guideDatas.Add(guideSteps8);
		
		
		// 第九步
        IList<GuideStepData> guideSteps9 = new List<GuideStepData>();
		
		// Guide 8 has six steps, pointing in turn at the task button, the go-to button, an inline
		// equipment position, the return button, the task button again and the go-to button.
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击任务书"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps9.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"点前往"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_GOTO_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps9.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击装备"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=new Vector3(-190f, -245f, 0);
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps9.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击返回"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=RETURN_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps9.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击任务书"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps9.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"领奖"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_GOTO_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps9.Add (guideStepData);
		
		guideDatas.Add(guideSteps9);
		//第十步
	    IList<GuideStepData> guideSteps10 = new List<GuideStepData>();
		// Guides 9 and 10 are shorter task-book sequences of one and two steps.
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击任务书"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps10.Add (guideStepData);
		
		guideDatas.Add(guideSteps10);
		
		
		
		
		//第十一步
	    IList<GuideStepData> guideSteps11 = new List<GuideStepData>();
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击任务书"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps11.Add (guideStepData);
		
		guideStepData = new GuideStepData();
		guideStepData.IsCoachMod=false;
		guideStepData.Conversation=new string[]{"请点击领奖"};
		guideStepData.IsCoachTalking=new bool[]{true};
        guideStepData.stepPosition=TASK_GOTO_BUTTON_POSITION;
		guideStepData.stepDelay=(0);
		guideStepData.stepDisc=" ";
		guideStepData.stepDiscPositon=Vector3.zero;
		guideSteps11.Add (guideStepData);
		
		guideDatas.Add(guideSteps11);
		
		// 完成新手引导指向
		if (guideCompleteConvertor == null) {
			// Built only once per instance, even if InitializeFreshmenGuide runs again.
			// guideDatas.Count is 11 here, so indices 0–7 plus Count-3, Count-2 and Count-1 (8, 9,
			// 10) assign every slot. Only guides 0 and 1 chain onward (0 → 1 → 2), and every other
			// guide ends with -1.
			guideCompleteConvertor = new int[guideDatas.Count];
		
			guideCompleteConvertor[0]=1;
		
			guideCompleteConvertor[1]=2;
		
			guideCompleteConvertor[2]=-1;
		
			guideCompleteConvertor[3]=-1;
		
			guideCompleteConvertor[4]=-1;
		
			guideCompleteConvertor[5]=-1;
		
			guideCompleteConvertor[6]=-1;
		
			guideCompleteConvertor[7]=-1;
		
		
			// These three are set relative to the end, so with 12 guides index 8 would keep the
			// int default 0, which SetGuideStepToNext treats as starting guide 0.
			guideCompleteConvertor[guideDatas.Count - 1]=-1;
		
			guideCompleteConvertor[guideDatas.Count - 2]=-1;
		
			guideCompleteConvertor[guideDatas.Count - 3]=-1;
		}
		
	}
	
	
}
