/**
 * @file 	: RacerUprageCell.cs
 * @brief	:
 */

using UnityEngine;

public class RacerUprageCell : MonoBehaviour {
	// *******************************************************
	// インスタンス変数
	// *******************************************************
	#region Instance Properties

	// Name
	[Header ( "Name")]
	public dhHorizontalLabelAlign m_nameAlign					= null;
	public UILabel m_engNameLabel								= null;
	public UILabel m_nameLabel									= null;

	// Stat
	[Header ( "Stat")]
	public StatCell m_speedStatCell								= null;
	public StatCell m_corneringStatCell							= null;
	public StatCell m_goldStatCell								= null;
	public StatCell m_gearStatCell								= null;

	// Team
	[Header ( "Team")]
	public UISprite m_teamIconSprite							= null;
	public UILabel m_teamNameLabel								= null;

	// Other
	[Header ( "Other")]
	public GameObject m_maxButtonObject							= null;
	public dhUIButton m_upgradeButton							= null;
	public GameObject m_infoButtonObject						= null;
	public UISprite m_characterIconSprite						= null;
	public UILabel m_levelLabel									= null;

	// Price
	[Header ( "Price")]
	public GameObject m_priceObject								= null;
	public UIGrid m_priceGrid									= null;
	public UILabel m_goldPriceLabel								= null;
	public AlignTools m_goldPriceAlignTools						= null;

	// Team Badge
	[Header ( "Team Badge")]
	public UILabel m_teamBadgeValueLabel						= null;
	public UISprite m_teamBadgeIconSprite						= null;
	public AlignTools m_teamBadgeAlignTools						= null;

	// Effect
	[Header ( "Effect")]
	public Spine.Unity.SkeletonAnimation m_effectSpine		= null;

	// DATA
	private CharacterData m_data								= null;
	/// <summary>
	/// The player's own instance of the character. When GetCharacter yields nothing, the cell shows
	/// the locked placeholder state.
	/// </summary>
	private Character m_character								= null;

	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public void Show ( CharacterData data, int depth )
	{
		m_data = data;

		m_character = DH_Singleton<CharacterManager>.Instance.GetCharacter ( data.id );

		// The effect's Spine depth is set to the depth of the list.
		Util.SetSpineDepth ( m_effectSpine, depth );

		if ( m_character )
		{
			if(m_engNameLabel)
			{
				m_engNameLabel.text = data.name_eng;
			}
			if(m_nameLabel)
			{
				// The native-language name is hidden when the language is English.
				m_nameLabel.cachedGameObject.SetActive( !( LangPack.langCode == LangPack.LangCode.en ) );
				m_nameLabel.text = data.name;
			}
			if ( m_nameAlign ) {
				m_nameAlign.Set ();
			}

			if ( m_speedStatCell ) {
				// These stat values are shown again by the Refresh at the end of Show, that time
				// with false as the last argument.
				m_speedStatCell.Show ( m_character.Speed, m_character.NextSpeed, true );
			}
			if ( m_corneringStatCell ) {
				m_corneringStatCell.Show ( m_character.Cornering, m_character.NextCornering, true );
			}
			if ( m_goldStatCell ) {
				m_goldStatCell.Show ( m_character.Gold, m_character.NextGold, true );
			}
			if ( m_gearStatCell ) {
				m_gearStatCell.Show ( m_character.Gear, m_character.NextGear, true );
			}

			// Team
			TeamData teamData = TeamTable.GetData( data.TeamID );
			if ( teamData ) {
				if(m_teamIconSprite)
				{
					m_teamIconSprite.cachedGameObject.SetActive(true);
					Util.SetUISpriteFileName(m_teamIconSprite, teamData.IconFileName, true);
				}
				if ( m_teamNameLabel ) {
					// Uses NGUI colour markup: the team colour opens before the English name and
					// [-] closes it, for example TEAM [ff0000]Red[-].
					m_teamNameLabel.text = "TEAM [" + teamData.Color + "]" + teamData.name_eng + "[-]";
				}
			}
		}
		else
		{
			// A locked character gets placeholders, zero stats and a hidden team icon.
			if(m_engNameLabel)
			{
				m_engNameLabel.text = "????";
			}
			if(m_nameLabel)
			{
				m_nameLabel.text = string.Empty;
			}
			if ( m_nameAlign ) {
				m_nameAlign.Set ();
			}

			if ( m_speedStatCell ) {
				m_speedStatCell.Show ( 0, 0, true );
			}
			if ( m_corneringStatCell ) {
				m_corneringStatCell.Show ( 0, 0, true );
			}
			if ( m_goldStatCell ) {
				m_goldStatCell.Show ( 0, 0, true );
			}
			if ( m_gearStatCell ) {
				m_gearStatCell.Show ( 0, 0, true );
			}

			// Image
			if ( m_teamIconSprite ) {
				m_teamIconSprite.cachedGameObject.SetActive ( false );
			}

			// Team
			if ( m_teamNameLabel ) {
				m_teamNameLabel.text = "TEAM ????";
			}
			if ( m_levelLabel ) {
				m_levelLabel.text = "Lv. ??";
			}
		}

		// Image
		Util.SetUISpriteFileName ( m_characterIconSprite, m_character ? data.UpgradeIconFileName : data.UpgradeIconFileName + "_off", true );

		// infoButton
		if ( m_infoButtonObject ) {
			// The info button shows only for characters the player has.
			m_infoButtonObject.SetActive ( m_character ? true : false );
		}

		// Refresh
		this.Refresh ();
	}

