/*
 * Sets up the shop popup. Start passes the UILabels found under it to
 * LanguageHelper.AddonLanguageExt and swaps the Top/Title object for a new shop-atlas sprite.
 * SetPopupInfo hides the Package and Cash tabs, widens the other tabs and sets drawing depths. It
 * also shows one ShopLayer per menu index, where menu index i maps to m_layers[i]. Depths are
 * offsets from LowDepth: layers at +3, decoration spines at +4 and scroll panels at +5, so scroll
 * content draws above the spines.
 */
using UnityEngine;

public class ShopPopup : PopupUI
{
   public ShopLayer[] m_layers;
    public dhToggleButtonsB m_menu;

    [Header("Depth")]
    public Spine.Unity.SkeletonAnimation[] m_decoSpines;
    public UIPanel[] m_scrollviews;

    void Start()
    {
        var labels = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(labels);

        // The title is hidden rather than removed. The replacement sprite goes under the same
        // parent at local (0, -427) with unit scale, no rotation and Depth 1.
        var title = gameObject.transform.Find("Layer/Top/Title");
        if (title != null)
        {
            title.gameObject.SetActive(false);

            var obj = new GameObject();
            obj.transform.SetParent(title.parent);
            obj.transform.localPosition = new Vector3(0f, -427f, 0f);
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;

            var sprite = obj.AddComponent<UISpriteExt>();
            sprite.AtlasName = "images/img_shop.prefab";
            sprite.Depth = 1;
        }
    }

    public override void SetPopupInfo(PopupType popupType,
        PopupData popupData,
        System.Action okAction = null,
        System.Action cancelAction = null,
        object param = null)
    {

        UnityProxy.SetGameObjectActive(gameObject, "Layer/Top/Menu/Package", false);
        UnityProxy.SetGameObjectActive(gameObject, "Layer/Top/Menu/Cash", false);

        // The grid cell width and the Other, Event and Gem tab sprites each grow by 80, so a
        // 200-wide sprite becomes 280. The growth is added on every call, so a second SetPopupInfo
        // adds another 80.
        int width = 80;
        var grid = gameObject.transform.Find("Layer/Top/Menu").GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.cellWidth += width;
        }
        var other = gameObject.transform.Find("Layer/Top/Menu/Other/Other").GetComponent<UISprite>();
        if (other != null)
        {
            other.width += width;
        }
        var event2 = gameObject.transform.Find("Layer/Top/Menu/Event/Event").GetComponent<UISprite>();
        if (event2 != null)
        {
            event2.width += width;
        }
        var gem = gameObject.transform.Find("Layer/Top/Menu/Gem/Gem").GetComponent<UISprite>();
        if (gem != null)
        {
            gem.width += width;
        }

        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "caster_happy", false);

        // The starting index is 2 whether or not popupData is a ShopPopupData; the data's TabMenu
        // is not read here.
        int type = 2;
        var data = popupData as ShopPopupData;
        if (data != null)
        {
            type = 2;
        }

        for (int i = 0; i < m_decoSpines.Length; ++i)
        {
            Util.SetSpineDepth(m_decoSpines[i], LowDepth + 4);
        }

        for (int i = 0; i < m_scrollviews.Length; ++i)
        {
            Util.SetPanelDepth(m_scrollviews[i], LowDepth + 5);
        }

        if (m_menu != null)
        {
            m_menu.SetSelectIndex(type);
            // OnChange is assigned, not added, so it replaces any earlier handler. It plays the
            // button sound and leaves only the layer matching the new index visible.
            m_menu.OnChange = (index) =>
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
                for (int i = 0; i < m_layers.Length; ++i)
                {
                    m_layers[i].SetVisible(index == i);
                }
            };
        }

        // Each layer gets its base depth before its visibility is set, and only m_layers[type]
        // stays visible.
        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].Init(LowDepth + 3);
            m_layers[i].SetVisible(i == type);
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Selects menu index 2 and shows only m_layers[2], the same state SetPopupInfo opens with.
    /// </summary>
    public void SetTabMenu(ShopTabMenu menu)
    {
        m_menu.SetSelectIndex(2);
        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].SetVisible(2 == i);
        }
    }
}

/// <summary>
/// Carries a requested ShopTabMenu; the constructor overwrites the Other default with the given
/// tab.
/// </summary>
public class ShopPopupData : PopupData
{
    public ShopTabMenu TabMenu = ShopTabMenu.Other;

    public ShopPopupData(ShopTabMenu tab)
    {
        TabMenu = tab;
    }
}
