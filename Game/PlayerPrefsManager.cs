/*
 * Keeps settings and login state in Unity PlayerPrefs behind static getters and setters. Until
 * GetPlayerPrefsData runs, each getter reads its key straight from PlayerPrefs. After it runs,
 * isGetData is set and the getters return cached static fields instead. Setters write both the
 * field and the key, so the two paths agree. RemovePlayerPrefsData deletes the keys and clears the
 * flag, and RemoveData follows it with a fresh load so the fields fall back to their defaults.
 */
using UnityEngine;
using System.Globalization;

public class PlayerPrefsManager
{
    /// <summary>
    /// Switches every cached getter between reading PlayerPrefs and returning the fields; only
    /// GetPlayerPrefsData sets it true and only RemovePlayerPrefsData sets it false.
    /// </summary>
    static bool isGetData = false;

    /// <summary>
    /// IsLangDefault treats 0 as the default language; the first load picks 0 on a Korean system
    /// and 1 otherwise.
    /// </summary>
    static int langType;
    //On(1), Off(0)
    static int musicOn;
    static int sfxOn;
    static int serverPushOn;

    /// <summary>
    /// Stays -1 until a load or the setter fills it; the getter only returns it after loading, so
    /// callers never see the -1.
    /// </summary>
    static int mPlayCount = -1;

    /// <summary>
    /// Held as a DateTime but stored as a 14-digit yyyyMMddHHmmss string; a missing key parses from
    /// a fixed default stamp in the same layout.
    /// </summary>
    static System.DateTime showTimeForAD;
    static System.DateTime showTimeForCRM;

    static bool isShowReviewPopup = false;
    static string gameVersion;

    static bool isUnzipUnitAsset;

    static int alreadyLogin = 0; //0 is first login, 1 is already logined

    static int isHighbrowLogin;

    private static string cookie = string.Empty;

    static int selectSlotNum ; //Default First

    public static bool IsShowReviewPopup
    {
        get
        {
            // Before loading this always returns false. The isShowReviewPopup key is only written,
            // by ShowReviewPopup, and loading also resets the field to false.
            if (!isGetData)
            {
                isShowReviewPopup = false;
            }

            return isShowReviewPopup;
        }
    }


    public static string GameVersion
    {
        get
        {
            if (!isGetData)
            {
                gameVersion = PlayerPrefs.GetString("gameVersion", string.Empty);
            }

            return gameVersion;
        }
    }



    public static int playCount
    {
        get
        {
            // Before loading this reads the key directly; the setter writes both field and key, so
            // either path returns the latest value.
            if (isGetData)
                return mPlayCount;
            else
                return PlayerPrefs.GetInt("PlayCount", 0);
        }
        set
        {
            mPlayCount = value;
            PlayerPrefs.SetInt("PlayCount", mPlayCount);
        }
    }

    public static bool IsUnzipUnitAsset
    {
        get
        {
            if (!isGetData)
            {
                // Stored as an int: 1 reads as true and any other value reads as false.
                isUnzipUnitAsset = (PlayerPrefs.GetInt("isUnzipUnitAsset", 0) == 1) ? true : false;
            }
            return isUnzipUnitAsset;
        }
        set
        {
            PlayerPrefs.SetInt("isUnzipUnitAsset", (value) ? 1 : 0);
            isUnzipUnitAsset = value;
        }
    }

