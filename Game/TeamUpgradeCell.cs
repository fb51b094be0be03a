/*
 * Drives one row of the team upgrade list. Show stores the team and fills the fixed parts: names,
 * large icon, member thumbnails and the buff text. Refresh fills the parts that change after an
 * upgrade: current and next value, level and the price button. onClick spends team badges through
 * Wealth, asks TeamBuffManager to enchant, then calls Refresh. If the badges cannot be spent, it
 * offers the shop instead and refreshes when the shop closes.
 */
using UnityEngine;

public class TeamUpgradeCell : RHMonoBehaviour {

	[Header("Name")]
	public dhHorizontalLabelAlign m_nameAlign;
	public UILabel m_engNameLabel;
	public UILabel m_nameLabel;

	[Header("Team Buff")]
	public UILabel m_teamBuffLabel;
	public UILabel m_teamBuffSubLabel;
	public dhVerticalLabelAlign m_teamBuffAlign;
	public UILabel m_currentValueLabel;
	public UILabel m_nextValueLabel;

	[Header("Other")]
	public UISprite m_iconSprite;
	public UILabel m_levelLabel;
	public ThumbnailCharacterCell[] m_teamRacerCells;

	public dhUIButton m_button;

	public Spine.Unity.SkeletonAnimation m_effectSpine;

	TeamData m_data;
	public void Show( TeamData data , int depth )
	{
		m_data = data;

		// The depth is set even when data is empty, so the effect animation still sorts against
		// the list it sits in.
		Util.SetSpineDepth( m_effectSpine, depth );

		if( data )
		{
			if( m_engNameLabel )
			{
				m_engNameLabel.text = "[0ffffc]Team[-] " + data.name_eng;
			}

			if( m_nameLabel )
			{
				// The localized name is hidden for English, where the English name above already
				// says it.
				m_nameLabel.cachedGameObject.SetActive( LangPack.LangCode.en != LangPack.langCode );
				m_nameLabel.text = string.Format( "{0} {1}", LangPack.Get("Team"), data.name );
			}

			if( m_nameAlign ) m_nameAlign.Set();

			Util.SetUISpriteFileName( m_iconSprite, data.IconFileNameLarge );

			for( int i = 0; i < m_teamRacerCells.Length; ++i )
			{
				// Slots past the team's size get id 0 and are hidden; for example, three IDs in
				// four cells leave the last cell off.
				m_teamRacerCells[ i ].Show( i < data.TeamCharacterIDs.Length ? data.TeamCharacterIDs[ i ] : 0, i < data.TeamCharacterIDs.Length );
			}
			
			TeamBuff teamBuff = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(m_data.id);
			if( teamBuff )
			{
				if( m_teamBuffLabel )
				{
					m_teamBuffLabel.text = teamBuff.GetDesc();
				}

				if( m_teamBuffSubLabel )
				{
					m_teamBuffSubLabel.text = teamBuff.GetSubDesc();
				}

				if( m_teamBuffAlign ) m_teamBuffAlign.Set();
			}
		}
		
		Refresh();
	}

	public void Refresh()
	{
		// isOpen means the player owns at least one of the team's characters. isCharacter means a
		// positive price was put on the button.
		bool isCharacter = false;
		bool isOpen = false;
		
		if( m_data )
		{
			for( int i = 0; i < m_data.TeamCharacterIDs.Length; ++i )
			{
				if( DH_Singleton<CharacterManager>.Instance.isCharacter( m_data.TeamCharacterIDs[ i ] ) )
				{
					isOpen = true;
					break;
				}
			}
			
			TeamBuff teamBuff = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(m_data.id);
			if( teamBuff )
			{
				if( m_currentValueLabel )
				{
					m_currentValueLabel.text = string.Format( "{0:0.#}%", teamBuff.Value * 100.0f );
				}
				
				if( m_nextValueLabel )
				{
					m_nextValueLabel.text = !teamBuff.IsMax ? string.Format( "{0:0.#}%", teamBuff.GetEnchantNextValue() * 100.0f ) : "MAX";
				}
				
				if( m_levelLabel )
				{
					m_levelLabel.text = string.Format( "Lv. [0ffffc]{0}[-]", teamBuff.EnchantLevel );
				}
				
				if( isOpen )
				{
					int price = teamBuff.GetEnchantPrice();
					
					// A price of 0 or less leaves isCharacter false, so the button stays disabled.
					if( 0 < price && m_button )
					{
						m_button.SetIconSpriteName( m_data.BadgeIconFileName );
						m_button.SetValue( string.Format( "{0:#,##0}", price ) );
						isCharacter = true;
					}
				}
				
				// At max level the button is hidden, not just disabled.
				if( m_button ) m_button.cacheGameObject.SetActive( !teamBuff.IsMax );
			}
		}
		
		// With no data, no buff or no owned member, this ends up false.
		if( m_button ) m_button.Enabled = isOpen && isCharacter;
	}
	
	public void onClick()
	{
		Debug.Log( "onClick" );
		
		if( !m_data ) return;

		TeamBuff teamBuff = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(m_data.id);
		
		if( teamBuff )
		{
			// The price is read before the enchant, because the enchant changes the level and so
			// the next price.
			bool ret = Wealth.Instance.UseTeamBadge( m_data.id, teamBuff.GetEnchantPrice() );
			
			if( ret )
			{
				SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "upgrade" );
				DH_Singleton<TeamBuffManager>.Instance.OnEnchantTeamBuff( m_data.id );
				
				// Refresh runs right after the enchant, so the labels and the button already show
				// the new level while the effect plays.
				Refresh();

				if( m_effectSpine )
				{
					m_effectSpine.gameObject.SetActive( true );
					m_effectSpine.Initialize( true );
					m_effectSpine.state.SetAnimation( 0 , "animation" , false );
				}
				
				// Gold per second is recalculated, presumably so the new buff value reaches that
				// income figure.
				UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
			}
			else
			{
				SoundManager.instance.PlaySound( SoundManager.SoundType.effect , "btn_main" );
				
				ShopInducePopupData data = new ShopInducePopupData( LangPack.Get("ShopInducePopupDescTeamBadge") );
				// The popup's confirm action opens the shop on its Other tab and refreshes this
				// row when the shop closes, in case badges were bought.
				PopupUI.ShowPopup( PopupType.ShopInducePopup, data, () =>
				                  {
					ShopPopupData shopData = new ShopPopupData( ShopTabMenu.Other );
					MRUtil.ShowShopPopup( shopData,
					                     () => 
					                     { 
						Refresh(); 
					});
				},null,true);
			}
		}
	}
}
