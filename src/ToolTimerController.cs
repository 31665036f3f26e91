/*
 * Shows countdown icons for four timed tools: double coin, magnet, enlarge and shield. They are
 * stacked vertically under child 0. A create notification activates and places the icon, or
 * refreshes it if it is already shown, then starts its ToolTimerSelfControl countdown.
 * KillAllTools ends all four player effects and posts a timer-kill notification.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 道具计时器显示数
/// </summary>
public class ToolTimerController : MonoBehaviour {
    private const float initalPositionX = -260f;
    private const float initalPositionY = 393f;
    /// <summary>
    /// Vertical gap between stacked icons; the first icon sits at initalPositionY.
    /// </summary>
    private const float spaceY = 116f;
    //总共计时器数量
    private int index = 0;

    IToolService myToolService;
    GameObject magnetObj;
    GameObject doublieCoinObj;
    GameObject enlargeObj;
    GameObject shiledObj;

    void Start() {
        myToolService = ServiceFactory.SharedFactory.GetToolService();
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_CREAT_NEW_TOOL_COUNTDOWN);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_KILL_ALL_TOOLS);
        magnetObj = transform.GetChild(0).GetChild(2).gameObject;
        doublieCoinObj = transform.GetChild(0).GetChild(0).gameObject;
        enlargeObj = transform.GetChild(0).GetChild(1).gameObject;
        shiledObj = transform.GetChild(0).GetChild(3).gameObject;
    }
    void Update() {

    }



    void CountDown() {

    }

    void HideIcon() {

    }

    void KillAllTools() {
        Player.sharedPlayer().GetComponent<Shield>().KillShield();
        Player.sharedPlayer().GetComponent<DoubleCoinManager>().KillDoubleCoin();
        Player.sharedPlayer().GetComponent<Enlarge>().KillEnlarge();
        Player.sharedPlayer().GetComponent<MagnetManager>().KillMagnet();
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_TOOL_TIMER_KILL);
    }

    /// <summary>
    /// iPhone  512X320
    /// 生成新的计时器
    /// </summary>
    /// <param name="notif">Notif.</param>
    public void CreatNewToolCountDown(Notification notif) {
        // Only the four tool types below post this notification; any other type leaves tool null.
        GameObject tool = null;
        // Enum.Parse throws if the payload's ToolType string is not a TOOL_TYPE member.
        TOOL_TYPE toolType = (TOOL_TYPE)System.Enum.Parse(typeof(TOOL_TYPE), notif.data["ToolType"].ToString());

        if (toolType == TOOL_TYPE.DOULE_COIN) {
            tool = doublieCoinObj;
        } else if (toolType == TOOL_TYPE.MAGNET) {
            tool = magnetObj;
        } else if (toolType == TOOL_TYPE.ENLARGE) {
            tool = enlargeObj;
        } else if (toolType == TOOL_TYPE.SHIELD) {
            tool = shiledObj;
        }

        //如果工具没有被激活则将工具设置在现在现有工具下
        if (!tool.activeSelf) {
            tool.SetActive(true);
            int count = calculateCount();
            // The count already includes this icon, so the slot is 393 - 116 * (count - 1): 393
            // for the first, 277 for the second, 161 for the third.
            tool.transform.localPosition = new Vector3(initalPositionX, initalPositionY - spaceY * (count - 1), 0);
            tool.name = index + "";
        } else//如果是重复的工具  那么更新时间即可
          {
            // A repeated tool keeps its slot; only its fourth child is hidden before the countdown
            // restarts.
            tool.transform.GetChild(3).gameObject.SetActive(false);
        }
        //设置新的倒数
        float duration = myToolService.GetToolDuration(toolType);
        Debug.Log("<color=red>ToolDuration</color> " + duration);

        tool.GetComponent<ToolTimerSelfControl>().StartCountDown(duration);
        // index grows on every call, refreshes included, so icon names are not slot numbers.
        index++;
    }

    /// <summary>
    /// Counts the active icons under child 0, which sets the stacking slot.
    /// </summary>
    int calculateCount() {
        int count = 0;
        for (int i = 0; i < transform.GetChild(0).childCount; i++) {
            if (transform.GetChild(0).GetChild(i).gameObject.activeSelf) {
                count++;
            }
        }
        return count;
    }




}
