/**
 * @file 	: QuestManager.cs
 * @brief	:
 */

using System.Collections.Generic;
using UnityEngine;

using MiniJSON;

public class QuestManager : DH_Singleton<QuestManager>
{
	// *******************************************************
	// インスタンス変数
	// *******************************************************
	#region Instance Properties

	private QuestData m_currentQuestData		= null;
	public QuestData CurrentQuestData			{ get { return m_currentQuestData; } }

	private int m_currentValue					= 0;
	public int CurrentValue						{ get { return m_currentValue; } }

	/// <summary>
	/// True once a quest is loaded and the counter has reached its Goal; with Goal 5, any value
	/// from 5 upward counts as complete. With no quest, the data object's bool conversion makes it
	/// false.
	/// </summary>
	public bool isComplete
	{
		get
		{
			return CurrentQuestData && CurrentQuestData.Goal <= CurrentValue;
		}
	}

	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public void LoadQuests()
	{
		// All quest progress is kept as one JSON string in PlayerPrefs, and an empty default marks
		// a first run.
		var jsonString = PlayerPrefs.GetString (Config.SAVE_QUEST_KEY, string.Empty);

		if ( 0 < jsonString.Length )
		{
			var dictionary = Json.Deserialize (jsonString) as Dictionary<string,object>;

			// A missing key leaves its field as it is. A save made after the chain ended has no
			// QuestCurrentID, so on a fresh manager the quest stays null.
			if ( dictionary.ContainsKey ( "QuestCurrentValue" ) )
			{
				// MiniJSON boxes integers as long, so the value is unboxed to long before it is
				// narrowed to int.
				m_currentValue = (int)(long)dictionary [ "QuestCurrentValue" ];
			}
			if ( dictionary.ContainsKey ( "QuestCurrentID" ) )
			{
				m_currentQuestData = QuestTable.GetData( (int)(long)dictionary [ "QuestCurrentID" ] );
			}
		}
		else
		{
			// On a first run the chain starts at quest 1 with zero progress and is saved at once,
			// so the next load takes the stored branch.
			m_currentValue = 0;
			m_currentQuestData = QuestTable.GetData (1);

			SaveQuests ();
		}
	}

	public void SaveQuests()
	{
		var dictionary = new Dictionary<string, object>();

		dictionary.Add ( "QuestCurrentValue", m_currentValue );

		// Once the chain has ended there is no quest, so only the progress value is written.
		if ( m_currentQuestData ) {
			dictionary.Add ( "QuestCurrentID", m_currentQuestData.id );
		}

		var jsonString = Json.Serialize (dictionary);

		PlayerPrefs.SetString (Config.SAVE_QUEST_KEY, jsonString);
	}

	/// <summary>
	/// Adds the quest value.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="value">Plus value.</param>
	/// <param name="id">Target id.</param>
	public void AddQuestValue(QuestType type, int value, int id = 0)
	{
		// Progress counts only when a quest is active, its type matches and it is not yet
		// complete. Its TargetID must also be 0, meaning any target, or equal to id.
		if ( CurrentQuestData && CurrentQuestData.QuestType == type && CurrentQuestData.Goal > m_currentValue
			&& (CurrentQuestData.TargetID == 0 || CurrentQuestData.TargetID == id)
		)
		{
			// Progress is clamped to Goal: with Goal 10, current 8 and value 5, the result is
			// min(10, 13) = 10.
			m_currentValue = Mathf.Min( CurrentQuestData.Goal, m_currentValue+value );

			// Caster
			if ( CurrentQuestData.Goal <= m_currentValue && 0.3f > Random.value ) {
				UI_Singleton<CasterManager>.Instance.Show (CasterTiriggerType.QuestComplete);
			}

			UI_Singleton<QuestUI>.Instance.Refresh ();

			// Progress is saved on every counted addition, after the UI refresh.
			SaveQuests ();

			Debug.Log ( string.Format("Quest Type:{0} Cu:{1} Finish:{2}",CurrentQuestData.QuestType, m_currentValue, CurrentQuestData.Goal <= m_currentValue) );
		}
	}

	public void OnReward()
	{
		// The reward is paid only once the goal is met. If the RewardPoolID finds no data, nothing
		// happens and the quest stays complete.
		if ( CurrentQuestData && CurrentQuestData.Goal <= m_currentValue )
		{
			var data = RewardPoolTable.GetData ( CurrentQuestData.RewardPoolID );

			if ( data ) {
				MRUtil.ReceiveRewardPool ( data, 1, 0 );

				// The quest advances before the popup opens, so the quest panel already shows the
				// next quest.
				nextQuest ();

				RewardPopupData popupData = new RewardPopupData(data, LangPack.Get("RewardPopupQuestDesc"), "REWARD", true);

				PopupUI.ShowPopup(PopupType.RewardPopup, popupData, null, null, true);
			}
		}
	}

	public void OnPass()
	{
		// Skipping is allowed only for quests flagged Pass, and it grants no reward.
		if ( CurrentQuestData && CurrentQuestData.Pass ) {
			nextQuest ();
		}
	}

	void nextQuest()
	{
		// Progress is cleared before the quest changes.
		m_currentValue = 0;

		// A NextQuestID of 0 or less ends the chain. The null quest makes QuestUI hide itself and
		// makes SaveQuests leave out the id.
		if ( CurrentQuestData && 0 < CurrentQuestData.NextQuestID ) {
			m_currentQuestData = QuestTable.GetData (CurrentQuestData.NextQuestID);
		} else {
			m_currentQuestData = null;
		}

		UI_Singleton<QuestUI>.Instance.Refresh ();

		SaveQuests ();
	}

	public void Reset()
	{
		m_currentValue = 0;
		// Restarts the chain from quest 1 with zero progress.
		m_currentQuestData = QuestTable.GetData (1);

		SaveQuests ();

		UI_Singleton<QuestUI>.Instance.Refresh ();
	}
	#endregion
}
