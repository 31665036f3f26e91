/*
 * Wraps static calls into a Java class named by FlurryAgent.GedtBaseComPage() plus
 * ".MyUnityPlayerNativeActivity" to start payment, exit and more-games screens. Success, Cancel
 * and Fail turn into pay notifications. The class handle is created in Awake, and Pay, Update and
 * MoreClick each rebuild it if it is null before using it.
 */
using UnityEngine;
using System.Json;
using LitJson;

public class CTCCSDK : MonoBehaviour {

    AndroidJavaObject jaro; 
    
    private static CTCCSDK _sharedInstance;
    public static CTCCSDK SharedCTCCSDK
    {
        get
        {
            // Created once on first access and kept across scene loads by DontDestroyOnLoad.
            if (!_sharedInstance)
            {
                GameObject SDKObject = new GameObject("Default SharedCTCCSDK");
                DontDestroyOnLoad(SDKObject);
                _sharedInstance = SDKObject.AddComponent<CTCCSDK>();
            }
            return _sharedInstance;
        }
    }

    public void Awake()
    {

		jaro= new AndroidJavaClass(FlurryAgent.GedtBaseComPage() + ".MyUnityPlayerNativeActivity");

    }
    
    public void Init()
    {

    }

    /// <summary>
    /// The string argument is not read; only the posted notification matters.
    /// </summary>
    public void Success(string useless)
    {

        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_SUCCESS);
        
    }

    public void Cancel(string useless)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_CANCLE);
    }
    
    public void Fail(string useless)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_FAILED);
    }
    
    public void Pay(string billingIndex)
    {
        if (jaro == null)
			jaro = new AndroidJavaClass(FlurryAgent.GedtBaseComPage() + ".MyUnityPlayerNativeActivity");
        jaro.CallStatic("StartActivity0", billingIndex);
    }

    void Update()
    {
        // Exit is requested only on Android, and only in a frame where Escape was pressed.
        if(Application.platform == RuntimePlatform.Android)
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (jaro == null)
				jaro = new AndroidJavaClass(FlurryAgent.GedtBaseComPage() + ".MyUnityPlayerNativeActivity");
            jaro.CallStatic("MyExitCallBack");

        }
    }

    public void AboutClick()
    {
     
    }

    //跳出爱游戏接口  更多游戏
    public void MoreClick()
    {
        if (jaro == null)
			jaro = new AndroidJavaClass(FlurryAgent.GedtBaseComPage() + ".MyUnityPlayerNativeActivity");
        jaro.CallStatic("MyMoreGame");
    }
}
