/*
 * One row of the parts upgrade list: shows a buff's icon, name, description and current stat
 * beside its next-level preview, and lets the player pay to raise its enchant level. Show binds
 * the buff and its fixed texts and then calls Refresh, which redraws everything that depends on
 * the enchant level. onClick spends currency through Wealth, enchants, and on success refreshes
 * and replays the Spine effect; when the spend fails it routes the player to the shop instead.
 */
using UnityEngine;
using Spine.Unity;

public class PartsUpagrdeCell : MonoBehaviour
{
    public UISprite     m_iconSprite;
    public UILabel      m_levelLabel;
    public UILabel      m_nameLabel;
    public UILabel      m_descLabel;
    public StatCell     m_statCell;
    public dhUIButton   m_button;

    [Header("Effect")]
    public SkeletonAnimation    m_effectSpine;

    Buff    m_buff;

    public void Show(Buff buff, int depth)
    {
        // Makes the first Refresh after binding pass true as the stat cell's last argument;
        // Refresh clears the flag, so refreshes after upgrades pass false.
        isFrist = true;
        m_buff = buff;
        Util.SetSpineDepth(m_effectSpine, depth);

        if (buff)
        {
            Util.SetUISpriteFileName(m_iconSprite, buff.Data.IconFileName, true);

            if (m_nameLabel)
                m_nameLabel.text = buff.Data.name_eng;

            if (m_descLabel)
                m_descLabel.text = buff.Data.descript;

            if (m_statCell)
            {
                m_statCell.formatFloat = buff.Data.ViewFormat;
                m_statCell.SetTitle(LangPack.Get(string.Format("Desc_{0}", buff.Data.SkillType)));
                m_statCell.MaxValue = buff.Data.MaxValue;
            }
        }
        Refresh();
    }

    bool isFrist = true;
    public void Refresh()
    {
        if (m_buff)
        {
            if (m_levelLabel)
                m_levelLabel.text = string.Format("Lv. [0ffffc]{0}[-]", m_buff.EnchantLevel);

            // Next level's enchant row (current level + 1); when it is missing or the buff is
            // maxed, only the current value is shown, with -1 as the preview, and the button is
            // disabled.
            EnchantData enchant = EnchantTable.GetData(m_buff.EnchantLevel + 1);
            if (enchant && !m_buff.isMax)
            {
                // Preview applies the buff's operator to the current value and the increase:
                // batteries use the battery increase as is, other types multiply the other-buff
                // increase by the buff's increment level. The result is then scaled by ViewRate,
                // like the current value.
                float preValue = MRUtil.Operator(m_buff.Data.Operator, m_buff.Value, m_buff.Data.SkillType != SkillType.Battery ? enchant.OtherBuffEnchantIncrease * m_buff.Data.EnchantIncrementLevel : enchant.BatteryBuffEnchantIncrease) * m_buff.Data.ViewRate;

                if (m_statCell)
                    m_statCell.Show(m_buff.Value * m_buff.Data.ViewRate, preValue, isFrist);

                if (m_button)
                    m_button.SetValue(string.Format("{0:#,##0}", m_buff.GetEnchantPrice()));
            }
            else
            {
                if (m_statCell)
                    m_statCell.Show(m_buff.Value * m_buff.Data.ViewRate, -1f, true);
            }

            if( m_button )
            {
                // Uses the same condition that chose the preview branch, so a maxed buff can never
                // be clicked for an upgrade.
                m_button.Enabled = enchant && !m_buff.isMax;
                m_button.SetIconSpriteName(MRUtil.GetWealthIcon(m_buff.Data.WealthType));
            }
        }

        if (isFrist) isFrist = false;
    }

    public void onClick()
    {
        if (!m_buff) return;

        // Use returning false means the price could not be paid; the else branch then opens a shop
        // prompt with gold or cash text, whose confirm opens the shop on its Other tab and refreshes
        // this cell when that closes.
        bool enchant = Wealth.Instance.Use(m_buff.Data.WealthType, 0, m_buff.GetEnchantPrice());

        if (enchant)
        {
            // A failed enchant only plays the button sound, even though Use has already succeeded.
            bool success = m_buff.OnEnchant();          // 강화

            if (success)
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "upgrade");
                Refresh();

                if (m_effectSpine)
                {
                    m_effectSpine.gameObject.SetActive(true);
                    // Initialize(true) comes before SetAnimation so the one-shot "animation"
                    // starts over on each successful upgrade.
                    m_effectSpine.Initialize(true);
                    m_effectSpine.state.SetAnimation(0, "animation", false);
                }
            }
            else
            {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main");
            }
        }
        else
        {
            // 재화 부족
            ShopInducePopupData data = new ShopInducePopupData(LangPack.Get(m_buff.Data.WealthType == WealthType.Gold ? "ShopInducePopupDescGold" : "ShopInducePopupDescCash"));
            PopupUI.ShowPopup(PopupType.ShopInducePopup, data
                , () =>
                {
                    ShopPopupData shopData = new ShopPopupData(ShopTabMenu.Other);

                    MRUtil.ShowShopPopup(shopData
                        , () =>
                        {
                            Refresh();
                        });
                });


        }
    }

}
