/*
 * Keeps one lazily created shared instance that calls instance methods by name on the Android
 * activity Unity currently runs in. Each call looks up UnityPlayer.currentActivity again and
 * disposes both Java references when the call ends.
 */
using UnityEngine;


public class CallAndroidUtil
{
    private static CallAndroidUtil getInstance;
    public static CallAndroidUtil GetInstance
    {
        get
        {
            if (getInstance == null)
            {
                getInstance = new CallAndroidUtil();
            }
            return getInstance;
        }
        set
        {
            // The setter lets callers replace or clear the shared instance. Setting it to null
            // makes the next read create a new one.
            getInstance = value;
        }
    }

    public void CallAndroid(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                //调用非静态方法
                jo.Call(method, args);
            }
        }
    }

    /// <summary>
    /// Same lookup as CallAndroid, but hands back the Java method's result as a plain object.
    /// </summary>
    public object CallAndroidReturn(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                //调用非静态方法
                return jo.Call<object>(method, args);
            }
        }
    }
}
