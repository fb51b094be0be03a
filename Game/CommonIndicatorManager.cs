/*
 * Shares one spinner popup among callers through a reference count. Show adds one and builds the
 * popup from a prefab on first use, then reactivates it on later calls. Hide subtracts and hides
 * the popup only once the count reaches zero, while HideCompulsion drops the count to zero and
 * hides it at once. Each Show needs a matching Hide, or the spinner stays up.
 */
using UnityEngine;

/// <summary> スピナー管理クラス </summary>
public class CommonIndicatorManager : Nullable
{
    // スピナープレハブ
    private static PopupUI m_popup;

    // 参照カウンタ
    private static int m_retainCount;

    public static bool IsShowIndicator
    {
        get
        {
            return 0 < m_retainCount;
        }
    }

    /// <summary> 表示始め</summary>
    public static void Show()
    {
        ++m_retainCount;
        if (null == m_popup)
        {
            // If loading fails, m_popup stays null and the next Show tries again, though the count
            // has still risen.
            var prefab = ResourcesManager.LoadAsset<GameObject>( AssetManager.AssetBundleType.Prefab, "MR/Popup/CommonIndicatorPopup" );
            if (prefab != null)
            {
                var obj = GameObject.Instantiate(prefab) as GameObject;
                // Setting the parent keeps the world transform, so local position and scale are
                // reset afterwards to put the popup at the parent's origin at unit size.
                obj.transform.parent = UI_Singleton<UIManager>.Instance.uiParent;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                
                m_popup = obj.GetComponent<PopupUI>();
            }
        }
        else
        {
            m_popup.gameObject.SetActive( true );
        }
    }

    /// <summary> 表示終了 </summary>
    public static void Hide(int decrement = 1)
    {
        // Clamped at zero: a count of 1 with decrement 3 gives 0, not -2.
        m_retainCount = Mathf.Max(0, m_retainCount - decrement);

        if (m_popup && m_retainCount <= 0)
        {
            m_popup.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// 強制的に非表示
    /// </summary>
    public static void HideCompulsion()
    {
        m_retainCount = 0;
        if( m_popup )
        {
            m_popup.gameObject.SetActive( false );
        }
    }
}
