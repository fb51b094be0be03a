/*
 * Downloads, caches on disk and loads Unity asset bundles through one persistent component.
 * LoadAsset queues an AssetBundleRef. DownRequestProgress runs one downloadAssetBundle coroutine
 * at a time, and each successful run starts the next queued item. The coroutine reuses a cached
 * file when its MD5 matches the ref's version and otherwise downloads it. It then records the file
 * path in m_assets, or, for the unit archive, extracts it and records each unit bundle in
 * m_unitAssets. GetAsset and GetUnitAsset later open those bundles from disk by lowercased name
 * and load assets from them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Linq.Expressions;

public class AssetManager : MonoBehaviour {
    public static bool useEncrypt = true;

    /// <summary>
    /// Receives a progress fraction from 0 to 1 while downloading, or the final status on
    /// completion: 1 success, 0 download error, -1 stall timeout.
    /// </summary>
    public delegate void CallBack(object result);

    /// <summary>
    /// The type-based UnloadAssetBundle builds its ranges from this declaration order, with
    /// OutOfIndex as the end marker. Lookups by type use the lowercased name, e.g. Texture_Skill is
    /// looked up as "texture_skill".
    /// </summary>
    public enum AssetBundleType {
        None,
        Sound,
        Particle,
        Prefab,
        Prefab_Unit,
        Texture,
        Texture_Thumbnail,
        Texture_Skill,
        Texture_Stage,
        OutOfIndex
    }

    public enum AssetType {
        Table = 0,
        AssetBundle = 1,
    }

    /// <summary>
    /// Describes one downloadable file: the URL to fetch, the MD5 its cached copy must match, and
    /// the disk file its bundle is read from once the download coroutine sets path.
    /// </summary>
    public class AssetBundleRef {

        public AssetBundle assetBundle;

        public AssetType assetType { get; set; }
        public string assetName { get; set; }
        public string path;
        public string version { get; private set; }
        public string strUrl { get; private set; }

        public CallBack progress;
        public CallBack complete;

        public bool loaded {
            get {
                return assetBundle != null;
            }
        }

        public AssetBundleRef(AssetType assetType, string assetName, string strUrl, string version) {
            this.assetType = assetType;
            this.assetName = assetName;
            this.strUrl = strUrl;
            this.version = version;
        }

        /// <summary>
        /// Reads the whole file at path into memory and builds the bundle from those bytes. path
        /// must already be set by the download coroutine. The bundle stays cached in assetBundle,
        /// so repeated calls reuse it.
        /// </summary>
        public AssetBundle LoadAssetBundle() {
            if(!loaded) {
                FileStream stream = File.OpenRead(path);
                byte[] binary = new byte[stream.Length];
                stream.Read(binary, 0, (int)stream.Length);
                stream.Close();

                assetBundle = AssetBundle.LoadFromMemory(binary);
            }
            return assetBundle;
        }

        /// <summary>
        /// Clearing the field after Unload makes loaded false again, so the next LoadAssetBundle
        /// rereads the file from disk.
        /// </summary>
        public void UnloadAssetBundle(bool unloadAllLoadedObjects = false) {
            if(loaded) {
                assetBundle.Unload(unloadAllLoadedObjects);
                assetBundle = null;
            }
        }

    }

    #region singleton
    static AssetManager s_instance;
    /// <summary>
    /// Uses an existing AssetManager found in the scene, otherwise creates a GameObject named
    /// AssetManager to host a new one. OnDestroy clears the cached reference so this lookup runs
    /// again.
    /// </summary>
    public static AssetManager Instance {
        get {
            if(s_instance == null) {
                s_instance = FindObjectOfType(typeof(AssetManager)) as AssetManager;
                if(s_instance == null) {
                    s_instance = new GameObject("AssetManager").AddComponent<AssetManager>();
                }
            }
            return s_instance;
        }
    }
    #endregion

    /// <summary>
    /// Regular bundles keyed by assetName, filled only by a successful download or a valid cache
    /// hit.
    /// </summary>
    private Dictionary<string, AssetBundleRef> m_assets = new Dictionary<string, AssetBundleRef>();
    /// <summary>
    /// Bundles extracted from the unit archive, keyed by file name up to its first dot.
    /// </summary>
    private Dictionary<string, AssetBundleRef> m_unitAssets = new Dictionary<string, AssetBundleRef>();
    private Queue<AssetBundleRef> m_assetDownQueue = new Queue<AssetBundleRef>();
    private string m_assetPath;
    private bool m_isDownloading;

    void Awake() {
        DontDestroyOnLoad(this);

        m_assetPath = Application.temporaryCachePath + "/Assets/";
        if(!System.IO.Directory.Exists(m_assetPath)) {
            System.IO.Directory.CreateDirectory(m_assetPath);
        }
    }

    /// <summary>
    /// Starts the next queued request only when no download is running. downloadAssetBundle sets
    /// m_isDownloading on its first line, which StartCoroutine runs at once, so a second call in
    /// the same frame sees the flag and returns.
    /// </summary>
    public void DownRequestProgress(float waitingTime) {
        lock(this) {
            if(m_isDownloading == false && m_assetDownQueue.Count > 0) {
                StartCoroutine(downloadAssetBundle(m_assetDownQueue.Dequeue(), waitingTime));
            }
        }
    }

    /// <summary>
    /// Names already in m_assets complete at once with 1 and are not fetched again. Otherwise the
    /// ref joins the queue; if a download is running, it waits until a successful run chains to it.
    /// Callbacks are stored on the ref, so reusing the same ref replaces them.
    /// </summary>
    public static void LoadAsset(AssetManager.AssetBundleRef assetBundleRef,
            AssetManager.CallBack progress, AssetManager.CallBack complete, float waitingTime = 30.0f) {

        assetBundleRef.progress = progress;
        assetBundleRef.complete = complete;

        if(Instance.m_assets.ContainsKey(assetBundleRef.assetName)) {
            if(assetBundleRef.complete != null) {
                complete(1);
            }
        } else {
            Instance.m_assetDownQueue.Enqueue(assetBundleRef);
            Instance.DownRequestProgress(waitingTime);
        }
    }

    void OnGUI() {
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();
    }

    public IEnumerator downloadAssetBundle(AssetBundleRef assetRef, float waitingTime) {
        m_isDownloading = true;

        float lastProgress = 0;
        float timeCount = 0;
        bool waiting = false;
        int completeValue = 0;
        bool isExist = true;

        StringBuilder downPath = new StringBuilder();
        downPath.Append(m_assetPath);
        downPath.Append(assetRef.assetName);
        // The lang table is treated as a Table, so its path gets no extension. AssetBundle names
        // containing prefab_unit get .zip and all others .unity3d, e.g. "sound" becomes
        // m_assetPath + "sound.unity3d".
        if(assetRef.assetName == "lang") {
            assetRef.assetType = AssetType.Table;
        }
        if (assetRef.assetType == AssetType.AssetBundle) {
            if( assetRef.assetName.Contains("prefab_unit") == false ) {
                downPath.Append(".unity3d");
            } else {
                downPath.Append(".zip");
            }
        }

        if (File.Exists(downPath.ToString()) == false) {
            isExist = false;
        } else if (Util.MD5File(downPath.ToString()) != assetRef.version) {
            File.Delete(downPath.ToString());

            if( assetRef.assetName == "prefab_unit" )
            {
                PlayerPrefsManager.IsUnzipUnitAsset = false;

                var sourcePath = System.IO.Path.Combine( m_assetPath, assetRef.assetName );
                if( System.IO.Directory.Exists(sourcePath) == true )
                {
                    var files = System.IO.Directory.GetFiles( sourcePath );
                    for( var i=0; i<files.Length; ++i )
                    {
                        System.IO.File.Delete( files[i] );
                    }

                    files = null;
                }       
                sourcePath = null;
            }

            isExist = false;
        }

        if (isExist == false) {
            var url = assetRef.strUrl;

            // A random query parameter makes each request URL distinct. It is joined with & when
            // the URL already has a query string, and with ? otherwise.
            if (url.Contains("?")) {
                url = url + "&rnd=" + Util.Rand();
            } else {
                url = url + "?rnd=" + Util.Rand();
            }

            var www = new WWW(url);

            while (!( www.isDone )) {
                if (assetRef.progress != null) {
                    assetRef.progress(www.progress);
                }

                // The stall timer resets whenever progress moves and adds frame time while
                // progress stays still. E.g. with waitingTime 30, a download stuck at 0.4 for over
                // 30 seconds breaks out with waiting set.
                if (lastProgress != www.progress) {
                    lastProgress = www.progress;
                    timeCount = 0;
                } else {
                    timeCount += Time.deltaTime;
                    if (timeCount > waitingTime) {
                        waiting = true;
                        break;
                    }
                }
                yield return null;
            }

            // An error takes priority over a stall; a stall break without an error gives -1.
            if (www.error != null) {
                completeValue = 0;
            } else if (waiting) {
                completeValue = -1;
            } else {
                assetRef.path = downPath.ToString();
                var fs = System.IO.File.Open( downPath.ToString(), FileMode.Create );
                var writer = new BinaryWriter(fs);
                writer.Write( www.bytes );
                writer.Close();
                fs.Close();

                // Table files are written and get a path, but only AssetBundle types are entered
                // in a registry.
                if (assetRef.assetType == AssetType.AssetBundle) {
                    // Unit bundles: unzip the archive into the unit folder and register each unit file
                    if( assetRef.assetName == "prefab_unit" )
                    {
                        var sourcePath = System.IO.Path.Combine( this.m_assetPath, assetRef.assetName );
                        System.IO.Compression.ZipFile.ExtractToDirectory( downPath.ToString(), sourcePath, true );
                        PlayerPrefsManager.IsUnzipUnitAsset = true;
                        var files = System.IO.Directory.GetFiles( sourcePath );
                        foreach (var file in files)
                        {
                            if (System.IO.Path.GetFileName(file).Contains("unity3d") == true)
                            {
                                // The key is the last path segment cut at its first dot, e.g.
                                // .../prefab_unit/hero.unity3d becomes "hero". A later file with
                                // the same key replaces the earlier entry.
                                var checkSplit = file.Split(new char[] {'\\', '/'});
                                var split = checkSplit[checkSplit.Length - 1].Split(new char[] {'.'});
                                if (split.Length > 1)
                                {
                                    checkSplit[checkSplit.Length - 1] = split[0];
                                }
                                var checkRef = new AssetBundleRef(AssetType.AssetBundle, checkSplit[checkSplit.Length - 1], string.Empty, string.Empty);
                                checkRef.path = file;

                                if (this.m_unitAssets.ContainsKey(checkRef.assetName) == true)
                                {
                                    this.m_unitAssets[checkRef.assetName] = checkRef;
                                }
                                else
                                {
                                    this.m_unitAssets.Add(checkRef.assetName, checkRef);
                                }
                                checkSplit = null;
                                split = null;
                                checkRef = null;
                            }
                        }
                        files = null;
                        sourcePath = null;
                    }
                    else
                    {
                        // Only the exact name prefab_unit is extracted; other names, including
                        // ones that merely contain prefab_unit, are registered here as single
                        // bundles.
                        if (this.m_assets.ContainsKey(assetRef.assetName) == true)
                        {
                            this.m_assets[assetRef.assetName] = assetRef;
                        }
                        else
                        {
                            this.m_assets.Add(assetRef.assetName, assetRef);
                        }
                    }
                }

                completeValue = 1;

                fs = null;
                writer = null;
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            url = null;
            www.Dispose();
            www = null;
        } else {
            // The data file exists: register the cached file paths
            if (assetRef.assetType == AssetType.AssetBundle) {
                if ( assetRef.assetName == "prefab_unit" )
                {
                    var sourcePath = System.IO.Path.Combine( this.m_assetPath, assetRef.assetName );
                    // The extracted flag is kept in player prefs, so a valid cached archive is
                    // unzipped again only while the flag is false, as after a hash mismatch. The
                    // folder is emptied before extracting.
                    if (PlayerPrefsManager.IsUnzipUnitAsset == false)
                    {
                        if (System.IO.Directory.Exists(sourcePath) == true)
                        {
                            var deleteFiles = System.IO.Directory.GetFiles(sourcePath);
                            for(var i=0; i<deleteFiles.Length; ++i )
                            {
                                System.IO.File.Delete( deleteFiles[i] );
                            }
                            deleteFiles = null;
                        }

                        System.IO.Compression.ZipFile.ExtractToDirectory( downPath.ToString(), sourcePath, true );
                        PlayerPrefsManager.IsUnzipUnitAsset = true;
                    }
                    
                    // Unit bundles are registered again from the folder on every cache hit, since
                    // m_unitAssets lives only in memory.
                    var files = System.IO.Directory.GetFiles( sourcePath );
                    foreach (var file in files)
                    {
                        if (System.IO.Path.GetFileName(file).Contains("unity3d") == true)
                        {
                            var checkSplit = file.Split(new char[] {'\\', '/'});
                            var split = checkSplit[checkSplit.Length - 1].Split(new char[] {'.'});
                            if (split.Length > 1)
                            {
                                checkSplit[checkSplit.Length - 1] = split[0];
                            }
                            var checkRef = new AssetBundleRef(AssetType.AssetBundle, checkSplit[checkSplit.Length - 1], string.Empty, string.Empty);
                            checkRef.path = file;
                            if (this.m_unitAssets.ContainsKey(checkRef.assetName) == true)
                            {
                                this.m_unitAssets[checkRef.assetName] = checkRef;
                            }
                            else
                            {
                                this.m_unitAssets.Add(checkRef.assetName, checkRef);
                            }
                            checkSplit = null;
                            split = null;
                            checkRef = null;
                        }
                    }

                    files = null;
                    sourcePath = null;
                }
                else
                {
                    assetRef.path = downPath.ToString();
                    if (this.m_assets.ContainsKey(assetRef.assetName) == true)
                    {
                        this.m_assets[assetRef.assetName] = assetRef;
                    }
                    else
                    {
                        this.m_assets.Add(assetRef.assetName, assetRef);
                    }
                }
            }
            completeValue = 1;
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // The flag is cleared before chaining so DownRequestProgress can start the next item.
        // After a 0 or -1, the queue waits for another LoadAsset or DownRequestProgress call. A
        // queued item with a valid cached file finishes without yielding, so its completion
        // callback runs inside this call, before this item's own callback below.
        m_isDownloading = false;
        if (completeValue == 1) {
            DownRequestProgress(waitingTime);
        }

        if (assetRef.complete != null) {
            assetRef.complete(completeValue);
        }
    }

    /// <summary>
    /// Lowercases the key first, so only entries registered under a lowercase assetName are found.
    /// Returns null for unknown names.
    /// </summary>
    public static AssetBundle LoadAssetBundle(string key) {
        AssetBundleRef assetRef;
        if (Instance.m_assets.TryGetValue(key.ToLower(), out assetRef)) {
            return assetRef.LoadAssetBundle();
        }
        return null;
    }

    public static void UnloadAssetBundle(string key, bool unloadAllLoadedObjects = false) {
        AssetBundleRef assetRef;
        if(Instance.m_assets.TryGetValue(key.ToLower(), out assetRef)) {
            assetRef.UnloadAssetBundle(unloadAllLoadedObjects);
        }
    }

    public static AssetBundle LoadUnitAssetBundle(string unitName)
    {
        AssetBundleRef assetRef;
        if (Instance.m_unitAssets.TryGetValue(unitName.ToLower(), out assetRef)) {
            return assetRef.LoadAssetBundle();
        }
        return null;
    }

    public static void UnloadUnitAssetBundle(bool unloadAllLoadedObjects = false)
    {
        foreach(var assetRef in Instance.m_unitAssets.Values)
        {
            assetRef.UnloadAssetBundle(unloadAllLoadedObjects);
        }
    }

    public static void DebugPrint() {
    }

    /// <summary>
    /// Maps a type to a half-open range of enum values and unloads each one by name. Particle
    /// covers only Particle, Prefab covers Prefab and Prefab_Unit, Texture covers the four texture
    /// types, and None covers every value before OutOfIndex. Texture_Stage and all other types get
    /// equal bounds and unload only themselves.
    /// </summary>
    public static void UnloadAssetBundle(AssetBundleType assetType, bool unloadAllLoadedObjects = false) {
        int rangeStart = (int)AssetBundleType.None, rangeEnd = (int)AssetBundleType.None;
        switch(assetType) {
            case AssetBundleType.Particle:
                rangeStart = (int)AssetBundleType.Particle;
                rangeEnd = (int)AssetBundleType.Prefab;
                break;
            case AssetBundleType.Prefab:
                rangeStart = (int)AssetBundleType.Prefab;
                rangeEnd = (int)AssetBundleType.Texture;
                break;
            case AssetBundleType.Texture:
                rangeStart = (int)AssetBundleType.Texture;
                rangeEnd = (int)AssetBundleType.OutOfIndex;
                break;
            case AssetBundleType.None:
                rangeStart = (int)AssetBundleType.None;
                rangeEnd = (int)AssetBundleType.OutOfIndex;
                break;
            case AssetBundleType.Texture_Stage:
                rangeStart = (int)AssetBundleType.Texture_Stage;
                rangeEnd = (int)AssetBundleType.Texture_Stage;
                break;
            default:
                rangeStart = (int)assetType;
                rangeEnd = (int)assetType;
                break;
        }
        
        if( rangeStart == rangeEnd )
        {
            // Prefab_Unit unloads the whole unit registry instead of a name in m_assets, in both
            // the single and the range branch.
            if( ((AssetBundleType)rangeStart) == AssetBundleType.Prefab_Unit )
            {
                UnloadUnitAssetBundle( unloadAllLoadedObjects );
            }
            else
            {
                UnloadAssetBundle(((AssetBundleType)rangeStart).ToString(), unloadAllLoadedObjects);
            }
        }
        else
        {
            for(AssetBundleType type = (AssetBundleType)rangeStart; type < ((AssetBundleType)rangeEnd); ++type) {
                if( type == AssetBundleType.Prefab_Unit )
                {
                    UnloadUnitAssetBundle( unloadAllLoadedObjects );
                }
                else
                {
                    UnloadAssetBundle(type.ToString(), unloadAllLoadedObjects);
                }
            }
        }
    }
    
    /// <summary>
    /// Backslashes become forward slashes before lookup. A loaded Material gets the shader
    /// Shader.Find returns for its shader's name, and a GameObject goes through Util.RefreshShader.
    /// Exceptions are swallowed, and resource keeps whatever it held when one was raised.
    /// </summary>
    public static T GetAsset<T>(AssetBundleType key, string assetName) {
        assetName = assetName.Replace('\\', '/');

        object resource = null;
        try {
            AssetBundle assetBundle = LoadAssetBundle(key.ToString());
            if (assetBundle != null) {
                resource = assetBundle.LoadAsset(assetName, typeof(T));
                if (typeof(T) == typeof(Material))
                {
                    ((Material)resource).shader = Shader.Find(((Material)resource).shader.name);
                }
                else if (resource != null && resource is GameObject)
                {
                    Util.RefreshShader((GameObject)resource);
                }
            }
        } catch {
        }
        
        return (T)resource;
    }

    /// <summary>
    /// Same loading and shader handling as GetAsset, but the bundle comes from the unit registry by
    /// unit name.
    /// </summary>
    public static T GetUnitAsset<T>(string unitName, string assetName) {
        assetName = assetName.Replace('\\', '/');

        object resource = null;
        try {
            AssetBundle assetBundle = LoadUnitAssetBundle(unitName);
            if (assetBundle != null) {
                resource = assetBundle.LoadAsset(assetName, typeof(T));
                if (typeof(T) == typeof(Material))
                {
                    ((Material)resource).shader = Shader.Find(((Material)resource).shader.name);
                }
                else if (resource != null && resource is GameObject)
                {
                    Util.RefreshShader((GameObject)resource);
                }
            }
        } 
        catch {
        }

        return (T)resource;
    }

    void OnDestroy() {
        s_instance = null;
    }

    /// <summary>
    /// Clears the shared cache, then unloads regular bundles together with their loaded objects;
    /// unit bundles are not part of this loop.
    /// </summary>
    void OnApplicationQuit() {
        s_instance = null;
        ResourcesManager.CleanCached( AssetManager.AssetBundleType.None );

        foreach (var assetRef in m_assets.Values) {
            assetRef.UnloadAssetBundle(true);
        }
    }
}
