/*
 * Lazily creates one persistent Unity object that drives CmBillingAndroid payments on Android and
 * turns each reply into a pay notification. Initialize sets up the billing app first. Billing then
 * gives DoBilling this object's name and the OnBillingResult method name, and the reply string is
 * mapped to the success, failure or cancel notification. Pressing Escape on Android opens the
 * billing library's exit UI.
 */
using UnityEngine;
using System;
using JFSDK;
using System.Json;
using LitJson;

public class CMCCSDK : MonoBehaviour {

    //全局的
    private static CMCCSDK _sharedInstance;
    public static CMCCSDK SharedCMCCSDK
    {
        get
        {
            // The object is created on first access and marked DontDestroyOnLoad, so one instance
            // survives scene loads; its name matches the string Billing passes to DoBilling.
            if (!_sharedInstance)
            {
                GameObject SDKObject = new GameObject("Default SharedCMCCSDK");
                DontDestroyOnLoad(SDKObject);
                _sharedInstance = SDKObject.AddComponent<CMCCSDK>();
            }
            return _sharedInstance;
        }
    }

    public void Initialize()
    {
        // Off Android nothing is initialized; only the final log line runs.
        if (Application.platform == RuntimePlatform.Android)
        {

            Debug.LogError("..................in");

            CmBillingAndroid.Instance.InitializeApp();
            CheckGameBackgroundMusic();

            Debug.LogError("...................go on");

        }
        Debug.Log("CMCC PAY MODE" );
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                CmBillingAndroid.Instance.ExitWithUI();
            }
        }
    }

    // Use this for initialization
    void Start () {
	    
    }

    public static void CheckGameBackgroundMusic()
    {
    }

    void OnBillingResult(string result)
    {
        Debug.Log("BillingResult=" + result);
        Debug.LogError("jinruhuidiao " );
        // The reply must hold at least one '|' because the status is the second field: "x|1" posts
        // success, "x|2" or "x|0" posts failure, "x|3" posts cancel, and any other value posts
        // nothing.
        string[] results = result.Split(new char[] { '|' });
            if ("3" == results[1])
            {
                Debug.LogError("jinruhuidiao   cancle" );
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_CANCLE);
            }
            else if ("2" == results[1])
            {
                Debug.LogError("jinruhuidiao   fail" );
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_FAILED);
            }
            else if ("1" == results[1])
            {
                Debug.LogError("jinruhuidiao   success" );
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_SUCCESS);
            }
            else if ("0" == results[1])
            {
                Debug.LogError("jinruhuidiao   fail" );
                NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_FAILED);
            }
    }

    void OnLoginResult(string result)
    {
        Debug.Log("<color=teal>PayPayPayPayPayLoginResul:</color> "+result);
    }

    public void Billing(string index)
    {

        // DoBilling runs only when GetActivateFlag reports false for this index.
        if (!CmBillingAndroid.Instance.GetActivateFlag(index))
        {
            CmBillingAndroid.Instance.DoBilling(true, true, index, string.Empty, "Default SharedCMCCSDK", "OnBillingResult");
        }


    }
}
