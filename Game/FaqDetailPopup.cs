/*
 * Fills a popup's title, text and buff object from the FaqData inside a FaqDetailPopupData, then
 * hands off to the base popup setup.
 */
using UnityEngine;
using System;

public class FaqDetailPopup : PopupUI
{
    public UILabel m_titleLabel;
    public UILabel m_textLabel;
    public GameObject m_buffObject;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        // Any other popup data type becomes null, so all the label updates are skipped.
        FaqDetailPopupData data = (popupData is FaqDetailPopupData) ? (popupData as FaqDetailPopupData) : null;
        if (data && data.data)
        {
            if (m_titleLabel)
            {
                m_titleLabel.text = data.data.name;
            }
            if (m_textLabel)
            {
                m_textLabel.text = data.data.descript;
            }

            if (m_buffObject)
            {
                m_buffObject.SetActive(data.data.ViewBuffObject);
            }

        }

        // The base setup runs even when the data is missing.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}
