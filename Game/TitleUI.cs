/*
 * Runs the title screen. On Start it sets the frame rate, scene state, music, logging and screen
 * sleep, builds the logo sprite and asks the server for version data. The valid flag gates
 * onClick, which loads the Game scene only once valid is true. Valid is set at once when offline
 * and also when the version request fails or returns no usable result; otherwise it follows
 * MRUtil.CheckVersion, and an update popup is shown when that check fails. Until the asynchronous
 * response arrives, taps do nothing.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class TitleUI : MonoBehaviour {

    /// <summary>
    /// Stays false while the version response is pending, and also when result is present but
    /// cannot be read as an object.
    /// </summary>
    bool valid = false;
    PopupUI m_updateAlertPopup;

    void Start()
    {
        Application.targetFrameRate =  60;

        MRUser.Scene = Scene.Title;

        SoundManager.instance.PlayBgm(
            SoundManager.SoundType.bgm, SoundManager.bgmSoundName.bgm_title.ToString(), 1.0f);

        Debug.logger.logEnabled = true;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;


        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
           // With no connection the version check is skipped and the game can be entered straight
           // away.
           valid = true;
        }
        else
        {
            MRWWW.instance.SendVersion((success, json) => {
                if (success)
                {
                    if (json != null && json.Get("success") != null && json.GetBoolean("success") && json.Get("result") != null)
                    {
                        JSONObject items = json.GetJSONObject("result");
                        if (items != null)
                        {
                            string version = null;

                            // The Windows editor reads the Android keys; on any other platform
                            // version stays null and is passed to CheckVersion as null.
                            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                if (items.Get("androidNewVersion") != null) { Debug.Log(items.GetString("androidNewVersion")); }
                                if (items.Get("androidEnableVersion") != null) { Debug.Log(items.GetString("androidEnableVersion")); version = items.GetString("androidEnableVersion"); }
                            }
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                if (items.Get("iosNewVersion") != null) { Debug.Log(items.GetString("iosNewVersion")); }
                                if (items.Get("iosEnableVersion") != null) { Debug.Log(items.GetString("iosEnableVersion")); version = items.GetString("iosEnableVersion"); }
                            }

                            // Only the enable version reaches the check; the new-version keys are
                            // just logged.
                            valid = MRUtil.CheckVersion(Config.CURRENT_GAME_VERSION, version);

                            if (!valid)
                            {
                                showUpdatePopup(version);
                            }
                        }
                    }
                    else
                    {
                        // A response without success set to true and a result is handled like a
                        // failed request, so entry is allowed.
                        valid = true;
                    }
                }
                else
                {
                    valid = true;
                }
            });
        }

        DH_Singleton<NotificationManager>.Instance.Init_Notification();
        
        UnityProxy.SetGameObjectActive(gameObject, "Title" , false);

        {
            // The logo sprite is created in code, 400 units above this object's origin, at depth
            // 1.
            var child = new GameObject();
            child.transform.SetParent(gameObject.transform);
            child.transform.localPosition = new Vector3(0, 400, 0);
            child.transform.localScale = Vector3.one;
            child.transform.localRotation = Quaternion.identity;

            var label = child.AddComponent<UISpriteExt>();
            label.AtlasName = "images/img_logo.prefab";
            label.Depth = 1;
        }
    }

    void showUpdatePopup(string version)
    {
        // Clearing the field first makes the check below always pass, so each failed version check
        // opens a new popup; the destroy callback empties the field again.
        m_updateAlertPopup = null;

        if (m_updateAlertPopup == null)
        {
            UpdateAlertPopupData data = new UpdateAlertPopupData(version);
            m_updateAlertPopup = PopupUI.ShowPopup(PopupType.UpdateAlertPopup, data, null, null, true);
            m_updateAlertPopup.onDestoryCallback = () => {
                m_updateAlertPopup = null;
            };
        }
    }

	public void onClick () {
        
        // A shown update popup is closed on every tap, whether or not entry is allowed.
        if (m_updateAlertPopup != null)
        {
            m_updateAlertPopup.HideUI();
        }

        if (valid)
        {
            if(DH_Singleton<AnalyticsManager>.Instance.isValid("title_end")) {
                DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.One, "title_end", null);
            }
            
            // LoadScene switches scenes on the next frame, so the flag set after it is already in
            // place when the Game scene starts.
            SceneManager.LoadScene("Game");
            MRUser.isEnterGame = true;
        }
    }
}