	/// <summary>
	/// Refresh also runs after an upgrade and after the shop closes, so it redraws every price,
	/// level and button state.
	/// </summary>
	public void Refresh()
	{
		if ( m_upgradeButton ) {
			// Locked cells show the upgrade button but disabled. Owned cells show it enabled and
			// hide it at max level.
			m_upgradeButton.Enabled = m_character ? true : false;

			// object, buy, max
			m_upgradeButton.cacheGameObject.SetActive ( !m_character ? true : m_character && !m_character.IsMax );
		}

		// object, buy, max
		if ( m_maxButtonObject ) {
			// For owned characters the max marker and the price are shown as opposites; locked
			// cells show neither.
			m_maxButtonObject.SetActive ( m_character && m_character.IsMax ? true : false );
		}

		// Price
		if ( m_priceObject ) {
			m_priceObject.SetActive ( m_character && !m_character.IsMax ? true : false );
		}

		// teamBadge stays 0 for locked cells, which keeps the badge price hidden below.
		long teamBadge = 0;
		if ( m_character )
		{
			// Stat UI
			if ( m_speedStatCell ) {
				m_speedStatCell.Show ( m_character.Speed, m_character.NextSpeed, false );
			}
			if ( m_corneringStatCell ) {
				m_corneringStatCell.Show ( m_character.Cornering, m_character.NextCornering, false );
			}
			if ( m_goldStatCell ) {
				m_goldStatCell.Show ( m_character.Gold, m_character.NextGold, false );
			}
			if ( m_gearStatCell ) {
				m_gearStatCell.Show ( m_character.Gear, m_character.NextGear, false );
			}

			teamBadge = m_character.EnchantTeamBadgePrice;

			if ( 0 < teamBadge )
			{
				// TeamBadge Icon
				Util.SetUISpriteFileName ( m_teamBadgeIconSprite, MRUtil.GetWealthIcon ( WealthType.TeamBadge, m_character.Data.TeamID ), true );

				if ( m_teamBadgeValueLabel ) {
					// Adds thousands separators; for example, 12345 becomes 12,345.
					m_teamBadgeValueLabel.text = string.Format ( "{0:#,##0}", teamBadge );
				}
				if ( m_teamBadgeAlignTools ) {
					m_teamBadgeAlignTools.SetAllign ();
				}
			}

			// priceGold Text
			if ( m_goldPriceLabel ) {
				m_goldPriceLabel.text = string.Format ( "{0:#,##0}", m_character.EnchantGoldPrice );
			}
			if ( m_goldPriceAlignTools ) {
				m_goldPriceAlignTools.SetAllign ();
			}
			if ( m_levelLabel ) {
				// The level number is wrapped in NGUI colour markup and closed by [-].
				m_levelLabel.text = string.Format ( "Lv. [0ffffc]{0}[-]", m_character.EnchantLevel );
			}
		}

		if ( m_teamBadgeAlignTools ) {
			// The badge price shows only for owned characters whose upgrade needs badges.
			m_teamBadgeAlignTools.cacheGameObject.SetActive ( m_character && 0 < teamBadge );
		}

		// Reposition
		if ( m_priceGrid ) {
			// The grid lays itself out again after items are toggled, so the visible prices sit
			// next to each other.
			m_priceGrid.Reposition ();
		}
	}

