/*
 * Sends analytics events to static methods of a Java class on Android. Event ids are the string
 * constants below, and parameters travel as a java.util.HashMap built over JNI. logEvent starts an
 * event, optionally timed, and endTimedEvent closes one by id; both catch any failure and only log
 * it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FlurryAgent : MonoBehaviour {

	//统计打点
	//开始游戏，进入游戏Scene
	public const string START_GAME_GO_IN_TO_GAMESCENE = "START_GAME_GO_IN_TO_GAME_SCENE";
	
	//游戏界面点击星星，获得金币、分数奖励
	public const string REWARD_SCORE = "REWARD_SCORE"; 
	public const string REWARD_COIN = "REWARD_COIN"; 

	//开启某个只也，如卡盟、阿帖达[
    public const string UNLOACK_KALULU = "UNLOACK_KALULU";
    public const string UNLOACK_ATIEDA = "UNLOACK_ATIEDA";

	//升级到XX级	
    public const string UPGRADE_SAIXIAOXI_TO_XX_LEVEL = "UPGRADE_SAIXIAOXI_TO_XX_LEVEL";
    public const string UPGRADE_ATIEDA_TO_XX_LEVEL = "UPGRADE_ATIEDA_TO_XX_LEVEL";
    public const string UPGRADE_KALULU_TO_XX_LEVEL = "UPGRADE_KALULU_TO_XX_LEVEL";

	//升到满级
    public const string PAY_MAXLEVEL_SAIXIAOXI = "PAY_MAXLEVEL_SAIXIAOXI";
    public const string PAY_MAXLEVEL_KALULU = "PAY_MAXLEVEL_KALULU";
    public const string PAY_MAXLEVEL_ATIEDA = "PAY_MAXLEVEL_ATIEDA";
	//单个升级4星
    public const string PAY_FOR_UPGRADE4_SAIXIAOXI = "PAY_FOR_UPGRADE4_SAIXIAOXI";
    public const string PAY_FOR_UPGRADE4_KALULU = "PAY_FOR_UPGRADE4_KALULU";
    public const string PAY_FOR_UPGRADE4_ATIEDA = "PAY_FOR_UPGRADE4_ATIEDA";
	//单个升级5星
    public const string PAY_FOR_UPGRADE5_SAIXIAOXI = "PAY_FOR_UPGRADE5_SAIXIAOXI";
    public const string PAY_FOR_UPGRADE5_KALULU = "PAY_FOR_UPGRADE5_KALULU";
    public const string PAY_FOR_UPGRADE5_ATIEDA = "PAY_FOR_UPGRADE5_ATIEDA";

	//购买赛尔豆
    public const string PAY_FOR_4000_SEER_DOU = "PAY_FOR_4000_SEER_DOU";
    public const string PAY_FOR_60000_SEER_DOU = "PAY_FOR_60000_SEER_DOU";
    public const string PAY_FOR_25000_SEER_DOU = "PAY_FOR_25000_SEER_DOU";

	//开启宠物名字栏位
    public const string UNLOACK_GELIN = "UNLOACK_GELIN";
    public const string UNLOACK_HUANGJINBUBU = "UNLOACK_HUANGJINBUBU";
    public const string UNLOACK_YIYOUDA = "UNLOACK_YIYOUDA";
    //开启精灵
    public const string UNLOACK_YANHUOHOU = "UNLOACK_YANHUOHOU";
    public const string UNLOACK_PIPI = "UNLOACK_PIPI";
    //购买多重技能
    public const string PAY_FOR_DUOCHONGZHAOHUAN = "PAY_FOR_DUOCHONGZHAOHUAN";
    public const string PAY_FOR_KUXUANGUANGMANG = "PAY_FOR_KUXUANGUANGMANG";


    //购买道具
    public const string BUY_TOOL_YUQIAN_JIASHU = "BUY_TOOL_YUQIAN_JIASHU";
    public const string BUY_TOOL_SHUANGBEI_DEIFEN = "BUY_TOOL_SHUANGBEI_DEIFEN";
    public const string BUY_TOOL_SHIELD = "BUY_TOOL_SHIELD";
    public const string BUY_TOOL_MAGNET = "BUY_TOOL_MAGNET";
    public const string BUY_TOOL_ENLARGE = "BUY_TOOL_ENLARGE";

    //购买礼包
    public const string PAY_FOR_KUXUAN_LIBAO = "PAY_FOR_KUXUAN_LIBAO";
    public const string PAY_FOR_CAOZHI_LIBAO = "PAY_FOR_CAOZHI_LIBAO";
    public const string PAY_FOR_BAOZOU_LIBAO = "PAY_FOR_BAOZOU_LIBAO";

    public const string LOGIN_CMCC_KEY = "LOGIN_CMCC_KEY";
    public const string LOGIN_CMCCMM_KEY = "LOGIN_CMCCMM_KEY";
    public const string LOGIN_CTCC_KEY = "LOGIN_CTCC_KEY";
    public const string LOGIN_UNICOM_KEY = "LOGIN_UNICOM_KEY";

    //共有事件参数
    public const string TIME_STAMP = "TimeStamp";
    public const string OPEN_ID = "OpenId";
    



    /// <summary>
    /// Returns the Java package prefix. Both calls append ".MyUnityPlayerNativeActivity" to it to
    /// name the class whose static methods receive the events.
    /// </summary>
    public static string GedtBaseComPage() {
        return "com.drasania.saierhao.tencent";
    }


    
    // 事件打点传参型
    public static void logEventTest(string eventId){

    }
    // 事件打点传参数
    public static void logEvent(string eventId, IDictionary<string, string> parameters = null, bool timed = false) {
        try
        {
            // Null becomes an empty dictionary so the timestamp can always be added. A dictionary
            // passed in by the caller is written into directly, so it gains or overwrites its
            // "TimeStamp" entry.
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }

			AndroidJavaClass jc = new AndroidJavaClass( GedtBaseComPage() + ".MyUnityPlayerNativeActivity");

            AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap");
            // DateTime.Now.ToString() formats with the current culture, so the timestamp text
            // differs between device locales.
            parameters[TIME_STAMP] = DateTime.Now.ToString();
            jo = CovertDicToMap(parameters);
            // CallStatic picks the Java overload from the argument types: a String, the HashMap
            // and a boolean.
            jc.CallStatic("LogEvent",eventId, jo, timed);
           
        } catch (Exception e) {
            // Any exception from the class lookup, the conversion or the Java call is logged and
            // not rethrown, so callers never see it.
            Debug.LogError("error    " + e.Message + " flurrry java layer is error");
        }
    }

    // 计时结束
    public static void endTimedEvent(string eventId, IDictionary<string, string> parameters)
    {
        try
        {
			AndroidJavaClass jc = new AndroidJavaClass(GedtBaseComPage() + ".MyUnityPlayerNativeActivity");
            // With null parameters the two-argument Java overload is called instead, and unlike
            // logEvent no timestamp is added.
            if (parameters != null)
            {
                AndroidJavaObject jo = CovertDicToMap(parameters);
                Debug.LogError("x333333");
                jc.CallStatic("EndTimedEvent", eventId, jo);
            }
            else
            {
                Debug.LogError("x444444");
                jc.CallStatic("EndTimedEvent", eventId);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("error    " + e.Message + " flurrry java layer is error");
        }
    }

    //字典转Map 传递到Java层
    public static AndroidJavaObject CovertDicToMap(IDictionary<string, string> parameters)
    {
        AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap"); 

        // The method id of put is looked up once, using its JNI signature put(Object, Object)
        // returning Object, and reused for every pair.
        IntPtr methodId = AndroidJNIHelper.GetMethodID(jo.GetRawClass(), "put",
        "(Ljava/lang/Object;" + "Ljava/lang/Object;" + ")Ljava/lang/Object;");

        // A single argument array is shared across iterations, and both slots are overwritten
        // before each put.
        object[] args = new object[2];
        foreach (KeyValuePair<string, string> kvp in parameters) {
            // Key and value are copied into new Java strings. The using blocks release the C#
            // wrappers right after put, while the map keeps its own references to the strings.
            using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
            {
                using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value))
                {
                    args[0] = k;
                    args[1] = v;
                    AndroidJNI.CallObjectMethod(jo.GetRawObject(), methodId,
                    AndroidJNIHelper.CreateJNIArgArray(args));
                }
            }
        }

        // The caller receives a live Java object reference, which is not disposed here.
        return jo;

    



    }
  
}
