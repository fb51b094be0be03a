/*
 * Pooled icon cell: Status Cache marks it free for reuse and Play marks it in use. Show(TeamBuff)
 * fills the icon and a percentage label, or hides the cell when no buff is given.
 */
using UnityEngine;

public class BuffThumbnailCell : RHMonoBehaviour {

    public CommonStatus Status = CommonStatus.Cache;

    public UISprite m_iconSprite;
    public UILabel m_valueLabel;

    public virtual void Show()
    {
        Status = CommonStatus.Play;
        cacheGameObject.SetActive(true);
    }

    public void Show(TeamBuff buff)
    {
        if (buff)
        {
            Show();
            
            Util.SetUISpriteFileName(m_iconSprite, buff.TeamData.BuffIconFileName);
            if (buff.Skill && m_valueLabel)
            {
                // A Rate of 0.125 shows as 12.5% and 0.1 as 10%, because the format keeps at most
                // one optional decimal.
                m_valueLabel.text = string.Format("{0:0.#}%", buff.Skill.Rate * 100f);
            }
            else if (m_valueLabel)
            {
                m_valueLabel.text = string.Empty;
            }
        }
        else
        {
            Hide();
        }
    }

    public virtual void Hide()
    {
        cacheGameObject.SetActive(false);
        Status = CommonStatus.Cache;
    }

    public void onClick()
    {
        // 도움맠 이동
        FaqDetailPopupData data = new FaqDetailPopupData(FaqTable.GetData(9));
        PopupUI.ShowPopup(PopupType.FaqDetailPopup, data);
    }


}
