/*
 * Row for one Other-tab buff upgrade. Show stores the buff, sets the spine depth and the static
 * texts, and Refresh fills the level, current and next values and the diamond price. onClick
 * spends diamonds, enchants the buff and plays a one-shot effect, or offers the shop when diamonds
 * fall short.
 */
using UnityEngine;

public class OtherUpgradeCell : MonoBehaviour
{
	public UISprite m_iconSprite;
	public UILabel m_levelLabel;
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public UILabel m_subDescLabel;
	
	public UILabel m_currentValueLabel;
	public UILabel m_nextValueLabel;
	public dhUIButton m_button;
	
	[Header ("Effect")]
	public Spine.Unity.SkeletonAnimation m_effectSpine;
	
	private Buff m_buff;

	public void Show(Buff buff, int depth){
		m_buff = buff;
		
		Util.SetSpineDepth( m_effectSpine, depth );
		
		if ( buff ) {
			Util.SetUISpriteFileName(m_iconSprite, buff.Data.IconFileName);
			if( m_nameLabel )
				m_nameLabel.text = buff.Data.name_eng;
			if( m_descLabel )
				m_descLabel.text = buff.Data.descript;
			// A SubDescKey of one character or less means no sub-description.
			if( m_subDescLabel )
				m_subDescLabel.text = (buff.Data.SubDescKey.Length <= 1) ? string.Empty : LangPack.Get(buff.Data.SubDescKey);
		}
		
		Refresh ();
	}
	
	public void Refresh(){
		
		if ( !m_buff )
			return ;
		
		if ( m_levelLabel )
			m_levelLabel.text = string.Format ("Lv. [0ffffc]{0}[-]", m_buff.EnchantLevel);

        // Purchase-unlocked buffs still at level 0 or below show "-" instead of their value.
        if (m_currentValueLabel) //이전 버전에서 보석상자 터치시 드라이버 활성화 관련 문제가 되는 항목이어서 초기 레벨 일경우 비활성화 시켜주었습니다.
            m_currentValueLabel.text = (m_buff.Data.UsePurchase == true && m_buff.EnchantLevel <= 0) ? "-" : string.Format(m_buff.Data.ViewFormat, (m_buff.Value * m_buff.Data.ViewRate));

        // Next-level numbers come from the enchant table row for level + 1; with no row, or at
        // max, the next value reads MAX and the button is hidden.
        EnchantData enchantData = EnchantTable.GetData(m_buff.EnchantLevel+1);
		if ( enchantData && !m_buff.isMax ) {
			// Applies the buff's operator to the current value and OtherBuffEnchantIncrease x
			// EnchantIncrementLevel, then scales by ViewRate like the current value.
			float nextVlaue = MRUtil.Operator(m_buff.Data.Operator, m_buff.Value, enchantData.OtherBuffEnchantIncrease * m_buff.Data.EnchantIncrementLevel) * m_buff.Data.ViewRate;
			if( m_nextValueLabel )
				m_nextValueLabel.text = string.Format(m_buff.Data.ViewFormat, (nextVlaue));
			if ( m_button )
				m_button.SetValue( string.Format ("{0:#,##0}", m_buff.GetEnchantPrice()) );
		}else{
			if( m_nextValueLabel )
				m_nextValueLabel.text = "MAX";
		}
		
		if ( m_button )
			m_button.cacheGameObject.SetActive( enchantData && !m_buff.isMax );
	}
	
	public void onClick(){
		if ( !m_buff )
			return ;
		
		// Diamonds are taken before OnEnchant runs; the effect spine is re-initialized and plays
		// its animation once only when OnEnchant succeeds.
		if ( Wealth.Instance.UseDiamond( m_buff.GetEnchantPrice() ) ) {
			if ( m_buff.OnEnchant() ) {
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "upgrade", false);
				Refresh ();
				if ( m_effectSpine ) {
					m_effectSpine.gameObject.SetActive(true);
					m_effectSpine.Initialize(true);
					m_effectSpine.state.SetAnimation(0, "animation", false);
				}
			}else{
				SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);
			}
		}else{
			ShopInducePopupData popupData = new ShopInducePopupData(LangPack.Get("ShopInducePopupDescCash"));
			PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, () => {
				ShopPopupData data = new ShopPopupData(ShopTabMenu.Other);
				MRUtil.ShowShopPopup(data, () => {
					Refresh();
				});
			}, null, true);
		}
	}
}