    /// <summary>
    /// Loads every cached field once; later calls do nothing until RemovePlayerPrefsData clears
    /// isGetData. ParseExact throws if a stored time string does not match the 14-digit layout,
    /// which ends the load before the flag is set.
    /// </summary>
    public static void GetPlayerPrefsData()
    {
        if (!isGetData)
        {
            string LangType = "LangType";
            // This default applies only while the key is missing.
            int defaultValue = (Application.systemLanguage == SystemLanguage.Korean) ? 0 : 1;
            langType = PlayerPrefs.GetInt(LangType, defaultValue);
            musicOn = PlayerPrefs.GetInt("MusicOn", 1);
            sfxOn = PlayerPrefs.GetInt("SFXOn", 1);
            serverPushOn = PlayerPrefs.GetInt("serverPushOn", 1);
            mPlayCount = PlayerPrefs.GetInt("PlayCount", 0);
            // Invariant culture keeps parsing independent of the device locale.
            showTimeForAD = System.DateTime.ParseExact(PlayerPrefs.GetString("showTimeForAD", "19700101120000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            isUnzipUnitAsset = (PlayerPrefs.GetInt("isUnzipUnitAsset", 0) == 1) ? true : false;
            alreadyLogin = PlayerPrefs.GetInt("AlreadyLogin", 0);
            isHighbrowLogin = PlayerPrefs.GetInt("IsHighbrowLogin", 0);
            cookie = PlayerPrefs.GetString("Cookie", string.Empty);

            showTimeForCRM = System.DateTime.ParseExact(PlayerPrefs.GetString("showTimeForCRM", "19700101120000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            isShowReviewPopup = false;
            gameVersion = PlayerPrefs.GetString("gameVersion", string.Empty);
            selectSlotNum = PlayerPrefs.GetInt("selectSlotNum", 1);
            // Set last, so the getters keep reading PlayerPrefs until every field is filled.
            isGetData = true;
        }
    }

    /// <summary>
    /// Clears the flag without resetting the fields, so the getters go back to PlayerPrefs and now
    /// get defaults. HighbrowAT and HighbrowId are not in the list and stay stored.
    /// </summary>
    public static void RemovePlayerPrefsData()
    {
        PlayerPrefs.DeleteKey("LangType");
        PlayerPrefs.DeleteKey("MusicOn");
        PlayerPrefs.DeleteKey("SFXOn");
        PlayerPrefs.DeleteKey("PlayCount");
        PlayerPrefs.DeleteKey("showTimeForAD");
        PlayerPrefs.DeleteKey("isUnzipUnitAsset");
        PlayerPrefs.DeleteKey("AlreadyLogin");
        PlayerPrefs.DeleteKey("IsHighbrowLogin");
        PlayerPrefs.DeleteKey("Cookie");
        PlayerPrefs.DeleteKey("serverPushOn");
        PlayerPrefs.DeleteKey("selectSlotNum");

        PlayerPrefs.DeleteKey("showTimeForCRM");
        PlayerPrefs.DeleteKey("isShowReviewPopup");
        PlayerPrefs.DeleteKey("gameVersion");
        isGetData = false;
    }

    public static void SaveGameVersion()
    {
        // After this, GameVersion returns Config.CURRENT_GAME_VERSION whether or not the cache is
        // loaded.
        gameVersion = Config.CURRENT_GAME_VERSION;
        PlayerPrefs.SetString("gameVersion", gameVersion);
    }

    public static void ShowReviewPopup()
    {
        PlayerPrefs.SetInt("isShowReviewPopup", 1);
        isShowReviewPopup = true;
    }

    public static System.DateTime GetShowTimeForCRM()
    {
        return isGetData ? showTimeForCRM : System.DateTime.ParseExact(PlayerPrefs.GetString("showTimeForCRM", "19700101120000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

    public static void SetShowTimeForCRM(System.DateTime showTIme)
    {
        showTimeForCRM = showTIme;
        // Saved in the same 14-digit layout that the getters parse.
        PlayerPrefs.SetString("showTimeForCRM", showTIme.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    public static int GetSelectSlotNumber()
    {
        return isGetData ? selectSlotNum : PlayerPrefs.GetInt("selectSlotNum", 1);
    }

    public static void SetSelectSlotNumber(int slotNumber)
    {
        selectSlotNum = slotNumber;
        PlayerPrefs.SetInt("selectSlotNum", selectSlotNum);
    }

    public static System.DateTime GetShowTimeForAD()
    {
        return isGetData ? showTimeForAD : System.DateTime.ParseExact(PlayerPrefs.GetString("showTimeForAD", "19700101120000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }
    public static void SetShowTimeForAD(System.DateTime showTIme)
    {
        showTimeForAD = showTIme;
        PlayerPrefs.SetString("showTimeForAD", showTIme.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Always reads the key and ignores the cache; it falls back to 0, not to the system-language
    /// default used at load.
    /// </summary>
    public static int GetLang()
    {
        return PlayerPrefs.GetInt("LangType", 0);
    }

    public static bool IsLangDefault()
    {
        return isGetData ? (langType == 0) : (0 == PlayerPrefs.GetInt("LangType", 0));
    }

    public static void ToggleLang()
    {
        // Flips between 0 and 1: a stored 0 becomes 1, and any other value becomes 0.
        langType = IsLangDefault() ? 1 : 0;
        PlayerPrefs.SetInt("LangType", langType);
    }


    public static void SetLangType(int langType)
    {
        PlayerPrefs.SetInt("LangType", langType);
        PlayerPrefsManager.langType = langType;
    }

    public static bool IsOnMusic()
    {
        return isGetData ? (musicOn == 1) : (PlayerPrefs.GetInt("MusicOn", 1) == 1);
    }

    public static bool IsOnServerPush()
    {
        return isGetData ? (serverPushOn == 1) : (PlayerPrefs.GetInt("serverPushOn", 1) == 1);
    }

    public static void SetServerPush(bool isON)
    {
        serverPushOn = isON ? 1 : 0;
        PlayerPrefs.SetInt("serverPushOn", serverPushOn);
    }

    /// <summary>
    /// Stores the flipped flag first, then calls SoundManager.ChangeVolum.
    /// </summary>
    public static void ToggleMusic()
    {
        SetMusicOn(!IsOnMusic());
        SoundManager.instance.ChangeVolum();
    }

    public static void SetMusicOn(bool isON)
    {
        musicOn = isON ? 1 : 0;
        PlayerPrefs.SetInt("MusicOn", musicOn);
    }

    public static bool IsOnSFX()
    {
        return isGetData ? (sfxOn == 1) : (PlayerPrefs.GetInt("SFXOn", 1) == 1);
    }

    public static void ToggleSound()
    {
        SetSFXOn(!IsOnSFX());
        SoundManager.instance.ChangeVolum();
    }

    public static void SetSFXOn(bool isON)
    {
        sfxOn = isON ? 1 : 0;
        PlayerPrefs.SetInt("SFXOn", sfxOn);
    }

    public static string GetUniqueID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
    public static bool IsAlreadyLogin()
    {
        return isGetData ? (alreadyLogin == 1) : (PlayerPrefs.GetInt("AlreadyLogin", 0) == 1);
    }
    public static bool IsHighbrowLogin()
    {
        return isGetData ? (isHighbrowLogin == 1) : (PlayerPrefs.GetInt("IsHighbrowLogin", 0) == 1);
    }

    public static void SetAlreadyLogin()
    {
        PlayerPrefs.SetInt("AlreadyLogin", 1);
        alreadyLogin = 1;
    }
    public static void ResetAlreadyLogin()
    {
        PlayerPrefs.SetInt("AlreadyLogin", 0);
        alreadyLogin = 0;
    }

    /// <summary>
    /// Records which login path succeeded, then marks the device as logged in; with no argument it
    /// records a Highbrow login.
    /// </summary>
    public static void LoginSuccess(bool highbrowLogin = true)
    {
        isHighbrowLogin = highbrowLogin ? 1 : 0;
        PlayerPrefs.SetInt("IsHighbrowLogin", isHighbrowLogin);
        SetAlreadyLogin();
    }

    /// <summary>
    /// Read fresh on every call, never cached; returns an empty string when the key was never set.
    /// </summary>
    public static string GetHighbrowAT()
    {
        string KEY = "HighbrowAT";

        string highbrowAT = string.Empty;
        if (PlayerPrefs.HasKey(KEY))
            highbrowAT = PlayerPrefs.GetString(KEY);

        return highbrowAT;
    }

    public static void SetHighbrowAT(string highbrowAT)
    {
        string KEY = "HighbrowAT";

        PlayerPrefs.SetString(KEY, highbrowAT);
    }

    public static string GetHighbrowId()
    {
        string KEY = "HighbrowId";

        string highbrowID = string.Empty;
        if (PlayerPrefs.HasKey(KEY))
            highbrowID = PlayerPrefs.GetString(KEY);

        return highbrowID;
    }

    public static void SetHighbrowId(string highbrowId)
    {
        string KEY = "HighbrowId";
        PlayerPrefs.SetString(KEY, highbrowId);
    }

    public static void SetCookieInfo( string s)
    {
        cookie = s;
        PlayerPrefs.SetString("Cookie", cookie);
    }

    public static string GetCookieInfo()
    {
        return isGetData ? cookie : PlayerPrefs.GetString("Cookie", string.Empty);
    }

    /// <summary>
    /// True for any stored cookie except the empty string, which is also what a missing key
    /// returns.
    /// </summary>
    public static bool isValidCookieInfo()
    {
        return string.Empty != GetCookieInfo();
    }

    /// <summary>
    /// Wipes the keys and reloads at once, leaving the cache full of defaults: music and SFX on,
    /// play count 0, slot 1.
    /// </summary>
    public static void RemoveData()
    {
        RemovePlayerPrefsData();
        GetPlayerPrefsData();
    }
}
