using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 자원 관리자
/// </summary>
public class ResourcesManager
{  
    /// <summary>
    /// 캐싱되고 있는 Asset 리소스
    /// </summary>
    private static Dictionary<AssetManager.AssetBundleType, Dictionary<string, object>> m_cachedAsset = new Dictionary<AssetManager.AssetBundleType, Dictionary<string, object>>();
    public static Dictionary<AssetManager.AssetBundleType, Dictionary<string, object>> cachedAsset { get { return m_cachedAsset; } }

    /// <summary>
    /// UnityEngine.Resources.Load 기반의 Atlas를 로드한다
    /// </summary>
    /// <param name="atlasName">File name without extension.</param>
    public static UIAtlas LoadAtlas(string atlasName)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Atlas/{0}", atlasName);

        return UnityEngine.Resources.Load(sb.ToString(), typeof(UIAtlas)) as UIAtlas;
    }

    /// <summary>
    /// Atlas 로드와 텍스처 로드 단계를 분리해서 사용할 필요가 있을 때.
    /// </summary>
    /// <param name="atlasName"></param>
    public static void LoadAtlasTexture(string atlasName)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Atlas/{0}", atlasName);

        var mat =  Util.LoadTexture(sb.ToString(), sb.ToString());
        
        UIAtlas ui = LoadAtlas(atlasName);
        if (ui != null)
        {
            ui.spriteMaterial = mat;
        }
    }

    /// <summary>
    /// Atlas 로드와 텍스처 로드 단계를 분리해서 사용할 필요가 있을 때.
    /// </summary>
    /// <param name="atlasName"></param>
    public static void UnloadAtlasTexture(string atlasName)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("Atlas/{0}", atlasName);

        Util.UnloadTexture(sb.ToString(), sb.ToString());
    }

    /// <summary>
    /// AssetBundle 인덱스에 등록된 Asset리소스를 가져옴. AssetKey는 AssetType과 같은 리소스 그룹명으로 간주
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetType"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T LoadAsset<T>(AssetManager.AssetBundleType assetType, string path)
    {
        T result = LoadAsset<T>(assetType, assetType.ToString(), path);

        return result;
    }

    /// <summary>
    /// AssetBundle 인덱스에 등록된 Asset리소스를 가져옴
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetType"></param>
    public static T LoadAsset<T>(AssetManager.AssetBundleType assetType, string assetKey, string path)
    {
        string key = path.Replace('\\', '/');
        object asset = null;

        if (m_cachedAsset.ContainsKey(assetType) && m_cachedAsset[assetType] != null && m_cachedAsset[assetType].ContainsKey(key) && m_cachedAsset[assetType][key] != null)
        {
            asset = m_cachedAsset[assetType][key];
        }
        else if (assetType == AssetManager.AssetBundleType.Prefab_Unit && (asset = AssetManager.GetUnitAsset<T>(assetKey, path)) != null)
        {
            if (!m_cachedAsset.ContainsKey(assetType))
            {
                m_cachedAsset.Add(assetType, new Dictionary<string, object>());
            }

            if (!m_cachedAsset[assetType].ContainsKey(key))
            {
                m_cachedAsset[assetType].Add(key, asset);
            }
            else
            {
                m_cachedAsset[assetType][key] = asset;
            }
        }
        else if (assetType != AssetManager.AssetBundleType.None && (asset = AssetManager.GetAsset<T>(assetType, path)) != null)
        {
            if (!m_cachedAsset.ContainsKey(assetType))
            {
                m_cachedAsset.Add(assetType, new Dictionary<string, object>());
            }

            if (!m_cachedAsset[assetType].ContainsKey(key))
            {
                m_cachedAsset[assetType].Add(key, asset);
            }
            else
            {
                m_cachedAsset[assetType][key] = asset;
            }
        }
        else
        {
            asset = UnityEngine.Resources.Load(key, typeof(T));

            if (asset != null)
            {
                if (!m_cachedAsset.ContainsKey(assetType))
                {
                    m_cachedAsset.Add(assetType, new Dictionary<string, object>());
                }

                if (!m_cachedAsset[assetType].ContainsKey(key))
                {
                    m_cachedAsset[assetType].Add(key, asset);
                }
                else
                {
                    m_cachedAsset[assetType][key] = asset;
                }
            }
        }

        return (T)asset;
    }

    /// <summary>
    /// 캐싱된 리소스가 number보다 크거나 같으면 캐싱된 레퍼런스를 정리하고 true를 반환한다.
    /// </summary>
    /// <returns></returns>
    public static bool CleanCachedOverNumberOf(AssetManager.AssetBundleType assetType, int number)
    {
        if (m_cachedAsset.ContainsKey(assetType) && m_cachedAsset[assetType].Count >= number)
        {
            if (assetType == AssetManager.AssetBundleType.Prefab_Unit)
            {
                AssetManager.UnloadAssetBundle(assetType, false);
            }

            m_cachedAsset[assetType].Clear();

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 캐싱된 리소스를 정리한다.
    /// </summary>
    /// <param name="assetType"></param>
    public static void CleanCached(AssetManager.AssetBundleType assetType)
    {
        AssetManager.AssetBundleType start = AssetManager.AssetBundleType.None;
        AssetManager.AssetBundleType end = AssetManager.AssetBundleType.None;

        switch (assetType)
        {
            case AssetManager.AssetBundleType.Particle:
                start = AssetManager.AssetBundleType.Particle;
                end = AssetManager.AssetBundleType.Prefab;
                break;

            case AssetManager.AssetBundleType.Prefab:
                start = AssetManager.AssetBundleType.Prefab;
                end = AssetManager.AssetBundleType.Texture;
                break;

            case AssetManager.AssetBundleType.Texture:
                start = AssetManager.AssetBundleType.Texture;
                end = AssetManager.AssetBundleType.OutOfIndex;
                break;          

            case AssetManager.AssetBundleType.None:
                start = AssetManager.AssetBundleType.None;
                end = AssetManager.AssetBundleType.OutOfIndex;
                break;

            default:
                start = assetType;
                end = assetType;
                break;
        }

        if (start == end)
        {
            if (m_cachedAsset.ContainsKey(assetType))
            {
                m_cachedAsset[assetType].Clear();
            }
            AssetManager.UnloadAssetBundle(assetType, false);
        }
        else
        {
            for (AssetManager.AssetBundleType at = start; at < end; at++)
            {
                if (m_cachedAsset.ContainsKey(at))
                {
                    m_cachedAsset[at].Clear();
                }
                AssetManager.UnloadAssetBundle(at, false);
            }           
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect(0, System.GCCollectionMode.Forced);
    }

#if UNITY_EDITOR
    public static void DebugPrint()
    {
    }
#endif
}
