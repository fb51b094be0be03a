/*
 * Connects the game to an ad helper for rewarded videos and interstitials. On Awake it registers
 * itself with ADHelper. Each show request stores the caller's callback, and the outcome is
 * reported once through a short delayed Invoke. Helper events such as reward received, ad closed
 * and SDK ready set shared flags that decide whether the waiting callback receives true or false.
 * Several of these events also ask ADHelper to cache the next rewarded ad. It additionally reads
 * the Android device id and offers an MD5 hex helper.
 */
using System;
using MiniJSON;
using UnityEngine;

public class AdvertisementManager : UI_Singleton<AdvertisementManager>, ADInterface
{
    /// <summary>
    /// Caller's handler for the current interstitial; it is set to null after each call so a later
    /// delayed invoke finds nothing to report.
    /// </summary>
    private Action<bool> m_interstitialFinishedCallback;

    private Action<bool> m_rewardBasedVideoFinishedCallback;

    /// <summary>
    /// Becomes true once the reward for the current video has been granted; the close handlers
    /// check it so that closing after the reward does not report failure. ShowRewardBasedVideo
    /// resets it to false.
    /// </summary>
    private bool isResultRewardVideo;

    private bool m_interstitialSuccess;

    private bool m_rewardSuccess;

    /// <summary>
    /// Table id of the ad being shown, stored by ShowRewardBasedVideo and looked up in
    /// AdvertisementTable when the reward event arrives.
    /// </summary>
    private int m_adID;

    private void Awake()
    {
        // Keeps this manager alive across scene loads so that ad events arriving later still find
        // it.
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        Debug.Log("xproj unity version = " + Application.unityVersion);
        ADHelper.Init(this);
    }

    public void Start()
    {

    }

    void RequestInterstitial(bool show = true)
    {
    }

    private bool isShowRewardVideoRequest = true;

    /// <summary>
    /// Records a granted reward by marking the result as known and successful, then reports it 0.1
    /// s later through InvokeRewardCallback.
    /// </summary>
    private void RequestRewardBasedVideo(string unitID)
    {
        isResultRewardVideo = true;
        m_rewardSuccess = true;
        Invoke("InvokeRewardCallback", 0.1f);
    }

    void _showInterstitial()
    {
        // The interstitial is reported as unsuccessful after 0.1 s unless HandleInterstitialClosed
        // sets the flag to true before the delayed call runs.
        m_interstitialSuccess = false;
        Invoke("InvokeInterstitialCallback", 0.1f);
    }

    void _showRewardBasedVideo()
    {
        MRUtil.isShowAd = true;
        DH_Singleton<BuffManager>.Instance.SetBuffRemainTime();
    }

    public void ShowInterstitial(Action<bool> finishedCallback)
    {
        m_interstitialFinishedCallback = finishedCallback;
        _showInterstitial();
    }

    public void ShowRewardBasedVideo(int adID, Action<bool> finishedCallback)
    {
        // With no rewarded ad ready, the caller gets false at once and a new load is requested, so
        // a later attempt may succeed.
        bool flag = !ADHelper.HasRewardedVideo();
        if (flag)
        {
            Utils.Toast("暂无广告，稍后再试。", 1);
            ADHelper.Cache("Rewarded");
            finishedCallback(false);
        }
        else
        {
            m_adID = adID;
            m_rewardBasedVideoFinishedCallback = finishedCallback;
            // Clears the result flag for this show, so a reward or close from the previous ad
            // cannot decide this one's outcome.
            isResultRewardVideo = false;
            this.isShowRewardVideoRequest = true;
            ADHelper.ShowRewardedVideo("video");
            Debug.Log("HDSDK: ShowRewardBasedVideo====显示视频广告");
        }
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        _showInterstitial();
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        m_interstitialSuccess = true;
        base.Invoke("InvokeInterstitialCallback", 0.1f);
        CommonIndicatorManager.Hide(1);
    }

    void InvokeInterstitialCallback()
    {
        // Several handlers can schedule this method. Cancelling the remaining calls makes the
        // first one to fire the only one that reports.
        if (base.IsInvoking("InvokeInterstitialCallback"))
        {
            base.CancelInvoke("InvokeInterstitialCallback");
        }
        if (this.m_interstitialFinishedCallback != null)
        {
            this.m_interstitialFinishedCallback(this.m_interstitialSuccess);
        }
        this.m_interstitialFinishedCallback = null;
        base.Invoke("_cacheRequestInterstitial", 0.1f);
    }

