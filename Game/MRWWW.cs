/*
 * Runs this game's HTTP requests to its server through one scene-persistent MRWWW, created on
 * first use from a loaded prefab. Send checks network reachability, the USE_WWW flag and
 * game-services sign-in, then _send builds an encrypted body and GetTest posts it and decodes the
 * reply. The loading indicator shown in Send is hidden on every failure branch or when the request
 * finishes. Every result reaches the caller as (success, JSON) through a callback. SendVersion and
 * GetServerTime report failure at once without any request.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class MRWWW : MonoBehaviour
{
    private bool isInit = false;
    /// <summary>
    /// Set only by CreateInstance; the instance property creates it lazily on first read.
    /// </summary>
    private static MRWWW s_instance;

    public static MRWWW instance
    {
        get
        {
            if (s_instance == null)
            {
                CreateInstance();
            }
            return s_instance;
        }
    }

    public static void CreateInstance()
    {
        if (s_instance == null)
        {
            GameObject pinObj = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.None, "MR/MRWWW");
            GameObject pinSpriptObj = (GameObject)Instantiate(pinObj);
            s_instance = pinSpriptObj.GetComponent<MRWWW>();
        }
    }

    void Awake()
    {
        // Keeps the object across scene loads, so running coroutines and pending Invoke calls
        // survive a scene change.
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void init()
    {
        if (isInit == false)
        {
            isInit = true;
        }
    }
    
    /// <summary>
    /// Reports failure to a non-null callback at once; a null callback means nothing happens.
    /// </summary>
    public void SendVersion(Action<bool, JSONObject> callback)
    {
        if (callback == null)
            return;

        callback(false, null);
    }

    /// <summary>
    /// Returns true once a request is started or sign-in is pending, so the callback can still get
    /// false later. With no network it returns false and shows an alert without calling the
    /// callback.
    /// </summary>
    public bool Send(string URL, Dictionary<string, object> paramData, Action<bool, JSONObject> callback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UI_Singleton<AlertManager>.Instance.Show(AlertType.Normal, LangPack.Get("WarningNetworkConnectDesc")); // 네트워크와 연결 상태를 확인해주시기 바랍니다.
            return false;
        }

        if (Config.USE_WWW == false)
        {
            if (callback != null) callback(false, null);
            return false;
        }

        // Shown here and hidden on each failure branch below, or when GetTest finishes.
        CommonIndicatorManager.Show();
        if (NPBinding.GameServices.IsAvailable())
        {
            if (NPBinding.GameServices.LocalUser.IsAuthenticated == false) {
                NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
                    if (_success) {
                        Debug.Log("Sign-In Successfully");
                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                        this._send(URL, paramData, callback);
                    } else {
                        Debug.Log("Sign-In Failed with error " + _error);
                        CommonIndicatorManager.Hide();
                        if (callback != null) callback(false, null);
                    }
                    NPBinding.GameServices.LocalUser.Authenticate(null);
                });
            } else {
                this._send(URL, paramData, callback);
            }

            return true;
        }
        else
        {
            CommonIndicatorManager.Hide();
            if (callback != null) callback(false, null);
            return false;
        }
    }

    private void _send(string URL, Dictionary<string, object> paramData, Action<bool, JSONObject> callback)
    {
        // Copies the caller's dictionary so the keys added below don't change it; Dictionary.Add
        // throws if the caller already supplied "game".
        paramData = paramData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(paramData);

        paramData.Add("game", Config.GAME_NAME);
        // A caller-supplied uid takes precedence; otherwise the signed-in user's identifier is
        // added.
        if (paramData.ContainsKey("uid") == false && NPBinding.GameServices.LocalUser.IsAuthenticated) {
            paramData.Add("uid", NPBinding.GameServices.LocalUser.Identifier);
        }

        string data = JSONObject.Serialize(paramData);
        var encodingData = new byte[0];
        if (data != string.Empty)
        {
            encodingData = System.Text.Encoding.UTF8.GetBytes(data);
        }
        // 암호화 위해 json data 를 utf-8 문자열 변환 (암호화는 숫자의 배열로 들어오기 때문)
        encodingData = System.Text.Encoding.UTF8.GetBytes(Convert.ToBase64String(Aes.Encrypt(encodingData)));

        StartCoroutine(GetTest(URL, encodingData, callback));
    }

    IEnumerator GetTest(string URL, byte[] data, Action<bool, JSONObject> callback)
    {
        Debug.Log(" http = " + URL);

        WWWForm form = new WWWForm();
        var headers = (Dictionary<string, string>) form.headers;
        headers["Content-Type"] = "application/json";
        // Passing body data makes WWW send a POST to BASE_URL plus the relative URL.
        var www = new WWW(Config.BASE_URL + URL, data, headers);

        while(www.isDone == false)
        {
            yield return null;
        }
        CommonIndicatorManager.Hide();
        // On a transport error the callback gets false, and the alert runs through Invoke with
        // zero delay.
        if (www.error != null)
        {
            Debug.LogError("web.error=" + www.error);
            www.Dispose();
            if (callback != null) callback(false, null);
            Invoke("AlertServerConnectError", 0.0f);
            yield break;
        }

        var decriptData = (byte[])null;
        var responseString = www.text;
        www.Dispose();
        // Checked once; if the reply isn't valid Base64, every decode stage below throws and the
        // callback gets (false, null).
        var isValid = responseString.IsValidBase64String();
        try 
        {
            // Decoding tries AES with the Default type, then the Simple type, and last passes the
            // text through Base64Decode.
            if (isValid == false) {
                throw new Exception();
            }

            if (Aes.Decrypt(Convert.FromBase64String(responseString), Aes.Type.Default, out decriptData) == false)// 복호화
                throw new Exception();

            responseString = System.Text.Encoding.UTF8.GetString(decriptData);
        }
        catch
        {
            try
            {
                if (isValid == false) {
                    throw new Exception();
                }

                if (Aes.Decrypt(Convert.FromBase64String(responseString), Aes.Type.Simple, out decriptData) == false)// 복호화
                    throw new Exception();
                
                responseString = System.Text.Encoding.UTF8.GetString(decriptData);
            }
            catch
            {
                if (isValid == false) {
                    if (callback != null) callback(false, null);
                    yield break;
                }

                responseString = responseString.Base64Decode();
            }
        }

        // The callback gets true whenever the reply was decoded, without checking what the JSON
        // holds.
        JSONObject json = new JSONObject(responseString);
        if (callback != null) callback(true, json);
    }

    public void AlertServerConnectError()
    {
        // Clears other queued calls of this alert so only this one shows.
        if (IsInvoking("AlertServerConnectError"))
            CancelInvoke("AlertServerConnectError");
        UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, "서버와 연결 상태를 확인해주세요."); // 서버와 연결 상태를 확인해주세요.
    }

    /// <summary>
    /// Adds Unix seconds to the 1970 epoch; ToLocalTime treats that Unspecified value as UTC. For
    /// example, 86400 gives 2 January 1970 00:00 UTC, shifted to the local zone.
    /// </summary>
    public static DateTime ToDateTime(double timestamp)
    {
        var time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        time = time.AddSeconds(timestamp);

        var strTime = time.ToLocalTime();

        return strTime;
    }

    /// <summary>
    /// Reports failure to a non-null callback without any request.
    /// </summary>
    public void GetServerTime(Action<bool> callback)
    {
        if (callback == null)
            return;

        callback(false);
    }


    public void GetGeoIP(Action<bool, string> callback)
    {
        StartCoroutine(getGeoIP(callback));
    }

    IEnumerator getGeoIP(Action<bool, string> callback)
    {
        WWW www = new WWW("http://ip2c.org/self");

        while(www.isDone == false)
        {
            // Checks completion every 0.1 seconds instead of every frame.
            yield return new WaitForSeconds(0.1f);
        }

        if (callback != null)
            callback(www.text.Length > 1, www.text);
        www.Dispose();
    }
}
