/*
 * Shows one FAQ entry's name in a list and opens its detail popup when clicked.
 */
using UnityEngine;

public class FaqCell : MonoBehaviour
{
    public UILabel m_nameLabel;

    FaqData m_faqData = null;
    public void Show( FaqData data )
    {
        // The data is stored even when it is null, so a later click simply does nothing.
        m_faqData = data;
        if( data && m_nameLabel )
        {
            m_nameLabel.text = data.name;
        }
    }

    public void onClick()
    {
        if (m_faqData)
        {
            // show FAQ popup
            FaqDetailPopupData faqDetailPopupData = new FaqDetailPopupData(m_faqData);
            PopupUI.ShowPopup(PopupType.FaqDetailPopup, faqDetailPopupData);
        }
    }
}