    void _cacheRequestInterstitial()
    {
        if (base.IsInvoking("_cacheRequestInterstitial"))
        {
            base.CancelInvoke("_cacheRequestInterstitial");
        }
        this.RequestInterstitial(false);
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        if (this.isShowRewardVideoRequest)
        {
			this._showRewardBasedVideo();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        CommonIndicatorManager.Hide(1);
        // A close that arrives before any reward counts as a failed view.
        if (this.isResultRewardVideo == false)
        {
            this.m_rewardSuccess = false;
            base.Invoke("InvokeRewardCallback", 0.1f);
        }
    }

    void InvokeRewardCallback()
    {
        // Example: if a close schedules a failure and the reward arrives within 0.1 s,
        // m_rewardSuccess is already true when the first call fires. That call reports success and
        // cancels the second.
        if (base.IsInvoking("InvokeRewardCallback"))
        {
            base.CancelInvoke("InvokeRewardCallback");
        }
        if (this.m_rewardBasedVideoFinishedCallback != null)
        {
            // The buff timer is updated only when a caller is waiting, and before that caller
            // learns the result.
            DH_Singleton<BuffManager>.Instance.AdFinishBuffTime();
            this.m_rewardBasedVideoFinishedCallback(this.m_rewardSuccess);
        }
        this.m_rewardBasedVideoFinishedCallback = null;
        if (!this.m_rewardSuccess)
        {
            UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AdLoadFailDesc"));
        }
        GC.Collect();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Uses Unity's Android Java bridge to read Settings.Secure "android_id" through the current
    /// activity's content resolver, so it needs the Android player at runtime.
    /// </summary>
    public string GetDeviceID()
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject obj_ContentResolver = obj_Activity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass cls_Secure = new AndroidJavaClass("android.provider.Settings$Secure");
        string android_id = cls_Secure.CallStatic<string>("getString", obj_ContentResolver, "android_id");
        return android_id;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of the input with MD5 and returns the 16 hash bytes as 32 lowercase
    /// hex characters.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte is padded to two digits, for example 0x0a gives "a" and then "0a"; without
            // the padding the string would come out shorter and misaligned.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // The loop already yields exactly 32 characters, so this padding leaves the string
        // unchanged.
        return hashString.PadLeft(32, '0');
    }

    //HDSDK
    public void OnSdkInitialized(bool isSucc, string msg)
    {
        // A successful init immediately starts caching a rewarded ad; a failed one is only logged
        // and nothing is retried here.
        if (isSucc)
        {
            Debug.Log("HDSDK: OnSdkInitialized====sdk初始化成功");
            ADHelper.Cache("Rewarded");
        }
        else
        {
            Debug.Log("HDSDK: OnSdkInitialized====sdk初始化失败");
        }
    }

    //*******************************Banner
    //广告banner加载成功
    public void OnBannerAdLoaded(string adUnitId)
    {
    }

    //广告banner加载错误
    public void OnBannerAdFailed(string adUnitId, string err)
    {
    }

    //***************Interstitial
    public void OnInterstitialLoaded(string adUnitId)
    {
    }

    public void OnInterstitialDisplayed(string adUnitId)
    {
    }

    public void OnInterstitialFailed(string adUnitId, string err)
    {
    }

    public void OnInterstitialFailedToDisplay(string adUnitId, string err)
    {
    }

    public void OnInterstitialDismissed(string adUnitId)
    {
    }

    //***************************************RewardedAd
    public void OnRewardedAdLoaded(string adUnitId)
    {
        Debug.Log("HDSDK: OnRewardedAdLoaded====视频加载 " + adUnitId);
    }

    public void OnRewardedAdDisplayed(string adUnitId)
    {
    }

    public void OnRewardedAdFailed(string adUnitId, string err)
    {
        Debug.Log("HDSDK: OnRewardedAdFailed====视频加载失败 " + adUnitId);
    }

    public void OnRewardedAdFailedToDisplay(string adUnitId, string err)
    {
    }

    //获得奖励
    public void OnRewardedAdReceived(string adUnitId)
    {
        // Looks up the table entry for the id given to ShowRewardBasedVideo and passes its UnitID
        // on to RequestRewardBasedVideo.
        AdvertisementData tmpData = AdvertisementTable.GetData(m_adID);
        RequestRewardBasedVideo(tmpData.UnitID);
    }
    public void OnRewardedAdClosed(string adUnitId)
    {
        ADHelper.Cache("Rewarded");
        // Reports failure only if no reward has been granted and a caller is still waiting;
        // otherwise the reward path has already scheduled or delivered the result.
        if (!this.isResultRewardVideo && this.m_rewardBasedVideoFinishedCallback != null)
        {
            this.m_rewardSuccess = false;
            base.Invoke("InvokeRewardCallback", 0.1f);
        }
    }
    public void OnRewardedAdComplete(string adUnitId)
    {
        // Requests the next rewarded ad right after this one completes, so one is ready for the
        // next show.
        ADHelper.Cache("Rewarded");
    }
}
