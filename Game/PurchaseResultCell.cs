/*
 * Shows one reward as an icon with value text by activating its object, and Hide deactivates it.
 */
using UnityEngine;

public class PurchaseResultCell : RHMonoBehaviour {
    public UISprite m_iconSprite;
    public UILabel m_valueLabel;

    public void Show(string icon, string value)
	{
        Util.SetUISpriteFileName(m_iconSprite, icon, true);
        Show(value);
    }

    public void Show(string value)
    {
        cacheGameObject.SetActive(true);
        // Without a label, the cell still becomes visible and only the text is skipped.
        if (m_valueLabel)
            m_valueLabel.text = value;
    }

    public void Hide()
    {
        cacheGameObject.SetActive(false);
    }
}
