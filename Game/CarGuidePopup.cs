/*
 * A popup whose toggle menu switches between guide layers: choosing a menu index plays a sound and
 * shows only the layer at that index.
 */
using UnityEngine;
using System;

public class CarGuidePopup : PopupUI
{
    public dhToggleButtonsB m_menu;
    public CarGuideLayer[] m_layers;

    void Start()
    {
        var texts = UnityProxy.FindComponents<UILabel>(gameObject);
        LanguageHelper.AddonLanguageExt(texts);
    }

    /// <summary>
    /// Selects menu index 0 before the OnChange handler is set, then leaves the rest of the setup
    /// to PopupUI.
    /// </summary>
    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        if (m_menu)
        {
            m_menu.SetSelectIndex(0);
            m_menu.OnChange = (index) =>
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
                for (int i = 0; i < m_layers.Length; ++i)
                {
                    m_layers[i].SetVisible(index == i);
                }
            };
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
