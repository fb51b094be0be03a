/*
 * Sends log lines to Android's logcat through android.util.Log with the tag "HDSDK" on Android,
 * and to Unity's Debug log everywhere else. The three methods differ only in level: "i", "w" and
 * "e" map to info, warning and error.
 */
using UnityEngine;

public class XDebug
{
    public const string LOG_CLASS_NAME = "android.util.Log";
    public static void Log(string info)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // A Java class reference is created and disposed for every message.
            using(AndroidJavaClass log = new AndroidJavaClass(LOG_CLASS_NAME))
            {
                log.CallStatic("i", "HDSDK", info);
            }
        }
        else
        {
            Debug.Log(info);
        }
    }

    public static void LogWarning(string warn)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass log = new AndroidJavaClass(LOG_CLASS_NAME))
            {
                log.CallStatic("w", "HDSDK", warn);
            }
        }
        else
        {
            Debug.LogWarning(warn);
        }
    }

    public static void LogError(string err)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass log = new AndroidJavaClass(LOG_CLASS_NAME))
            {
                log.CallStatic("e", "HDSDK", err);
            }
        }
        else
        {
            Debug.LogError(err);
        }
    }
}
