/*
 * Singleton kept alive across scene loads by DontDestroyOnLoad. It exposes deep link handlers and
 * static login and event entry points.
 */
using UnityEngine;

public class AdBrixRmManager : UI_Singleton<AdBrixRmManager>
{
    #region override

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    #endregion

    #region functions

    public void HandleDidReceiveDeeplink(string deepLink)
    {
    }

    public void HandleDidReceiveDeferredDeeplink(string deferredDeeplink)
    {
    }

    public static void login()
    {
    }

    public static void Event(string s)
    {
    }

    public static void Event(string s, int v)
    {
    }

    #endregion
}
