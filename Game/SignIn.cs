/*
 * Allows one sign-in per calendar day. CanSignin compares today's local date, formatted yyyy-MM-dd
 * from Utils.GetWebTime, with the date stored under a per-device PlayerPrefs key. DoSignin records
 * today's date and reports through its callback whether the sign-in was accepted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignIn
{
    public static void DoSignin(System.Action<bool> callback)
    {
        if (CanSignin())
        {
            PlayerPrefs.SetString(signKey(), today());
            if (callback != null)
            {
                callback(true);
            }
        }
        else if (callback != null)
        {
            callback(false);
        }
        return;
    }

    public static bool CanSignin()
    {
        string lastDateStr = PlayerPrefs.GetString(signKey(), "");
        if (!lastDateStr.Equals(today()))
        {
            return true;
        }
        return false;
    }

    private static string signKey()
    {
        string key = SystemInfo.deviceUniqueIdentifier;
        return string.Format("sign_{0}", key);
    }

    private static string today()
    {
        System.DateTime now = Utils.GetWebTime();
        return now.ToString("yyyy-MM-dd");
    }
}
