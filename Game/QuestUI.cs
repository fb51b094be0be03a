/**
 * @file 	: QuestUI.cs
 * @brief	:
 */

using UnityEngine;

public class QuestUI : UI_Singleton<QuestUI>
{
	// *******************************************************
	// インスタンス変数
	// *******************************************************
	#region Instance Properties

	public UIProgressBar m_progressBar			= null;
	public GameObject m_iconObject				= null;
	public GameObject m_contentObject			= null;
	public GameObject m_rewardObject			= null;
	public UILabel m_descLabel					= null;

	[Header ( "Pass" )]
	public GameObject m_passObject				= null;

	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public void Init()
	{
		// Init only runs a first Refresh. The view keeps no quest state of its own and reads
		// everything from QuestManager.
		Refresh ();
	}

	void OnChangeLang()
	{
		// Rebuilds the panel so that localized strings are fetched again from LangPack.
		Refresh ();
	}

	public override void Refresh ()
	{
		base.Refresh ();

		// With no current quest, whether the chain has ended or nothing is loaded, the whole panel
		// is hidden and nothing else is updated.
		if ( !DH_Singleton<QuestManager>.Instance.CurrentQuestData )
		{
			cacheGameObject.SetActive ( false );

			return;
		}

		// Active
		cacheGameObject.SetActive ( true );

		// ProgressBar
		if ( m_progressBar )
		{
			// The fill ratio is progress divided by goal as a float; for example, 3 of 10 gives
			// 0.3.
			m_progressBar.Set ( DH_Singleton<QuestManager>.Instance.CurrentValue/(float)DH_Singleton<QuestManager>.Instance.CurrentQuestData.Goal, true );
		}

		// Icon
		if ( m_rewardObject ) {
			// The reward icon and the normal icon are never shown together; completion decides
			// which one is active.
			m_rewardObject.SetActive ( DH_Singleton<QuestManager>.Instance.isComplete );
		}
		if ( m_iconObject ) {
			m_iconObject.SetActive ( !DH_Singleton<QuestManager>.Instance.isComplete );
		}

		if ( m_passObject ) {
			// The pass button shows only while the quest is unfinished and marked Pass.
			m_passObject.SetActive ( !DH_Singleton<QuestManager>.Instance.isComplete && DH_Singleton<QuestManager>.Instance.CurrentQuestData.Pass );
		}

		if ( DH_Singleton<QuestManager>.Instance.isComplete )
		{
			// Desc
			if ( m_descLabel ) {
				// A completed quest replaces the description with the reward prompt and forces the
				// content panel open.
				m_descLabel.text = LangPack.Get ( "QuestCompleteRewardDesc" );
			}

			// Content
			if ( m_contentObject ) {
				m_contentObject.SetActive ( true );
			}
		}
		else
		{
			// Desc
			if ( m_descLabel )
			{
				// A positive TargetID means the quest names one specific item, so its name is
				// looked up in the table that matches the quest type.
				if ( 0 < DH_Singleton<QuestManager>.Instance.CurrentQuestData.TargetID )
				{
					string name = null;
					// 제목에 쓰일 타겟 이름 가져오기
					switch ( DH_Singleton<QuestManager>.Instance.CurrentQuestData.QuestType )
					{
					// Car
					case QuestType.CarFusion:
					case QuestType.CarGain:
					case QuestType.CarRareGain:
					case QuestType.CarSell:
					case QuestType.TrackStart:
					case QuestType.TrackFinishCar:
						{
							var data = CarTable.GetData( DH_Singleton<QuestManager>.Instance.CurrentQuestData.TargetID );
							if ( data )
							{
								name = data.name;
							}
						}
						break;

					// Track
					case QuestType.TrackFinish:
					case QuestType.TrackUpgradeGold:
					case QuestType.TrackUpgradeTeamBadge:
					case QuestType.TrackUpgradeSlot:
						{
							var data = TrackTable.GetData( DH_Singleton<QuestManager>.Instance.CurrentQuestData.TargetID );
							if ( data )
							{
								name = data.name;
							}
						}
						break;

					// Character
					case QuestType.UpgradeCharacter:
						{
							var data = CharacterTable.GetData ( DH_Singleton<QuestManager>.Instance.CurrentQuestData.TargetID );
							if ( data ) {
								name = data.name;
							}
						}
						break;

					// Team
					case QuestType.GainTeamBadge:
					case QuestType.UpgradeTeam:
						{
							var data = TeamTable.GetData ( DH_Singleton<QuestManager>.Instance.CurrentQuestData.TargetID );
							if ( data ) {
								name = data.name;
							}
						}
						break;

					// Other
					case QuestType.UpgradeOther:
						{
							var data = BuffTable.GetData ( DH_Singleton<QuestManager>.Instance.CurrentQuestData.TargetID );
							if ( data ) {
								name = data.name;
							}
						}
						break;
					}

					// For types not listed in the switch, or ids with no table row, name stays
					// null and the label keeps its previous text.
					if ( name != null ) {
						// The key is the type name plus "_EachDesc", for example CarGain_EachDesc,
						// formatted with {0} as the name, {1} as progress and {2} as goal.
						m_descLabel.text = string.Format ( LangPack.Get (string.Format ( "{0}_EachDesc", DH_Singleton<QuestManager>.Instance.CurrentQuestData.QuestType )),
							name,
							DH_Singleton<QuestManager>.Instance.CurrentValue,
							DH_Singleton<QuestManager>.Instance.CurrentQuestData.Goal );
					}
				}
				else
				{
					// Quests with no target use the type name plus "_AllDesc", with {0} as
					// progress and {1} as goal.
					m_descLabel.text = string.Format ( LangPack.Get (string.Format ( "{0}_AllDesc", DH_Singleton<QuestManager>.Instance.CurrentQuestData.QuestType )),
						DH_Singleton<QuestManager>.Instance.CurrentValue,
						DH_Singleton<QuestManager>.Instance.CurrentQuestData.Goal );
				}
			}
		}
	}

	#endregion

	// *******************************************************
	// 이벤트 핸들러 델리게이트 메서드
	// *******************************************************
	#region Event Handler

	public void onClick()
	{
		// Tapping a finished quest claims its reward. Otherwise the tap plays a click and toggles
		// the content panel.
		if ( DH_Singleton<QuestManager>.Instance.isComplete )
		{
			DH_Singleton<QuestManager>.Instance.OnReward ();

			// Refresh
			Refresh ();
		}
		else
		{
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_main", false);

			// Content 표시 여부
			if ( m_contentObject ) {
				m_contentObject.SetActive ( !m_contentObject.activeSelf );
			}
		}
	}

	public void onClickPass()
	{
		if ( !DH_Singleton<QuestManager>.Instance.isComplete ) {
			// The pass flow is a confirm popup followed by the rewarded video with id 9. Only a
			// successful view skips the quest and refreshes the panel.
			var popup = PopupUI.ShowPopup ( PopupType.QuestPassPopup, null, delegate() {
				UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo ( 9, delegate(bool success) {
					if ( success ) {
						DH_Singleton<QuestManager>.Instance.OnPass ();

						// Refresh
						Refresh ();
					}
				} );
			}, null, true );
		}
	}

	#endregion
}