	#endregion

	// *******************************************************
	// 이벤트 핸들러 델리게이트 메서드
	// *******************************************************
	#region Event Handler

	public void onClickInfo()
	{
		if ( m_data )
		{
			var popupData = new CharacterInfoPopupData(m_data);

			PopupUI.ShowPopup( PopupType.CharacterInfoPopup, popupData, null, null, true );
		}
	}

	public void onClickUpgrade()
	{
		if ( !m_character ) {
			return;
		}

		long enchangePrice = m_character.EnchantGoldPrice;
		long ecnhantTeamBadgePrice = m_character.EnchantTeamBadgePrice;

		// Gold is checked first, then the team's badges, and a shortfall in either opens the shop
		// prompt for that currency. For example, a price of 500 with 300 gold shows the gold
		// prompt.
		if ( enchangePrice <= Wealth.Instance.Gold )
		{
			if ( ecnhantTeamBadgePrice <= Wealth.Instance.GetTeamBadge( m_character.Data.TeamID ) ) {
				// Gold is spent before badges. The enchant, save, refresh and effect run only when
				// both calls return true.
				if ( Wealth.Instance.UseGold( enchangePrice ) && Wealth.Instance.UseTeamBadge( m_character.Data.TeamID, ecnhantTeamBadgePrice ) )
				{
					SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "upgrade", false);

					// character enchant
					m_character.OnEnchant ();

					// Save
					DH_Singleton<CharacterManager>.Instance.SaveCharacterData ();

					// Refresh
					Refresh ();

					// Effect
					if ( m_effectSpine )
					{
						// The effect object is activated, reinitialized and plays "animation" once
						// on track 0.
						m_effectSpine.gameObject.SetActive ( true );
						m_effectSpine.Initialize ( true );
						m_effectSpine.state.SetAnimation ( 0, "animation", false );
					}

					// After the stat change, the game layer is asked to update its track gold per
					// second.
					UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec ();
				}
			} else {
				var inducePopupData = new ShopInducePopupData( LangPack.Get ( "ShopInducePopupDescTeamBadge" ) );

				PopupUI.ShowPopup( PopupType.ShopInducePopup, inducePopupData, delegate() {
					var shopPopupData = new ShopPopupData( ShopTabMenu.Other );
					MRUtil.ShowShopPopup( shopPopupData, delegate() {
						Refresh ();
					});
				}, null, true);
			}
		}
		else
		{
			var inducePopupData = new ShopInducePopupData( LangPack.Get ( "ShopInducePopupDescGold" ) );

			PopupUI.ShowPopup( PopupType.ShopInducePopup, inducePopupData, delegate() {
				var shopPopupData = new ShopPopupData( ShopTabMenu.Other );
				MRUtil.ShowShopPopup( shopPopupData, delegate() {
					Refresh ();
				});
			}, null, true);
		}
	}
	#endregion
}
