/*
 * Connects the game to ad services run by an Android activity. Init creates a persistent
 * GameObject carrying ADNativeMessage and asks the Java side to start its ads. Every other static
 * method forwards one query or command through JNIHelper. Each method first checks the shared
 * _initialized flag and returns a fixed default until Init has run. Results come back later as
 * pipe-separated strings to OnAdMessage, which parses them and calls the ADInterface instance
 * stored by Init.
 */
using UnityEngine;

/// <summary>
/// Receives the parsed native events: err carries the third field of the native string and adUnitId
/// the fourth.
/// </summary>
public interface ADInterface
{
    void OnSdkInitialized(bool isSucc, string msg);

    void OnBannerAdLoaded(string adUnitId);
    void OnBannerAdFailed(string adUnitId, string err);


    void OnInterstitialLoaded(string adUnitId);
    void OnInterstitialDisplayed(string adUnitId);
    void OnInterstitialFailed(string adUnitId, string err);
    void OnInterstitialFailedToDisplay(string adUnitId, string err);
    void OnInterstitialDismissed(string adUnitId);


    void OnRewardedAdLoaded(string adUnitId);
    void OnRewardedAdDisplayed(string adUnitId);
    void OnRewardedAdFailed(string adUnitId, string err);
    void OnRewardedAdFailedToDisplay(string adUnitId, string err);
    void OnRewardedAdReceived(string adUnitId);
    void OnRewardedAdClosed(string adUnitId);
    void OnRewardedAdComplete(string adUnitId);
}

public class ADHelper
{
    public const string AD_TYPE_BANNER = "Banner";
    public const string AD_TYPE_INTERSTITIAL = "Interstitial";
    public const string AD_TYPE_REWARDED = "Rewarded";

    /// <summary>
    /// Set by the first Init and never cleared, so any later Init returns at once and keeps the
    /// first callback.
    /// </summary>
    private static bool _initialized = false;
    private static ADInterface _callback = null;

    /// <summary>
    /// The callback is stored before the receiver object exists and before initAds is called, so
    /// events caused by initAds find it in place. A null callback is accepted; OnAdMessage then
    /// drops every message.
    /// </summary>
    public static void Init(ADInterface callback)
    {
        if (_initialized) return;
        _initialized = true;

        _callback = callback;
        GameObject go = new GameObject();
        go.AddComponent<ADNativeMessage>();
        // UnitySendMessage routes messages by GameObject name, so this name is the address for
        // that path into OnAdMessage. DontDestroyOnLoad keeps the receiver alive across scene
        // loads.
        go.name = "_ADHelper_";
        GameObject.DontDestroyOnLoad(go);

        JNIHelper.CallStatic(JNIHelper.ACTIVITY_CLASS_NAME, "initAds");
        
    }

    /// <summary>
    /// type goes to Java unchanged; the AD_TYPE_ constants are the values this class defines for
    /// it.
    /// </summary>
    public static void Cache(string type)
    {
        if (!_initialized) return;
        JNIHelper.CallStatic(JNIHelper.ACTIVITY_CLASS_NAME, "cacheAd", type);
    }

    /// <summary>
    /// Unlike the other queries, this returns true both before Init and when the Java call throws;
    /// the exception is only logged. Off Android it returns false after Init, because JNIHelper
    /// then yields default(bool).
    /// </summary>
    public static bool IsReview()
    {
        if (!_initialized) return true;
        bool isReview = true;
        try
        {
            isReview = JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "isReview");
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
        return isReview;
    }

