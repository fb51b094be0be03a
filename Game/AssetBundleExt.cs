using UnityEngine;

public class AssetBundleExt
{
    private static AssetBundle _extBundle = null;
    private static string _extBundleName = "exres.ab";

    private static void LoadBundle(System.Action<AssetBundle> cb)
    {
        GameObject obj = new GameObject();
        obj.name = "_ExtBundleLoader_";
        ExtBundleLoader comp = obj.AddComponent<ExtBundleLoader>();
        comp.doLoad((bundle) =>
        {
            Debug.Log("Load ext bundle finish");
            GameObject.Destroy(obj);
            if (bundle != null)
            {
                // Only a non-null result replaces the cache, so a failed load keeps any earlier
                // bundle.
                if (_extBundle != bundle)
                {
                    _extBundle = bundle;
                }                
            }
            if (cb != null) cb(bundle);
        });
    }

    /// <summary>
    /// Starts a load only when nothing is cached, then logs every asset name in the bundle. It
    /// returns before loading finishes.
    /// </summary>
    public static void Init()
    {
        if (_extBundle == null)
        {
            LoadBundle((bundle) => {
                if (bundle == null) return;
                string[] assets = bundle.GetAllAssetNames();
                foreach (string s in assets)
                {
                    Debug.Log("===>" + s);
                }
            });
        }
    }

    public static void LoadAsset<T>(string name, System.Action<T> cb)
    {
        if (_extBundle == null)
        {
            LoadBundle((bundle) => {
                LoadAsset<T>(bundle, name, cb);
            });
            return;
        }
        LoadAsset<T>(_extBundle, name, cb);
    }

    public static void LoadAsset<T>(AssetBundle bundle, string name, System.Action<T> cb)
    {
        if (bundle == null)
        {
            Debug.Log("Ext asset not found: bundle = null");
            return;
        }
        // Assets are looked up by full project path; for example, name "bg.png" becomes
        // "Assets/extres/bg.png". A missing bundle or asset only logs, and cb is not called.
        Object obj = bundle.LoadAsset("Assets/extres/" + name);
        if (obj == null)
        {
            Debug.Log("Ext asset not found: name = " + name);
            return;
        }
        // The cast through object throws InvalidCastException when the loaded object is not a T.
        T asset = (T)(object)obj;
        if (cb != null)
        {
            cb(asset);
        }
    }

    /// <summary>
    /// Shared by all loader instances. A request arriving while it is true polls once per frame and
    /// then receives _extBundle, which stays null if that load failed.
    /// </summary>
    private static bool _loading = false;
    private class ExtBundleLoader : MonoBehaviour
    {
        public void doLoad(System.Action<AssetBundle> cb)
        {
            StartCoroutine(load(cb));
        }

        private System.Collections.IEnumerator load(System.Action<AssetBundle> cb)
        {
            if (!_loading)
            {
                _loading = true;
                string url;
                if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
                {
                    url = Application.streamingAssetsPath + "/" + _extBundleName;
                }
                else
                {
                    url = "file://" + Application.streamingAssetsPath + "/" + _extBundleName;
                }
                Debug.Log("Ext bundle path = " + url);
                WWW www = new WWW(url);
                yield return www;
                if (www.isDone && www.error == null)
                {
                    AssetBundle bundle = www.assetBundle;
                    if (bundle != null)
                    {
                        if (cb != null) cb(bundle);
                    }
                    else
                    {
                        if (cb != null) cb(null);
                    }
                }
                else
                {
                    if (cb != null) cb(null);
                }
                www.Dispose();
                // Waiters are released only after the first caller's callback has run and the
                // cache has been set.
                _loading = false;
                yield break;
            }
            while (_loading)
            {
                yield return null;
            }
            if (cb != null) cb(_extBundle);
        }
    }
}
