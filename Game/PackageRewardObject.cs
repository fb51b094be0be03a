/*
 * Shows one reward entry of a package: its icon, English name and amount.
 */
using UnityEngine;

public class PackageRewardObject : RHMonoBehaviour {
    public UILabel m_nameLabel;
    public UILabel m_valueLabel;
    public UISprite m_iconSprite;

    public void Show(RewardType type, int id, int value) {
		cacheGameObject.SetActive(true);
        Util.SetUISpriteFileName(m_iconSprite, MRUtil.GetRewardIcon(type, id));

        if (m_nameLabel)
            m_nameLabel.text = MRUtil.GetRewardNameEng(type, id);

        // Cars show a count like X3; other rewards use thousands separators, e.g. 12345 as 12,345.
        if (m_valueLabel)
            m_valueLabel.text = (type == RewardType.Car) ? string.Format("X{0}", value) : string.Format("{0:#,##0}", value);
    }
}
