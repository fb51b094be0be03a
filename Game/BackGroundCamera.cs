/*
 * A lazily created singleton that survives scene loads and owns a black cover object, toggled to
 * hide or show what lies behind it. The first access to Instance loads the prefab from resources
 * and instantiates it. Awake compares the screen's aspect with ManualWidth by ManualHeight to
 * compute letterbox scale and margin values.
 */
using UnityEngine;

public class BackGroundCamera : MonoBehaviour
{
    static public BackGroundCamera Instance 
    {
        get
        {
            if (s_instance == null)
                CreateObject();

            return s_instance;
        }
    }

    private static BackGroundCamera s_instance;

    public float ManualHeight;
    public float ManualWidth;

    public UIRoot uiRoot;

    public GameObject blackObj;

    static public void CreateObject()
    {
        if (s_instance == null)
        {
            GameObject go = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.None, "UI/BackGroundCamera");
            GameObject asset = Instantiate(go) as GameObject;

            s_instance = asset.GetComponent<BackGroundCamera>();
            
            // The cover starts inactive, so the background begins visible.
            Instance.blackObj.SetActive(false);           
        }
    }

    void Awake()
    {
        float widthMargin = 0;
        float heightMargin = 0;

        float widthScale = 1;
        float heightScale = 1;

        // Example: a 1080x2400 screen against a 720x1280 design is narrower, so heightScale =
        // round(1080 × 1.778 / 2400 × 1000) / 1000 = 0.8 and heightMargin = 0.1.
        if ((float)Screen.width / (float)Screen.height < ManualWidth / ManualHeight)
        {
            heightScale = Mathf.RoundToInt((Screen.width * (ManualHeight / ManualWidth) / Screen.height) * 1000.0f) / 1000.0f;
            heightMargin = (1 - heightScale) / 2;
        }
        else
        {
            widthScale = Mathf.RoundToInt((Screen.height * (ManualWidth / ManualHeight) / Screen.width) * 1000.0f) / 1000.0f;

            widthMargin = (1 - widthScale) / 2;
        }


        DontDestroyOnLoad(this.gameObject);
    }

    static public void ShowBackGround()
    {
        // Showing the background deactivates blackObj, and hiding it activates blackObj.
        Instance.blackObj.SetActive(false);
    }

    static public void HideBackGround()
    {
        Instance.blackObj.SetActive(true);
    }
}
