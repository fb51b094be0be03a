/*
 * Loads pictures from URLs onto NGUI UITextures or 3D renderers through one lazily created
 * instance that persists across scenes. DisplayImage requests go into a FIFO list, and a single
 * _display coroutine handles them one at a time. For each request it shows a placeholder, then
 * takes the texture from the static memory cache, from a disk file named by Util.MD5 of the URL,
 * or from a WWW download that is also written to disk. It optionally cuts rounded corners, assigns
 * the result and starts the next request. CacheImages instead spreads URLs over five parallel
 * coroutines that only fill the caches, and Update fires its callback once they all finish.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ImageLoader : MonoBehaviour {
   public const string TAG = "ImageLoader";

   /// <summary>
   /// Placeholder picture, loaded once from resources when the instance is first created, unless
   /// something has already assigned it.
   /// </summary>
   public static Texture2D defaultPhoto; 

   private const int IMAGE_AGE = 7;
   private const int IMAGE_HEIGHT = 100;
   private const int IMAGE_WIDTH = 100;

   /// <summary>
   /// Names of the cache files on disk, filled once by checkOldPhoto and checked before each
   /// download; it is static, so it outlives any single instance.
   /// </summary>
   private static List<string> localFileHashList;
   /// <summary>
   /// One completion flag per CacheImages coroutine; the array length sets how many run in
   /// parallel, and Update waits until all of them are true.
   /// </summary>
   private bool[] m_cacheThreadFinish = new bool[5];
   private string m_appTempCachePath;
   private bool m_isInit;
   /// <summary>
   /// Rounded copies keyed only by the source texture, so the first rounded copy made for a texture
   /// is reused whatever corner value later requests ask for.
   /// </summary>
   private static Dictionary<Texture2D, Texture2D> m_cachedRoundTexture;
   /// <summary>
   /// Memory cache from URL to texture, shared by display and pre-caching; both check ContainsKey
   /// again after each yield before adding, because the other may have filled the entry meanwhile.
   /// </summary>
   private static Dictionary<string, Texture2D> m_cachedTexture;
   private class PhotoQueue {
      public Renderer renderer;
      public UITexture uiTexture;
      public string url;
      public bool useDefaultImage;
      public float roundedCorner;
      public bool isPixelPerfect;
      public System.Action<bool> callback;

      public PhotoQueue(UITexture texture, string url, float round = 0f, bool useDefaultImage = true, bool isPixelPerfect = false, System.Action<bool> callback = null) {
         this.url = url;
         uiTexture = texture;
         roundedCorner = round;
         this.useDefaultImage = useDefaultImage;
         this.isPixelPerfect = isPixelPerfect;
         this.callback = callback;
      }

      public PhotoQueue(Renderer renderer, string url, float round = 0f, bool useDefaultImage = false, bool isPixelPerfect = false, System.Action<bool> callback = null) {
         this.url = url;
         this.renderer = renderer;
         roundedCorner = round;
         this.useDefaultImage = useDefaultImage;
         this.isPixelPerfect = isPixelPerfect;
         this.callback = callback;
      }
   }

   private List<PhotoQueue> m_downloadQueue = new List<PhotoQueue>();

   private static ImageLoader m_instance;

   public static ImageLoader Instance {
      get {
         if (m_instance == null) {
            // AddComponent runs Awake immediately, which already initialises; the _init call that
            // follows then returns at once because m_isInit is set.
            m_instance = new GameObject(TAG).AddComponent<ImageLoader>();
            m_instance._init();

            if (defaultPhoto == null) {
               defaultPhoto = ResourcesManager.LoadAsset<Texture2D>(AssetManager.AssetBundleType.None, "UITexture/photo_default");
            }
         }
         return m_instance;
      }
   }

   private static System.Action m_cacheImageCallback;
   /// <summary>
   /// A null or empty array calls the callback right away and starts nothing; otherwise the
   /// callback waits in m_cacheImageCallback until Update sees every slot finished.
   /// </summary>
   public static void CacheImages (string[] urls, System.Action callback) {
      if (urls == null || urls.Length == 0) {
         callback();
         return;
      }

      System.Action previousCallback = m_cacheImageCallback;
      m_cacheImageCallback = previousCallback == null ? callback : () => { previousCallback(); callback(); };

      Instance.StopCoroutine("_display");
      Instance.StopCoroutine("_cacheImages");

      int maxThreadCount = Instance.m_cacheThreadFinish.Length;
      for (int i = 0; i < maxThreadCount; ++i) {
         Instance.m_cacheThreadFinish[i] = false;
      }
      Instance.m_cacheImageUrls = new Queue<string>[maxThreadCount];
      for (int i = 0; i < maxThreadCount; ++i) {
         Instance.m_cacheImageUrls[i] = new Queue<string>();
      }

      // Round-robin split: with 12 URLs and 5 slots, slot 0 gets URLs 0, 5 and 10, slot 1 gets 1,
      // 6 and 11, and slots 2 to 4 get two each.
      for (int i = 0; i < urls.Length; ++i) {
         Instance.m_cacheImageUrls[i % maxThreadCount].Enqueue(urls[i]);
      }

      for (int c = 0; c < maxThreadCount; ++c) {
         Instance.StartCoroutine("_cacheImages", c);
      }
   }

   private Queue<string>[] m_cacheImageUrls;

   /// <summary>
   /// Drains one slot's queue, skipping empty URLs and URLs already in memory; a disk hit is loaded
   /// directly, a miss is downloaded and saved, and a failed download is simply skipped.
   /// </summary>
   private IEnumerator _cacheImages (int threadIndex) {
      while (m_cacheImageUrls[threadIndex].Count > 0) {
         string url = m_cacheImageUrls[threadIndex].Dequeue();

         if (string.IsNullOrEmpty(url) == false && ImageLoader.m_cachedTexture.ContainsKey(url) == false) {
            string name = getName(url);

            if (localFileHashList.Contains(name) == false) {
               WWW www = new WWW(url);
               yield return www;
               if (www.error == null && ImageLoader.m_cachedTexture.ContainsKey(url) == false) {
                  ImageLoader.m_cachedTexture.Add(url, saveFile(url, www.texture));
               }
               www.Dispose();
               www = null;
            } else {
               ImageLoader.m_cachedTexture.Add(url, loadLocalFile(url));
            }
            name = null;
         }

         url = null;
      }

      // Set only after the queue is empty; Update needs every slot set before it invokes the
      // pending callback.
      m_cacheThreadFinish[threadIndex] = true;
   }

   private ImageLoader.PhotoQueue m_currentQueue;
   private bool m_isDisplaying;
   private Coroutine m_displayCoroutine;
   /// <summary>
   /// Handles one request and chains to the next through doDisplay at the end; m_isDisplaying stops
   /// a second _display from starting meanwhile.
   /// </summary>
   private IEnumerator _display (PhotoQueue queue) {
      var url = queue.url;
      var name = getName(url);
      Texture2D tex = null;

      // Fallback picture for a failed load: the default photo when requested, otherwise whatever
      // texture the target already shows.
      if (queue.useDefaultImage) {
         tex = ImageLoader.defaultPhoto;
      } else if (queue.uiTexture != null && queue.uiTexture.mainTexture is Texture2D) {
         tex = (Texture2D)queue.uiTexture.mainTexture;
      } else if (queue.renderer != null && queue.renderer.material != null && queue.renderer.material.mainTexture is Texture2D) {
         tex = (Texture2D)queue.renderer.material.mainTexture;
      }

      m_isDisplaying = true;

      if (queue.uiTexture != null || queue.renderer != null) {
         // On a memory miss the fallback is shown first, so the target is not blank during the
         // download or disk read.
         if (m_cachedTexture.ContainsKey(url) == false) {
            if (queue.uiTexture != null) {
               queue.uiTexture.mainTexture = tex;
               if (queue.isPixelPerfect) {
                  queue.uiTexture.MakePixelPerfect();
               }
            } else if (queue.renderer != null && queue.renderer.material != null) {
               var newMat = new Material(queue.renderer.material);
               newMat.mainTexture = tex;
               queue.renderer.material = newMat;
               newMat = null;
            }

            // loadLocalFile runs when the hashed name is listed as on disk and the file is still
            // there; otherwise the picture is downloaded.
            if (localFileHashList.Contains(name) == false || File.Exists(getPath() + name) == false) {
               WWW imageHttp = new WWW(url);
               yield return imageHttp;
               if (imageHttp.error == null && ImageLoader.m_cachedTexture.ContainsKey(url) == false) {
                  ImageLoader.m_cachedTexture.Add(url, saveFile(url, imageHttp.texture));
               }
               imageHttp.Dispose();
               imageHttp = null;
            } else {
               ImageLoader.m_cachedTexture.Add(url, loadLocalFile(url));
            }
         }

         // A cached non-null texture wins; with no entry or a null one, the default photo is used
         // when requested, otherwise tex keeps the fallback chosen above.
         if (ImageLoader.m_cachedTexture.ContainsKey(url) == false && queue.useDefaultImage) {
            tex = ImageLoader.defaultPhoto;
         } else if (ImageLoader.m_cachedTexture.ContainsKey(url) && ImageLoader.m_cachedTexture[url] != null) {
            tex = ImageLoader.m_cachedTexture[url];

            Color32 pointColor = new Color(1, 1, 1, 0);
            // Rounding works on a PNG round-trip copy, and LoadImage resizes copyTex from
            // IMAGE_WIDTH by IMAGE_HEIGHT to the source's own size.
            if (queue.roundedCorner > 0.01f) {
               if (m_cachedRoundTexture.ContainsKey(tex)) {
                  tex = m_cachedRoundTexture[tex];
               } else {
                  var width = (float)tex.width;
                  var height = (float)tex.height;
                  var copyTex = new Texture2D(IMAGE_WIDTH, IMAGE_HEIGHT, TextureFormat.RGBA32, false, false);
                  copyTex.LoadImage(tex.EncodeToPNG());

                  // Corner radii are fractions of each side, so a 100 by 100 picture with
                  // roundedCorner 0.2 gets 20-pixel radii.
                  var xr = width * queue.roundedCorner;
                  var yr = height * queue.roundedCorner;
                  // r is a fraction of a full turn, stepped by 1/(width*10), so a 100-pixel-wide
                  // picture is sampled about a thousand times; each quarter traces one corner arc
                  // centred xr and yr in from the edges.
                  for (float r = 0f; r <= 1f; r += 1f / width / 10f) {
                     if (0 <= r && r <= 0.25f) {
                        float x = Mathf.Cos(r * Mathf.PI * 2) * xr + width - xr;
                        float y = Mathf.Sin(r * Mathf.PI * 2) * yr + height - yr;
                        // Clears the column from the arc out to the edge, and height - yy - 1
                        // flips the row; at r = 0.125 with 20-pixel radii, x and y are about 94.1,
                        // so rows 4 down to 0 of column 94 turn transparent.
                        for (float yy = y; yy <= height; yy += 1.0f) {
                           copyTex.SetPixel((int)x, (int)(height - yy - 1), pointColor);
                        }
                     }

                     if (0.25f <= r && r <= 0.5f) {
                        float x = Mathf.Cos(r * Mathf.PI * 2) * xr + xr;
                        float y = Mathf.Sin(r * Mathf.PI * 2) * yr + height - yr;
                        for (float yy = y; yy <= height; yy += 1.0f) {
                           copyTex.SetPixel((int)x, (int)(height - yy - 1), pointColor);
                        }
                     }

                     if (0.5f <= r && r <= 0.75f) {
                        float x = Mathf.Cos(r * Mathf.PI * 2) * xr + xr;
                        float y = Mathf.Sin(r * Mathf.PI * 2) * yr + yr;
                        // These two quarters clear from yy 0, which is row height - 1, up to the
                        // arc, so they work on the opposite band of rows from the first two.
                        for (float yy = 0; yy <= y; yy += 1.0f) {
                           copyTex.SetPixel((int)x, (int)(height - yy - 1), pointColor);
                        }
                     }

                     if (0.75f <= r && r <= 1f) {
                        float x = Mathf.Cos(r * Mathf.PI * 2) * xr + width - xr;
                        float y = Mathf.Sin(r * Mathf.PI * 2) * yr + yr;
                        for (float yy = 0; yy <= y; yy += 1.0f) {
                           copyTex.SetPixel((int)x, (int)(height - yy - 1), pointColor);
                        }
                     }
                  }
                  // Apply uploads the edited pixels; the copy is cached so later requests for the
                  // same source skip the pixel loop.
                  copyTex.Apply();
                  m_cachedRoundTexture.Add(tex, copyTex);
                  tex = copyTex;
                  copyTex = null;
               }
            }
            pointColor = new Color32();
         } else {
            if (queue.useDefaultImage)
               tex = ImageLoader.defaultPhoto;
         }
      }

      // The final assignment runs whether or not loading succeeded, so the callback always
      // receives true.
      if (queue.uiTexture != null) {
         queue.uiTexture.mainTexture = tex;
         if (queue.isPixelPerfect) {
            queue.uiTexture.MakePixelPerfect();
         }
      } else if (queue.renderer != null && queue.renderer.material != null) {
         var newMat = new Material(queue.renderer.material) {
            mainTexture = tex
         };
         queue.renderer.material = newMat;
         newMat = null;
      }


      if (queue.callback != null) {
         queue.callback(true);
      }

      m_isDisplaying = false;

      // Starts the next queued request; the chain stops when doDisplay finds the list empty.
      doDisplay();
   }

   /// <summary>
   /// The static caches are created only if missing, so they survive a replaced instance, while the
   /// request list is reset per instance.
   /// </summary>
   private void _init() {
      if (m_isInit == false) {
         m_isInit = true;
         if (m_cachedTexture == null) {
            m_cachedTexture = new Dictionary<string, Texture2D>();
         }
         if (m_cachedRoundTexture == null) {
            m_cachedRoundTexture = new Dictionary<Texture2D, Texture2D>();
         }
         m_downloadQueue = new List<PhotoQueue>();
         checkOldPhoto();
      }
   }

   void Awake() {
      _init();
      DontDestroyOnLoad(this);
   }

   /// <summary>
   /// Removes the first queued request aimed at this UITexture; if none is found, null is passed
   /// and the private Cancel ignores it.
   /// </summary>
   public static void Cancel(UITexture uiTexture) {
      List<PhotoQueue> queueList = Instance.m_downloadQueue;
      PhotoQueue item = null;

      for (int i = 0; i < queueList.Count; i++) {
         if (queueList[i].uiTexture == uiTexture) {
            item = queueList[i];
            break;
         }
      }

      Instance.Cancel(item);
   }

   public static void Cancel(Renderer renderer) {
      List<PhotoQueue> queueList = Instance.m_downloadQueue;
      PhotoQueue item = null;

      for (int i = 0; i < queueList.Count; i++) {
         if (queueList[i].renderer == renderer) {
            item = queueList[i];
            break;
         }
      }

      Instance.Cancel(item);
   }

   private void Cancel(PhotoQueue item) {
      if (item != null) {
         List<PhotoQueue> queueList = m_downloadQueue;
         queueList.Remove(item);

         if (m_isDisplaying && m_currentQueue != null && m_displayCoroutine != null && ((item.uiTexture != null && item.uiTexture == m_currentQueue.uiTexture) || (item.renderer != null && item.renderer == m_currentQueue.renderer))) {
            StopCoroutine(m_displayCoroutine);
            m_isDisplaying = false;
            doDisplay();
         }
      }
   }

   /// <summary>
   /// Runs once per process, since the static list is non-null afterwards; files last accessed more
   /// than IMAGE_AGE days ago are deleted, and the rest are listed by the text after the last '/'.
   /// </summary>
   private void checkOldPhoto() {
      if (localFileHashList != null)
         return;

      localFileHashList = new List<string>();

      var now = System.DateTime.Now;
      string[] filelist = Directory.GetFiles(getPath());

      foreach (string f in filelist) {
         if (((now - File.GetLastAccessTime(f))).TotalDays > IMAGE_AGE) {
            File.Delete(f);
         } else {
            string[] paths = f.Split('/');
            string fileName = paths[paths.Length - 1];
            localFileHashList.Add(fileName);
         }
      }
   }

   /// <summary>
   /// Takes requests in arrival order and returns null when none are left.
   /// </summary>
   private PhotoQueue Dequeue() {
      PhotoQueue nextQueue = null;

      if (m_downloadQueue.Count > 0) {
         nextQueue = m_downloadQueue[0];
         m_downloadQueue.RemoveAt(0);
      }

      return nextQueue;
   }

   /// <summary>
   /// Cancels any queued request for this target first, so only the latest URL per target stays
   /// pending; an empty URL only sets the placeholder and never calls the callback.
   /// </summary>
   public static void DisplayImage (UITexture uiTexture, string url, float rounded = 0f, bool UseDefaultPhoto = true, bool isPixelPerfect = false, System.Action<bool> callback = null) {
      Cancel(uiTexture);

      if (uiTexture != null && UseDefaultPhoto) {
         uiTexture.mainTexture = defaultPhoto;
         if (isPixelPerfect) {
            uiTexture.MakePixelPerfect();
         }
      }

      if (string.IsNullOrEmpty(url) == false) {
         Instance.Enqueue(new PhotoQueue(uiTexture, url, rounded, UseDefaultPhoto, isPixelPerfect, callback));
         Instance.doDisplay();
      }
   }

   public static void DisplayImage (Renderer renderer, string url, float rounded = 0f, bool UseDefaultPhoto = true, bool isPixelPerfect = false, System.Action<bool> callback = null) {
      Cancel(renderer);

      if (renderer != null && UseDefaultPhoto && renderer.material != null) {
         var newMat = renderer.material = new Material(renderer.material);
         newMat.mainTexture = defaultPhoto;
      }

      if (string.IsNullOrEmpty(url) == false) {
         Instance.Enqueue(new PhotoQueue(renderer, url, rounded, UseDefaultPhoto, isPixelPerfect, callback));
         Instance.doDisplay();
      }
   }

   private void doDisplay() {
      if (m_isDisplaying == false && m_downloadQueue.Count > 0) {
         m_currentQueue = Dequeue();
         m_displayCoroutine = StartCoroutine(_display(m_currentQueue));
      }
   }

   private void Enqueue (PhotoQueue queue) {
      m_downloadQueue.Add(queue);
   }

   private static Material getMaterial() {
      Material results = new Material(Shader.Find("Unlit/Transparent Colored"));
      return results;
   }

   /// <summary>
   /// Util.MD5 of the URL names the disk file; lookups, saves and the on-disk list all go through
   /// this same name.
   /// </summary>
   private string getName (string url) {
      string ename = Util.MD5(url);
      return ename;
   }

   /// <summary>
   /// Creates the cache folder on any call where it is missing, so callers can read or write at
   /// once.
   /// </summary>
   private string getPath() {
      if (m_appTempCachePath == null) {
         m_appTempCachePath = Application.temporaryCachePath;
      }

      string path = m_appTempCachePath + "/fb_photo_cache/";
      if (!Directory.Exists(path)) {
         Directory.CreateDirectory(path);
      }
      return path;
   }

   /// <summary>
   /// Reads the whole file and decodes it; LoadImage replaces the 100 by 100 starting size with the
   /// image's real size.
   /// </summary>
   public Texture2D loadLocalFile (string url) {
      byte[] fileData;
      using (FileStream fileStream = File.OpenRead(getPath() + getName(url))) {
         fileData = new byte[fileStream.Length];
         fileStream.Read(fileData, 0, (int)fileStream.Length);
      }
      Texture2D tex = new Texture2D(IMAGE_WIDTH, IMAGE_HEIGHT, TextureFormat.RGBA32, false, false);
      tex.LoadImage(fileData);

      return tex;
   }

   /// <summary>
   /// Writes the PNG only if the name is unlisted and no file exists; the input texture is returned
   /// either way and becomes the memory-cache entry.
   /// </summary>
   public Texture2D saveFile (string url, Texture2D tex) {
      string hash = getName(url);
      string texPath = getPath() + hash;

      if (localFileHashList.Contains(hash) == false) {
         byte[] bytes = tex.EncodeToPNG();
         if (File.Exists(texPath) == false) {
            FileStream fileStream = File.Open(texPath, FileMode.Create);
            BinaryWriter binary = new BinaryWriter(fileStream);
            binary.Write(bytes);
            fileStream.Close();
            localFileHashList.Add(hash);
         }
      }

      return tex;
   }

   /// <summary>
   /// Polls each frame for a pending CacheImages callback, fires it once every slot flag is true,
   /// then clears it so it fires only once.
   /// </summary>
   void Update() {
      if (m_cacheImageCallback == null)
         return;
      for (int i = 0; i < m_cacheThreadFinish.Length; ++i) {
         if (m_cacheThreadFinish[i] == false)
            return;
      }
      m_cacheImageCallback();
      m_cacheImageCallback = null;
   }
}
