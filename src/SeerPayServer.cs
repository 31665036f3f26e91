/*
 * Shows purchase confirmation panels, records the chosen item id in the static buyItemId, and
 * routes a confirmed purchase to one of three operator SDKs. The SDK is chosen from the SIM
 * operator string returned by an Android Java static call. Each operator needs its own billing
 * code, so an item id is first translated by GetActualPayId and then by that operator's table.
 * Server success, failure and cancel callbacks turn buyItemId into a PayItemType and repost it as
 * a game-level notification, so every result is reported for the most recently selected item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeerPayServer : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazily created singleton returned by SharedPaySDK.
    /// </summary>
    static SeerPayServer _sharedInstance;
    /// <summary>
    /// The item most recently chosen by PaySeerDouIsNotEnough or PayItem. All three result
    /// callbacks read it, so a new selection replaces the item that a later result is reported for.
    /// </summary>
    static string buyItemId;
    static Dictionary<string, int> hn;
    static Dictionary<string, int> ho;
    static Dictionary<string, int> hp;
    static Dictionary<string, int> hq;
    static Dictionary<string, int> hr;
    static Dictionary<string, int> hs;
    static Dictionary<string, int> ht;
    public static SeerPayServer SharedPaySDK
    {
        get
        {
            // The bool conversion on a UnityEngine.Object is also false for a destroyed instance,
            // so a new PayServer GameObject is created in that case too.
            if (!_sharedInstance)
            {
                GameObject go = new GameObject("PayServer");
                _sharedInstance = go.AddComponent<SeerPayServer>();
            }
            return _sharedInstance;
        }
    }

    public void InitPayServer()
    {
        // Registers for the server's three result notifications. Start calls this once the
        // component is running.
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.SEER_SERVER_PAY_SUCCESS);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.SEER_SERVER_PAY_FAILED);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.SEER_SERVER_PAY_CANCLE);
    }
    // Use this for initialization
    void Start()
    {
        InitPayServer();
    }

    public void Init()
    {

    }

    /// <summary>
    /// Converts the current buyItemId with GetPayType and reposts success with the type stored
    /// under the key "PayItemType". An unknown id arrives as PayItemType.NONE.
    /// </summary>
    public void SeerServerPaySuccess()
    {
        Debug.LogError("server   success");
        PayItemType payType = GetPayType(buyItemId);
        Hashtable hs1 = new Hashtable();
        hs1.Add("PayItemType", payType);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_PAY_GAME_SUCCESS, hs1);
    }

    /// <summary>
    /// Same mapping and payload as success, posted as the game failure notification.
    /// </summary>
    public void SeerServerPayFailed()
    {
        Debug.LogError("server   fail");
        PayItemType payType = GetPayType(buyItemId);
        Hashtable hs1 = new Hashtable();
        hs1.Add("PayItemType", payType);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_PAY_GAME_FAILED, hs1);
    }

    /// <summary>
    /// Same mapping and payload, posted as the game cancel notification. Both the cancel buttons
    /// and the no-SIM panels lead here.
    /// </summary>
    public void SeerServerPayCancle()
    {
        Debug.LogError("server   cancle");
        PayItemType payType = GetPayType(buyItemId);
        Debug.LogError("buyItemId   " + buyItemId);
        Hashtable hs1 = new Hashtable();
        hs1.Add("PayItemType", payType);
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_PAY_GAME_CANCEL, hs1);
    }


    /// <summary>
    /// Chooses what to offer when the player is short of coins. payItemId "000" means no specific
    /// item, and the coin pack is picked from needPaySeerDouCount. isNeedGuideRecycle is passed to
    /// the panel only for the coin-pack offers.
    /// </summary>
    public void PaySeerDouIsNotEnough(int needPaySeerDouCount, string payItemId = "000", bool isNeedGuideRecycle = false)
    {
        string simTypeKey;
        using (var actClass = new AndroidJavaClass("com.drasania.saierhao.SIMOperator"))
        {
            simTypeKey = actClass.CallStatic<string>("getSIMOperatorUnity");
        }
        Debug.LogError("simTypeKey" + simTypeKey);
        // Without a usable SIM, a message panel is shown whose confirm and cancel buttons both
        // post a cancel.
        if (simTypeKey == "UNKNOWN" || simTypeKey == "NO_SIM")
        {
            // As in the failure branch below, the cancel then carries a coin pack's type, not the previous purchase's.
            buyItemId = payItemId != "000" ? payItemId : "001";
            BuySeerDouEnsurePanel.GetInstace().SetPanelData("无SIM卡无法付费", CancleClicled, CancleClicled, false);
            return;
        }
        // A specific item id skips the coin-count ranges. Only "030" sets buyItemId and shows a
        // confirmation panel here, and the method returns for every such id.
        if (payItemId != "000")
        {
            string titleStr;
            if (payItemId == "030")
            {
                buyItemId = "030";
                titleStr = "是否花费8元购买暴走礼包，包含5个无敌胶囊(辅助道具),5个磁铁胶囊(辅助道具),以及6888个赛尔豆";
                BuySeerDouEnsurePanel.GetInstace().SetPanelData(titleStr, EnSureClicled, CancleClicled, false);
            }
            return;
        }
        else
        {
            // The ranges cover 1..4000, 4001..25000 and 25001..60000. For example, a need of 5000
            // fails the first test and passes the second, so "002", the 25000-coin pack, is
            // offered.
            if (needPaySeerDouCount <= 4000 && needPaySeerDouCount > 0)
            {
                buyItemId = "001";
                string titleStr = "是否花费2元购买4000赛尔豆";
                BuySeerDouEnsurePanel.GetInstace().SetPanelData(titleStr, EnSureClicled, CancleClicled, isNeedGuideRecycle);
                return;
            }
            else if (needPaySeerDouCount > 4000 && needPaySeerDouCount <= 25000)
            {
                buyItemId = "002";
                string titleStr = "是否花费10元购买25000赛尔豆";
                BuySeerDouEnsurePanel.GetInstace().SetPanelData(titleStr, EnSureClicled, CancleClicled, isNeedGuideRecycle);
                return;
            }
            else if (needPaySeerDouCount > 25000 && needPaySeerDouCount <= 60000)
            {
                buyItemId = "003";
                string titleStr = "是否花费18元购买60000赛尔豆";
                BuySeerDouEnsurePanel.GetInstace().SetPanelData(titleStr, EnSureClicled, CancleClicled, isNeedGuideRecycle);
                return;
            }
            else
            {
                buyItemId = "001";
                SeerServerPayFailed();
            }
        }
    }

    /// <summary>
    /// Confirm callback for the panels above; it buys whatever item the chosen branch stored in
    /// buyItemId.
    /// </summary>
    void EnSureClicled()
    {
        PayItem(buyItemId);
    }

    public void CancleClicled()
    {
        SeerServerPayCancle();
    }

    /// <summary>
    /// Waits one frame and then shows a message panel whose confirm and cancel buttons both post a
    /// cancel.
    /// </summary>
    IEnumerator NotSupportedCtcc()
    {
        yield return null;
        BuySeerDouEnsurePanel.GetInstace().SetPanelData("暂不支持电信付费", CancleClicled, CancleClicled, false);
    }

    IEnumerator NotSupportedWithoutUnicom()
    {
        yield return null;
        BuySeerDouEnsurePanel.GetInstace().SetPanelData("暂不支持非联通SIM卡支付", CancleClicled, CancleClicled, false);
    }
    public void PayItem(string itemId)
    {

        string simTypeKey;
        using (var actClass = new AndroidJavaClass("com.drasania.saierhao.SIMOperator"))
        {
            simTypeKey = actClass.CallStatic<string>("getSIMOperatorUnity");
        }
        Debug.LogError("simTypeKey" + simTypeKey);
        // buyItemId is stored before the SIM check, so a cancel from the no-SIM panel reports this
        // item.
        buyItemId = itemId;
        if (simTypeKey == "UNKNOWN" || simTypeKey == "NO_SIM")
        {
            BuySeerDouEnsurePanel.GetInstace().SetPanelData("无SIM卡无法付费", CancleClicled, CancleClicled, false);
            return;
        }
        // Translates the item id to the shared billing id. For example, "030" becomes "011", and
        // PayForRongheSdk then turns it into "027" for UNICOM, "032" for CMCC or "TOOL27" for
        // CHINANET.
        string payIDRonghe = GetActualPayId(buyItemId);
        string operType;
        // Queries the operator a second time with the same static call used for the SIM check
        // above.
        using (var actClass = new AndroidJavaClass("com.drasania.saierhao.SIMOperator"))
        {
            operType = actClass.CallStatic<string>("getSIMOperatorUnity");
        }

        PayForRongheSdk(operType, payIDRonghe);
    }
    #region Pay Method By Money
    /// <summary>
    /// Only the strings UNICOM, CMCC and CHINANET start a payment; any other operator string makes
    /// no SDK call. payIDRonghe must already be the output of GetActualPayId.
    /// </summary>
    private void PayForRongheSdk(string simType, string payIDRonghe)
    {
        if (simType == "UNICOM")
        {
            string unioncomKey = GetUniConPayId(payIDRonghe);
            Debug.LogError("UnicomPayId    " + unioncomKey);
            UnicomPaySdk.SharedCMCCSDK.PayUnicom(unioncomKey);
        }
        else if (simType == "CMCC")
        {
            string jididiKey = GetJiDiActualPatId(payIDRonghe);
            CMCCSDK.SharedCMCCSDK.Billing(jididiKey);
        }
        else if (simType == "CHINANET")
        {
            string diannxinKey = GetDianXinPayName(payIDRonghe);
            CTCCSDK.SharedCTCCSDK.Pay(diannxinKey);
        }
    }

    /// <summary>
    /// Returns the price string for item ids "001" to "015", for example "18" for "003". Any other
    /// id gives an empty string.
    /// </summary>
    private string GetUCAmount(string itemID)
    {
        string amount = string.Empty;
        switch (itemID)
        {
            case "001":
                amount = "2";
                break;
            case "002":
                amount = "10";
                break;
            case "003":
                amount = "18";
                break;
            case "004":
                amount = "1";
                break;
            case "005":
                amount = "10";
                break;
            case "006":
                amount = "3";
                break;
            case "007":
                amount = "8";
                break;
            case "008":
                amount = "12";
                break;
            case "009":
                amount = "15";
                break;
            case "010":
                amount = "3";
                break;
            case "011":
                amount = "8";
                break;
            case "012":
                amount = "1";
                break;
            case "013":
                amount = "6";
                break;
            case "014":
                amount = "10";
                break;
            case "015":
                amount = "12";
                break;
            default:
                amount = string.Empty;
                break;
        }
        return amount;
    }

    /// <summary>
    /// Returns the display name for item ids "001" to "015", for example "复活" for "004". Any other
    /// id gives an empty string.
    /// </summary>
    private string GetUCProductName(string itemID)
    {
        string amount = string.Empty;
        switch (itemID)
        {
            case "001":
                amount = "4000赛尔豆";
                break;
            case "002":
                amount = "25000赛尔豆";
                break;
            case "003":
                amount = "60000赛尔豆";
                break;
            case "004":
                amount = "复活";
                break;
            case "005":
                amount = "解锁新人物";
                break;
            case "006":
                amount = "人物升级至4级";
                break;
            case "007":
                amount = "人物升级至5级";
                break;
            case "008":
                amount = "人物一键满级";
                break;
            case "009":
                amount = "炫酷礼包";
                break;
            case "010":
                amount = "超值礼包";
                break;
            case "011":
                amount = "暴走礼包";
                break;
            case "012":
                amount = "辅助道具";
                break;
            case "013":
                amount = "解锁粽仔";
                break;
            case "014":
                amount = "解锁卡桑";
                break;
            case "015":
                amount = "解锁罗伊";
                break;
            default:
                amount = string.Empty;
                break;
        }
        return amount;
    }


    /// <summary>
    /// 旧计费点转换为新的计费点
    /// </summary>
    private string GetMMActualPatId(string payID)
    {
        // Maps ids onto a smaller set, many to one. For example, "008", "010" and "012" all become
        // "007". Ids that are not listed pass through unchanged. This differs from GetActualPayId:
        // here "009", "011" and "013" become "009", "014" and "015" keep their values, and "030"
        // becomes "008".
        string tempPayId = string.Empty;
        if (payID == "005" || payID == "006")
        {
            tempPayId = "005";
        }
        else if (payID == "007")
        {
            tempPayId = "006";
        }
        else if (payID == "008" || payID == "010" || payID == "012")
        {
            tempPayId = "007";
        }
        else if (payID == "009" || payID == "011" || payID == "013")
        {
            tempPayId = "009";
        }
        else if (payID == "014")
        {
            tempPayId = "014";
        }
        else if (payID == "015")
        {
            tempPayId = "015";
        }
        else if (payID == "030")
        {
            tempPayId = "008";
        }
        else if(payID == "016")
        {
            tempPayId = "010";
        }else if(payID == "018")
        {
            tempPayId = "011";
        }else if(payID == "019")
        {
            tempPayId = "012";
        }else if(payID == "020")
        {
            tempPayId = "013";
        }
        else
        {
            tempPayId = payID;
        }

        return tempPayId;
    }

    /// <summary>
    /// 计费点转换为基地计费点
    /// </summary>
    private string GetJiDiActualPatId(string payID)
    {
        // Expects the output of GetActualPayId. "001" and "002" are not listed, so they pass
        // through unchanged, for example "001" stays "001". Its values match the Unicom table
        // except for "011" and "012", which become "032" and "027" here.
        string tempPayId = string.Empty;
        if (payID == "003")
        {
            tempPayId = "021";
        }
        else if (payID == "004")
        {
            tempPayId = "022";
        }
        else if (payID == "005")
        {
            tempPayId = "023";
        }
        else if (payID == "006")
        {
            tempPayId = "007";
        }
        else if (payID == "007")
        {
            tempPayId = "024";
        }
        else if (payID == "008")
        {
            tempPayId = "025";
        }
        else if (payID == "009")
        {
            tempPayId = "026";
        }
        else if (payID == "010")
        {
            tempPayId = "015";
        }
        else if (payID == "011")
        {
            tempPayId = "032";
        }
        else if (payID == "012")
        {
            tempPayId = "027";
        }
        else if (payID == "013")
        {
            tempPayId = "029";
        }
        else if (payID == "014")
        {
            tempPayId = "030";
        }
        else if (payID == "015")
        {
            tempPayId = "031";
        }
        else
        {
            tempPayId = payID;
        }
        return tempPayId;
    }


    /// <summary>
    /// 计费点转换为融合SDK计费点
    /// </summary>
    private string GetActualPayId(string payID)
    {
        // Maps many item ids onto one billing id, so "008", "010" and "012" all become "007".
        // "001" to "004" and any unlisted id pass through unchanged. For example, "017" stays
        // "017", and the Unicom and telecom tables then return "notopen" for it.
        string tempPayId = string.Empty;
        if (payID == "005" || payID == "006")
        {
            tempPayId = "005";
        }
        else if (payID == "007")
        {
            tempPayId = "006";
        }
        else if (payID == "008" || payID == "010" || payID == "012")
        {
            tempPayId = "007";
        }
        else if (payID == "009" || payID == "011" || payID == "013")
        {
            tempPayId = "008";
        }
        else if (payID == "014")
        {
            tempPayId = "009";
        }
        else if (payID == "015")
        {
            tempPayId = "010";
        }
        else if (payID == "030")
        {
            tempPayId = "011";
        }
        else if(payID == "016")
        {
            tempPayId = "012";
        }
        else if(payID == "018")
        {
            tempPayId = "013";
        }
        else if(payID == "019")
        {
            tempPayId = "014";
        }
        else if(payID == "020")
        {
            tempPayId = "015";
        }
        else
        {
            tempPayId = payID;
        }
        return tempPayId;
    }

    /// <summary>
    /// 联通SDK计费点
    /// </summary>
    public string GetUniConPayId(string itemIDKey)
    {
        // Looks up the code passed to the Unicom SDK. Only "001" to "015" are listed, matching the
        // range GetActualPayId produces for known items; anything else yields "notopen".
        string amount = string.Empty;
        switch (itemIDKey)
        {
            case "001":
                amount = "001";
                break;
            case "002":
                amount = "002";
                break;
            case "003":
                amount = "021";
                break;
            case "004":
                amount = "022";
                break;
            case "005":
                amount = "023";
                break;
            case "006":
                amount = "007";
                break;
            case "007":
                amount = "024";
                break;
            case "008":
                amount = "025";
                break;
            case "009":
                amount = "026";
                break;
            case "010":
                amount = "015";
                break;
            case "011":
                amount = "027";
                break;
            case "012":
                amount = "028";
                break;
            case "013":
                amount = "029";
                break;
            case "014":
                amount = "030";
                break;
            case "015":
                amount = "031";
                break;
            default:
                amount = "notopen";
                break;
        }
        return amount;
    }

    /// <summary>
    /// 电信SDK计费点
    /// </summary>
    private string GetDianXinPayName(string itemID)
    {
        // Each value is "TOOL" followed by the Unicom code for the same id without its leading
        // zeros. For example, "011" gives Unicom "027" and "TOOL27" here. Unlisted ids yield
        // "notopen".
        string amount = string.Empty;
        switch (itemID)
        {
            case "001":
                amount = "TOOL1";
                break;
            case "002":
                amount = "TOOL2";
                break;
            case "003":
                amount = "TOOL21";
                break;
            case "004":
                amount = "TOOL22";
                break;
            case "005":
                amount = "TOOL23";
                break;
            case "006":
                amount = "TOOL7";
                break;
            case "007":
                amount = "TOOL24";
                break;
            case "008":
                amount = "TOOL25";
                break;
            case "009":
                amount = "TOOL26";
                break;
            case "010":
                amount = "TOOL15";
                break;
            case "011":
                amount = "TOOL27";
                break;
            case "012":
                amount = "TOOL28";
                break;
            case "013":
                amount = "TOOL29";
                break;
            case "014":
                amount = "TOOL30";
                break;
            case "015":
                amount = "TOOL31";
                break;
            default:
                amount = "notopen";
                break;
        }
        return amount;
    }

    /// <summary>
    /// 电信小米计费点
    /// </summary>
    private string GetDianXinPayNameXIAOMI(string itemID)
    {
        // Builds "TOOL" followed by the id's number directly, for example "012" gives "TOOL12".
        // Ids outside "001" to "015" yield "notopen".
        string amount = string.Empty;
        switch (itemID)
        {
            case "001":
                amount = "TOOL1";
                break;
            case "002":
                amount = "TOOL2";
                break;
            case "003":
                amount = "TOOL3";
                break;
            case "004":
                amount = "TOOL4";
                break;
            case "005":
                amount = "TOOL5";
                break;
            case "006":
                amount = "TOOL6";
                break;
            case "007":
                amount = "TOOL7";
                break;
            case "008":
                amount = "TOOL8";
                break;
            case "009":
                amount = "TOOL9";
                break;
            case "010":
                amount = "TOOL10";
                break;
            case "011":
                amount = "TOOL11";
                break;
            case "012":
                amount = "TOOL12";
                break;
            case "013":
                amount = "TOOL13";
                break;
            case "014":
                amount = "TOOL14";
                break;
            case "015":
                amount = "TOOL15";
                break;
            default:
                amount = "notopen";
                break;
        }
        return amount;
    }



    /// <summary>
    /// 全网统一支付点
    /// </summary>
    private string GetMMPayCodeWithItemID(string itemId)
    {
        // Returns a fixed code string for each id from "001" to "015", or "notopen" for any other
        // id.
        string simNetMMString = string.Empty;
        switch (itemId)
        {
            case "001":
                simNetMMString = "MM_APP_ID_PLACEHOLDER01";
                break;
            case "002":
                simNetMMString = "MM_APP_ID_PLACEHOLDER02";
                break;
            case "003":
                simNetMMString = "MM_APP_ID_PLACEHOLDER03";
                break;
            case "004":
                simNetMMString = "MM_APP_ID_PLACEHOLDER04";
                break;
            case "005":
                simNetMMString = "MM_APP_ID_PLACEHOLDER05";
                break;
            case "006":
                simNetMMString = "MM_APP_ID_PLACEHOLDER06";
                break;
            case "007":
                simNetMMString = "MM_APP_ID_PLACEHOLDER07";
                break;
            case "008":
                simNetMMString = "MM_APP_ID_PLACEHOLDER08";
                break;
            case "009":
                simNetMMString = "MM_APP_ID_PLACEHOLDER09";
                break;
            case "010":
                simNetMMString = "MM_APP_ID_PLACEHOLDER10";
                break;
            case "011":
                simNetMMString = "MM_APP_ID_PLACEHOLDER11";
                break;
            case "012":
                simNetMMString = "MM_APP_ID_PLACEHOLDER12";
                break;
            case "013":
                simNetMMString = "MM_APP_ID_PLACEHOLDER13";
                break;
            case "014":
                simNetMMString = "MM_APP_ID_PLACEHOLDER14";
                break;
            case "015":
                simNetMMString = "MM_APP_ID_PLACEHOLDER15";
                break;

            default:
                simNetMMString = "notopen";
                break;

        }

        return simNetMMString;

    }

    /// <summary>
    /// Maps an item id, as stored in buyItemId before any billing translation, to the PayItemType
    /// sent with result notifications. "001" to "020" and "030" are listed, and everything else,
    /// including null, yields NONE.
    /// </summary>
    private PayItemType GetPayType(string payType)
    {
        PayItemType type = PayItemType.NONE;
        switch (payType)
        {
            case "001":
                type = PayItemType.SEERDOU4000;
                break;
            case "002":
                type = PayItemType.SEERDOU25000;
                break;
            case "003":
                type = PayItemType.SEERDOU60000;
                break;
            case "004":
                type = PayItemType.REBIRTH;
                break;
            case "005":
                type = PayItemType.UNLOCKATD;
                break;
            case "006":
                type = PayItemType.UNLOCKKLL;
                break;
            case "007":
                type = PayItemType.UPGRADE4;
                break;
            case "008":
                type = PayItemType.UPGRADE5SXX;
                break;
            case "009":
                type = PayItemType.UPGRADEMAXSXX;
                break;
            case "010":
                type = PayItemType.UPGRADE5ATD;
                break;
            case "011":
                type = PayItemType.UPGRADEMAXATD;
                break;
            case "012":
                type = PayItemType.UPGRADE5KLL;
                break;
            case "013":
                type = PayItemType.UPGRADEMAXKLL;
                break;
            case "014":
                type = PayItemType.GIFTKUXUAN;
                break;
            case "015":
                type = PayItemType.GIFTCAOZHI;
                break;
            case "016":
                type = PayItemType.GIFTDAOJU;
                break;
            case "017":
                type = PayItemType.UNLOCKQQ;
                break;
            case "018":
                type = PayItemType.UNLOCKZR;
                break;
            case "019":
                type = PayItemType.UNLOCKKS;
                break;
            case "020":
                type = PayItemType.UNLODKLY;
                break;
            case "030":
                type = PayItemType.ASSISTOOL;
                break;
            default:
                type = PayItemType.NONE;
                break;
        }
        return type;
    }
    #endregion
} 