    /// <summary>
    /// Like the other Has/Show wrappers, this returns false before Init and always false off
    /// Android. Exceptions from the Java call are not caught here.
    /// </summary>
    public static bool HasInterstitial()
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "hasInterstitial");
    }

    public static bool ShowInterstitial(string id)
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "showInterstitial", id);
    }

    public static bool HasRewardedVideo()
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "hasRewardedVideo");
    }

    public static bool ShowRewardedVideo(string id)
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "showRewardedVideo", id);
    }

    public static bool HasBanner()
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "hasBanner");
    }

    public static bool ShowBanner(bool top)
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "showBanner", top);
    }

    public static void HideBanner(bool top)
    {
        if (!_initialized) return;
        JNIHelper.CallStatic(JNIHelper.ACTIVITY_CLASS_NAME, "hideBanner", top);
    }

    public static bool HasCrossPromotion()
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "hasCrossPromotion");
    }

    public static bool ShowCrossPromotion(float x, float y)
    {
        if (!_initialized) return false;
        return JNIHelper.CallStatic<bool>(JNIHelper.ACTIVITY_CLASS_NAME, "showCrossPromotion", x, y);
    }

    public static void HideCrossPromotion()
    {
        if (!_initialized) return;
        JNIHelper.CallStatic(JNIHelper.ACTIVITY_CLASS_NAME, "hideCrossPromotion");
    }

    private class ADNativeMessage : MonoBehaviour
    {
        /// <summary>
        /// Expects code|succ|msg|adUnitId. For example, "OnBannerAdFailed|false|timeout|unit1"
        /// becomes OnBannerAdFailed("unit1", "timeout"). Strings with fewer than four fields are
        /// dropped and extra fields are ignored. A '|' inside the message text makes its remainder
        /// the unit id.
        /// </summary>
        public void OnAdMessage(string msg)
        {
            if (_callback == null) return;
            Debug.Log("OnAdMessage = " + msg);
            AdMessage m = new AdMessage();
            string[] arr = msg.Split('|');
            if (arr.Length >= 4)
            {
                m.code = arr[0];
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                // whitespace; anything else throws FormatException out of this handler.
                m.succ = bool.Parse(arr[1]);
                m.msg = arr[2];
                m.adUnitId = arr[3];
            }
            else
            {
                return;
            }
            // Codes must match the ADInterface method names exactly; unknown codes reach default
            // and are ignored.
            switch(m.code)
            {
                case "OnSdkInitialized":
                // Only this event uses succ. The others pass msg as the error text or ignore it.
                _callback.OnSdkInitialized(m.succ, m.msg);
                break;

                case "OnBannerAdLoaded":
                _callback.OnBannerAdLoaded(m.adUnitId);
                break;

                case "OnBannerAdFailed":
                _callback.OnBannerAdFailed(m.adUnitId, m.msg);
                break;

                case "OnInterstitialLoaded":
                _callback.OnInterstitialLoaded(m.adUnitId);
                break;

                case "OnInterstitialDisplayed":
                _callback.OnInterstitialDisplayed(m.adUnitId);
                break;

                case "OnInterstitialFailed":
                _callback.OnInterstitialFailed(m.adUnitId, m.msg);
                break;

                case "OnInterstitialFailedToDisplay":
                _callback.OnInterstitialFailedToDisplay(m.adUnitId, m.msg);
                break;

                case "OnInterstitialDismissed":
                _callback.OnInterstitialDismissed(m.adUnitId);
                break;

                case "OnRewardedAdLoaded":
                _callback.OnRewardedAdLoaded(m.adUnitId);
                break;

                case "OnRewardedAdDisplayed":
                _callback.OnRewardedAdDisplayed(m.adUnitId);
                break;

                case "OnRewardedAdFailed":
                _callback.OnRewardedAdFailed(m.adUnitId, m.msg);
                break;

                case "OnRewardedAdFailedToDisplay":
                _callback.OnRewardedAdFailedToDisplay(m.adUnitId, m.msg);
                break;

                case "OnRewardedAdReceived":
                _callback.OnRewardedAdReceived(m.adUnitId);
                break;

                case "OnRewardedAdClosed":
                _callback.OnRewardedAdClosed(m.adUnitId);
                break;

                case "OnRewardedAdComplete":
                _callback.OnRewardedAdComplete(m.adUnitId);
                break;

                default:
                break;
            }
        }
    }
}
