/*
 * Lazily creates one persistent Unity object that starts payment by calling MISDkPay on the
 * current Android activity. Success, Cancel and Fail turn into pay notifications. Start and Update
 * are empty, so the object does nothing per frame.
 */
using UnityEngine;
using JFSDK;
using System.Json;
using LitJson;

public class MISDK : MonoBehaviour
{

    private static MISDK _sharedInstance;

    public static MISDK SharedMISDK
    {
        get
        {
            // Created on first access and kept across scene loads by DontDestroyOnLoad.
            if (!_sharedInstance)
            {
                GameObject SDKObject = new GameObject("Default SharedMISDK");
                DontDestroyOnLoad(SDKObject);
                _sharedInstance = SDKObject.AddComponent<MISDK>();
            }
            return _sharedInstance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Success(string useless)
    {

        Debug.LogError("mipaySuccess");
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_SUCCESS);
    }

    public void Cancel(string useless)
    {
        Debug.LogError("mipayCancel");
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_CANCLE);
    }

    public void Fail(string useless)
    {

        Debug.LogError("mipayFail");
        NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.SEER_SERVER_PAY_FAILED);
    }

    public void Pay()
    {

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // The Java method is invoked inside runOnUiThread, so it runs on the activity's UI thread
        // instead of Unity's thread.
        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            curActivity.Call("MISDkPay");

        }));

    }

}
