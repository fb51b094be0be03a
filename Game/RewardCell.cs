/*
 * Shows one reward in a cell: the typed Show finds the icon and scale for a reward type and id,
 * formats the count, then passes them to the string Show, which fills the cell.
 */
using UnityEngine;

public class RewardCell : RHMonoBehaviour
{
    public UISprite m_iconSrptie;
    public UILabel m_valueLabel;
    public AlignTools m_alignTools;

    public void Show(RewardType type, int id, int value)
    {
        // Groups thousands, e.g. 1234567 becomes 1,234,567, and zero still prints 0.
        Show(MRUtil.GetSmallRewardIcon(type, id), MRUtil.GetRewardScale(type), string.Format("{0:#,##0}", value));
    }

    public void Show(string iconSpriteName, Vector3 iconScale, string value)
    {
        cacheGameObject.SetActive(true);
        Util.SetUISpriteFileName(m_iconSrptie, iconSpriteName, true);
        // The null checks let a cell leave out any of these parts.
        if (m_iconSrptie)
            m_iconSrptie.cachedTransform.localScale = iconScale;
        if (m_valueLabel)
            m_valueLabel.text = value;
        if (m_alignTools)
            m_alignTools.SetAllign();
    }
}
