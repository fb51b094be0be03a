/*
 * Wraps Unity's AndroidJavaClass and AndroidJavaObject calls so callers can invoke Java methods on
 * any platform. Off Android the calls do nothing and the typed variants return default(T).
 * AdMessage is the plain holder that OnAdMessage fills from one parsed native string.
 */
using UnityEngine;

public class AdMessage
{
    public string code { get; set; }
    public bool succ { get; set; }
    public string msg { get; set; }
    public string adUnitId { get; set; }
}

public class JNIHelper
{
    public const string ACTIVITY_CLASS_NAME = "com.beltavik.game.GameMainActivity";

    public static void CallStatic(string className, string methodName, params System.Object[] args)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using block disposes the Java class reference after each call, so nothing is
            // kept between calls.
            using (AndroidJavaClass clazz = new AndroidJavaClass(className))
            {
                clazz.CallStatic(methodName, args);
            }
        }
    }

    /// <summary>
    /// With T = bool this yields false off Android, which is what the ad queries report in the
    /// editor.
    /// </summary>
    public static T CallStatic<T>(string className, string methodName, params System.Object[] args)
    {
        T obj = default(T);
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass clazz = new AndroidJavaClass(className))
            {
                obj = clazz.CallStatic<T>(methodName, args);
            }
        }
        return obj;
    }

    /// <summary>
    /// ins must be an AndroidJavaObject; on Android any other type throws InvalidCastException.
    /// </summary>
    public static void Call(string className, string methodName, object ins, params System.Object[] args)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ((AndroidJavaObject)ins).Call(methodName, args);
        }
    }

    public static T Call<T>(string className, string methodName, object ins, params System.Object[] args)
    {
        T obj = default(T);
        if (Application.platform == RuntimePlatform.Android)
        {
            obj = ((AndroidJavaObject)ins).Call<T>(methodName, args);
        }
        else
        {
            return default(T);
        }
        return obj;
    }

}
