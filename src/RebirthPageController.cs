/*
 * Runs the revive prompt shown when the player dies. It offers a revive that costs one life-relay
 * tool behind a three-second countdown, then the payment revive panel, and otherwise ends the run
 * through Player.ActualDie. StartRebirth is the entry point. It runs again when the countdown ends
 * or the payment offer is closed, and each time it moves on to the next offer whose chance flag is
 * still set. A revive goes through Reberth, and Recoverchance then re-arms the offers that were
 * not used, for the next death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
public class RebirthPageController : MonoBehaviour {
    /// <summary>
    /// Duration in seconds of both tweens that StartRebirth starts: the shrinking bar and the page
    /// timer.
    /// </summary>
    private const float COUNT_DOWN_TIME = 3f;

    /// <summary>
    /// Chance flags, true while the matching offer may still be shown. StartRebirth reads them to
    /// choose a branch, the countdown callbacks and button handlers clear them, and Recoverchance
    /// sets them again after a revive.
    /// </summary>
    private bool toolRebirthChance;
    private bool toolDieRushChance;
    private bool diamondRebirthChance;
    /// <summary>
    /// Once one of the two tool flags is set, Recoverchance leaves that tool's chance cleared.
    /// Nothing here resets them, so a used tool offer stays spent for this component's lifetime.
    /// </summary>
    private bool isClickedToolRebirth;
    private bool isClickedToolDieRush;
    private bool isClickedDiamondRebirth;

    private GameObject objToolRebirth;
    private GameObject objToolDierush;
    private GameObject objDiamondRebirth;
    private GameObject seerRebrith;
    private GameObject objNormalRebirth;
    /// <summary>
    /// Kept so the button handlers can Kill the countdowns before their completion callbacks fire.
    /// </summary>
    private Tweener WaitTimeToolRebirth;
    private Tweener WaitTimeToolDieRush;
    private Tweener WaitTimeDiamondRebirth;
    private Tweener WaitTimeNormalRebirthContinue;
    /// <summary>
    /// Starting width of the countdown bar, which the tween shrinks to 18.
    /// </summary>
    private const int BLOOD_MAX_LENGTH = 120;
    private UISprite expWidth1TRebirth;
    private UISprite expWidth2DieRush;
    /// <summary>
    /// Price shown for each payment revive, indexed by diamondRebirthIndex. RebirthSuccess clamps
    /// the index at 4, so it stays within these five entries.
    /// </summary>
    int[] needDiamondToRebirth = { 30, 30, 30, 30, 30 };
    private UILabel diamondRebirthNeedCount;
    private IconCutOffBlendModifier circle;
    private int diamondRebirthIndex;

    private GameObject pauseButton;
    private GameObject score;
    private GameObject rank;
    private GameObject coin;
    private GameObject beiShouController;

    /// <summary>
    /// Records the player's pose at death, and ReberthAtRelivePoint restarts the player from it.
    /// </summary>
    public GameObject gameobjectNewTransform;

    public static string PAY_FOR_REBIRTH_COUNT_KEY = "PAY_FOR_REBIRTH_COUNT_KEY";

    // Use this for initialization
    void Start() {
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.SEER_PAY_GAME_FAILED);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.SEER_PAY_GAME_CANCEL);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.SEER_PAY_GAME_SUCCESS);
        diamondRebirthIndex = 0;

        toolRebirthChance = true;
        toolDieRushChance = true;
        diamondRebirthChance = true;
        isClickedToolRebirth = false;
        isClickedToolDieRush = false;
        isClickedDiamondRebirth = false;
        // 监听复活页面UI显示时提示玩家选择对应的复活方式的事件
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_REBIRTH_PAGE_SHOW);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_REBIRTH_PAGE_HIDE);
        // Expected hierarchy: child 0 is the tool group, holding tool revive (0) and die rush (1);
        // child 1 is the priced revive display; child 2 is the payment panel.
        objToolRebirth = transform.GetChild(0).GetChild(0).gameObject;
        objToolDierush = transform.GetChild(0).GetChild(1).gameObject;
        objDiamondRebirth = transform.GetChild(1).gameObject;
        seerRebrith = transform.GetChild(2).gameObject;
        objNormalRebirth = transform.GetChild(0).gameObject;
        expWidth1TRebirth = objToolRebirth.transform.GetChild(0).GetComponent<UISprite>();
        expWidth2DieRush = objToolDierush.transform.GetChild(0).GetComponent<UISprite>();
        diamondRebirthNeedCount = objDiamondRebirth.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UILabel>();
        diamondRebirthNeedCount.text = needDiamondToRebirth[diamondRebirthIndex] + "";
        circle = objDiamondRebirth.transform.GetChild(0).GetComponent<IconCutOffBlendModifier>();
        // Render queue 1000 is below Unity's default geometry queue of 2000, so this material
        // draws before ordinary geometry.
        circle.gameObject.renderer.material.renderQueue = 1000;
        gameobjectNewTransform = new GameObject("objrelive");

        // HUD items under the parent's second child. StartRebirth hides them while the payment
        // panel shows, and DiamondRebirthContinue and RebirthSuccess show them again.
        pauseButton = transform.parent.transform.GetChild(1).transform.GetChild(0).gameObject;
        score = transform.parent.transform.GetChild(1).transform.GetChild(1).gameObject;
        rank = transform.parent.transform.GetChild(1).transform.GetChild(2).gameObject;
        coin = transform.parent.transform.GetChild(1).transform.GetChild(3).gameObject;
        beiShouController = transform.parent.transform.GetChild(1).transform.GetChild(4).gameObject;
    }

    /// <summary>
    /// 启动复活页面
    /// 提示玩家是否选择不同的复活方式以便继续玩耍
    /// 如果玩家不选择,将进入结算画面
    /// </summary>
    public void StartRebirth() {
        // Because this flag is cleared on every entry, the layout test below always takes the else
        // branch and centres both options.
        toolDieRushChance = false;

        // The tool offer needs both its chance flag and at least one life-relay tool. With zero
        // tools the call goes straight to the payment branch.
        int lifeRelidCount = ServiceFactory.SharedFactory.GetToolService().GetToolCount(TOOL_TYPE.LIFE_RELAY);
        if (toolRebirthChance && lifeRelidCount > 0) {
            objNormalRebirth.SetActive(true);
            objToolDierush.SetActive(false);
            seerRebrith.SetActive(false);
            objToolRebirth.SetActive(false);
            // 显示 [0]-->工具复活
            if (toolRebirthChance) {
                objToolRebirth.SetActive(true);
                // The bar resets to 120 and shrinks linearly to 18 over 3 seconds, about 34 units
                // a second. On completion, ToolRebirthContinue spends the tool chance.
                expWidth1TRebirth.width = BLOOD_MAX_LENGTH;
                WaitTimeToolRebirth = HOTween.To(expWidth1TRebirth, COUNT_DOWN_TIME, new TweenParms().Prop("width", 18).Ease(EaseType.Linear).OnComplete(ToolRebirthContinue));
            }

            // 设置布局
            if (toolRebirthChance && toolDieRushChance) {
                objToolRebirth.transform.localPosition = new Vector3(-100f, 0f, 0f);
                objToolDierush.transform.localPosition = new Vector3(100, 0f, 0f);
            } else {
                objToolRebirth.transform.localPosition = Vector3.zero;
                objToolDierush.transform.localPosition = Vector3.zero;
            }
            // Tweens this component's name to the value it already has, so the tween serves only
            // as a 3-second timer whose completion re-runs StartRebirth.
            WaitTimeNormalRebirthContinue = HOTween.To(this, COUNT_DOWN_TIME, new TweenParms().Prop("name", transform.name).Ease(EaseType.Linear).OnComplete(NormalRebirthContinue));
        }
        // 显示 [2]-->钻石复活
        else if (diamondRebirthChance) {
            // The pause button is looked up again when the cached reference is null, and hidden
            // with the rest of the HUD.
            if (pauseButton == null) {
                pauseButton = transform.parent.transform.GetChild(1).transform.GetChild(0).gameObject;
            }
            pauseButton.SetActive(false);
            score.SetActive(false);
            rank.SetActive(false);
            coin.SetActive(false);
            beiShouController.SetActive(false);
            objToolDierush.SetActive(false);
            objToolRebirth.SetActive(false);
            // diamondRebirthChance stays set here; DiamondRebirthContinue clears it when this
            // panel is closed.
            seerRebrith.SetActive(true);

        }
        // 直接进入结算画面
        else {
            // No offer is left, so the run ends.
            GotoResult();
        }
    }

    /// <summary>
    /// Toolrebirthcontinue.
    /// </summary>
    public void ToolRebirthContinue() {
        // Completion of the bar tween. Once this is cleared, StartRebirth skips the tool offer
        // until Recoverchance re-arms it.
        toolRebirthChance = false;
    }


    public void ToolDieRushContinue() {
        toolDieRushChance = false;
    }

    public void NormalRebirthContinue() {
        // If the tool chance has been spent by the time this runs, re-entry lands on the payment
        // panel or on GotoResult.
        StartRebirth();
    }


    public void DiamondRebirthContinue() {
        pauseButton.SetActive(true);
        score.SetActive(true);
        rank.SetActive(true);
        coin.SetActive(true);
        beiShouController.SetActive(true);
        // Clearing the chance makes re-entry skip the panel. Since the tool test already failed to
        // reach the panel, StartRebirth then ends in GotoResult unless a life-relay tool was
        // gained in between.
        diamondRebirthChance = false;
        StartRebirth();
    }

    void RebirthPageShow() {
        StartRebirth();
    }

    /// <summary>
    /// Hides every offer, including the tool group.
    /// </summary>
    void RebirthPageHide() {
        objToolRebirth.SetActive(false);
        objToolDierush.SetActive(false);
        seerRebrith.SetActive(false);
        objNormalRebirth.SetActive(false);
    }

    /// <summary>
    /// Toolrebirths the button click.
    /// </summary>
    public void toolRebirthButtonClick() {
        // Both countdowns must be killed first, or their completion callbacks would spend the
        // chance or re-enter StartRebirth after the revive.
        WaitTimeNormalRebirthContinue.Kill();
        WaitTimeToolRebirth.Kill();
        // 功能调用后所需工具个数-1
        ServiceFactory.SharedFactory.GetToolService().AddToolCount(TOOL_TYPE.LIFE_RELAY, -1);
        Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_LIFE_JIELI_USE, 1);
        isClickedToolRebirth = true;
        // Recoverchance runs after isClickedToolRebirth is set, so the tool chance is not
        // restored; the next line also clears it explicitly.
        Recoverchance();
        toolRebirthChance = false;
        RebirthPageHide();
        Reberth();
    }

    /// <summary>
    /// Tool die rush button click.
    /// </summary>
    public void toolDierushButtonClick() {
        // Both timers are killed first so neither callback fires during the die-rush revive.
        WaitTimeToolRebirth.Kill();
        WaitTimeNormalRebirthContinue.Kill();
        isClickedToolDieRush = true;
        Recoverchance();
        toolDieRushChance = false;
        RebirthPageHide();
        DeathRush();
    }

    public void DiamondRebirthButtonClick() {

    }

    /// <summary>
    /// 支付成功回调.
    /// </summary>
    /// <param name="notif">Notif.</param>
    public void SeerGamePaySuccess(Notification notif) {
        Debug.LogError("chenggong11111111111");
        Debug.LogError("chenggong");

        // Enum.Parse throws if the payload name is not a PayItemType member. Only REBIRTH results
        // lead on to the revive.
        PayItemType itemType = (PayItemType)System.Enum.Parse(typeof(PayItemType), notif.data["PayItemType"].ToString());
        Debug.LogError("chenggong................" + itemType.ToString());
        if (itemType == PayItemType.REBIRTH) {
            RebirthSuccess();
            ConmonPop.passShowSimpleMessage(this, new Vector3(), "支付成功", false);
        }
    }

    /// <summary>
    /// 支付失败回调.
    /// </summary>
    /// <param name="notif">Notif.</param>
    public void SeerGamePayFailed(Notification notif) {
        Debug.LogError("shibai111111111111111");
        Debug.LogError("shibai");

        PayItemType itemType = (PayItemType)System.Enum.Parse(typeof(PayItemType), notif.data["PayItemType"].ToString());
        Debug.LogError("shibai................" + itemType.ToString());
        if (itemType == PayItemType.REBIRTH) {
            ConmonPop.passShowSimpleMessage(this, new Vector3(), "支付失败", false);
        }
    }

    /// <summary>
    /// 取消支付.
    /// </summary>
    /// <param name="notif">Notif.</param>
    public void SeerGamePayCancle(Notification notif) {
        Debug.LogError("cancle1111111111");
        Debug.LogError("cancle");

        PayItemType itemType = (PayItemType)System.Enum.Parse(typeof(PayItemType), notif.data["PayItemType"].ToString());
        Debug.LogError("cancle................" + itemType.ToString());
        if (itemType == PayItemType.REBIRTH) {
            ConmonPop.passShowSimpleMessage(this, new Vector3(), "取消了支付", false);
        }
    }

    public void SeerReberth() {
        // Starts the payment. RebirthSuccess runs from SeerGamePaySuccess when the result names
        // REBIRTH.
        SeerPayServer.SharedPaySDK.PayItem("004");
    }
    public void RebirthSuccess() {
        // The first line-up character's id selects which revive effect plays; any other id plays
        // none.
        int characterId = ServiceFactory.SharedFactory.GetLineUpService().GetLineUpFirstPostionCharacterId();
        if (characterId == 103) {
            Player.sharedPlayer().kaLuLuRebirth.Play();
        } else if (characterId == 102) {
            Player.sharedPlayer().saiXiaoXiRebirth.Play();
        } else if (characterId == 104) {
            Player.sharedPlayer().aTieDaRebirth.Play();
        }

        // Each successful payment advances the price index, for example 0 to 1, showing
        // needDiamondToRebirth[1]. From the fifth success on it stays at 4.
        diamondRebirthIndex++;
        if (diamondRebirthIndex > 4) {
            diamondRebirthIndex = 4;
        }
        diamondRebirthNeedCount.text = needDiamondToRebirth[diamondRebirthIndex] + "";
        pauseButton.SetActive(true);
        score.SetActive(true);
        rank.SetActive(true);
        coin.SetActive(true);
        beiShouController.SetActive(true);
        isClickedDiamondRebirth = true;
        // Re-arms the offers not yet used, so the next death can offer them again.
        Recoverchance();
        RebirthPageHide();
        Reberth();
        ServiceFactory.SharedFactory.GetTaskService().OnKPIChanged(TaskService.TARGET_TYPE_REVIVE_USE, 1);
    }

    /// <summary>
    /// Recoverchance.
    /// </summary>
    void Recoverchance() {
        if (!isClickedToolRebirth) {
            toolRebirthChance = true;
            // The bar is left at its shrunk width until StartRebirth resets it to 120.
            expWidth1TRebirth.width = 18;
        }


        if (!isClickedToolDieRush) {
            toolDieRushChance = true;
            expWidth2DieRush.width = 18;
        }


        // The payment offer is re-armed on every revive, with no use limit here.
        diamondRebirthChance = true;
    }

    /// <summary>
    /// Reberth.
    /// </summary>
    public void Reberth() {
        // Stopping by name first restarts the sequence rather than running two copies. This works
        // because the coroutine is started by name.
        StopCoroutine("ReberthAtRelivePoint");
        StartCoroutine("ReberthAtRelivePoint");
    }


    IEnumerator ReberthAtRelivePoint() {
        Debug.LogError("topcount     " + Player.sharedPlayer().GetTopLevel());
        // Stops the player's current tween before the pose is recorded and the player is moved.
        Player.sharedPlayer().GetMomoTweener().Kill();
        if (gameobjectNewTransform == null) {
            gameobjectNewTransform = new GameObject("objrelive");
        }
        // Records the parent's pose at death, recreating the holder object if it has been
        // destroyed.
        gameobjectNewTransform.transform.position = Player.sharedPlayer().transform.parent.position;
        gameobjectNewTransform.transform.rotation = Player.sharedPlayer().transform.parent.rotation;

        Vector3 transformPositon = new Vector3();
        transformPositon = Player.sharedPlayer().transform.parent.position;

        Debug.LogError("die position     " + Player.sharedPlayer().transform.parent.position);
        Debug.Log("die momo position " + Player.sharedPlayer().transform.parent.position);
        // Moves the player's parent 100 units up along world Y for the frames before the restart.
        Player.sharedPlayer().transform.parent.Translate(new Vector3(0, 100f), Space.World);
        Debug.Log("up 100 die momo position " + Player.sharedPlayer().transform.parent.position);
        // Twelve frame waits separate the lift from the restart at the recorded pose.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        // Restarts from the recorded death pose, calls InvincibleStart(3), then posts the
        // return-to-game notification.
        Player.sharedPlayer().RelivePointRestart(gameobjectNewTransform);
        Player.sharedPlayer().InvincibleStart(3);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_RETURN_GAME);
        yield return null;
        Debug.LogError("relive position     " + Player.sharedPlayer().transform.parent.position);
    }

    /// <summary>
    /// Die the rush.
    /// </summary>
    public void DeathRush() {
        Player.sharedPlayer().DeathRush();
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.INGAME_RETURN_GAME);
        // Control is removed after the rush starts and the game-return notification is sent.
        Player.sharedPlayer().isControl = false;
    }

    /// <summary>
    /// Seers the game over.
    /// </summary>
    public void SeerGameOver() {
        Player.sharedPlayer().ActualDie();
    }

    /// <summary>
    /// Gotoes the result.
    /// </summary>
    void GotoResult() {
        // Same effect as SeerGameOver: ends the run through ActualDie.
        Player.sharedPlayer().ActualDie();
    }
}
