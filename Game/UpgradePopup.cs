/*
 * The upgrade popup: one UpgradeLayer per tab (racer, parts, team, other), as ShopPopup holds its
 * ShopLayers. Every layer is filled at LowDepth + 3, the first tab is shown, and the tab menu
 * shows the layer it selects.
 */
using UnityEngine;

public class UpgradePopup : PopupUI
{
    public UpgradeLayer[] m_layers;
    public dhToggleButtonsB m_menu;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        if (m_menu != null)
        {
            m_menu.SetSelectIndex(0);
            m_menu.OnChange = (index) =>
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
                showLayer(index);
            };
        }

        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].Init(LowDepth + 3);
        }
        showLayer(0);

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    void showLayer(int index)
    {
        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].cacheGameObject.SetActive(index == i);
        }
    }
}
