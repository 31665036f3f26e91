/*
 * Starts a die-rush at the beginning of a run, either by spending a DIE_RUSH tool or for free when
 * the skill service allows it. Start reads the tool counts and arms one of two flags, and Update
 * fires the rush on the first frame the player has control. Both flags are then cleared, so at
 * most one rush fires per component.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class StartRushController : MonoBehaviour {
    /// <summary>
    /// 是否点击冲刺按钮
    /// </summary>
    bool isStartRushClicked;
    UISprite timeSlier;
    private float time = 10f;
    private Tweener sliderTweenr;
    bool isCanRushWithoutIcon;
    private Vector3 startPostion = new Vector3(0, -420f, 0);
    void Start() {
        timeSlier = transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>();
        int rushCount = CheckStartRushCount();
        int gradeUpCount = CheckGradeUpCount();
        if (gradeUpCount == 0) {
            // With no score-multiplier tools, the parent is moved to startPostion.
            transform.parent.localPosition = startPostion;
        }
        transform.GetChild(0).gameObject.SetActive(false);
        if (rushCount > 0) {
            StartRushToGo();
        }

        isCanRushWithoutIcon = ServiceFactory.SharedFactory.GetSkillService().GetIfcanDierushFromMyserious();
    }

    // Update is called once per frame  按下冲刺工具后做的事
    void Update() {
        // A tool rush waits until the player has control, hides a PlayingUIPanel child, and
        // rushes.
        if (isStartRushClicked && Player.sharedPlayer().isControl) {
            GameObject playingUIPanel = GameObject.Find("PlayingUIPanel");
            playingUIPanel.transform.GetChild(11).GetChild(0).gameObject.SetActive(false);
            Player.sharedPlayer().DeathRush();
            isStartRushClicked = false;
            // The tool and KPI are charged only when the rush is not free; clearing the free flag
            // after it stops the else branch from firing a second rush.
            if (!isCanRushWithoutIcon) {
                ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.DIE_RUSH, -1);
                ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_START_SPRINT_USE, 1);
            }
            isCanRushWithoutIcon = false;
        } else if (isCanRushWithoutIcon && Player.sharedPlayer() != null && Player.sharedPlayer().isControl) {


            Player.sharedPlayer().DeathRush();

            isCanRushWithoutIcon = false;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 开始工具飞刺
    /// </summary>
    public void StartRushToGo() {
        isStartRushClicked = true;
    }

    public int CheckStartRushCount() {
        return ServiceFactory.SharedFactory.GetToolService().GetToolCount(TOOL_TYPE.DIE_RUSH);

    }

    public int CheckGradeUpCount() {
        return ServiceFactory.SharedFactory.GetToolService().GetToolCount(TOOL_TYPE.SCORE_MULTIPLIER_UP);
    }



    public void StartRushButtonShow() {
        // Shrinks the slider to 18 over 10 seconds, then hides the button.
        sliderTweenr  = HOTween.To(timeSlier, time, new TweenParms().Prop("width", 18).Ease(EaseType.Linear).OnComplete(StartRushButtonHide));
    }

    public void StartRushButtonHide() {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    private IEnumerator WaitPlayFX(GameObject fx) {
        yield return new WaitForSeconds(0.1f);

        transform.GetChild(0).gameObject.SetActive(false);

        yield return new  WaitForSeconds(2f);

        Destroy(fx);
    }

}
