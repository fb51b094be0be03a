/**
 * @file 	: QuestData.cs
 * @brief	:
 */

using UnityEngine;

public class QuestData : RHEntity
{
	// *******************************************************
	// インスタンス変数
	// *******************************************************
	#region Instance Properties

	public QuestType QuestType			{ get; protected set; }
	public int RewardPoolID				{ get; protected set; }
	public int Goal						{ get; protected set; }
	public int TargetID					{ get; protected set; }
	public int NextQuestID				{ get; protected set; }
	public bool Pass					{ get; protected set; }
	public bool ShortCut				{ get; protected set; }

	#endregion

	// *******************************************************
	// コンストラクタ
	// *******************************************************
	#region Constructor

	public QuestData( JSONObject data = null )
		: base( null )
	{
		Init ( data );
	}

	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public override void Init ( JSONObject data )
	{
		base.Init ( data );

		// Runs after base.Init, so the base state is set before the quest fields are read.
		setDatas( data );
	}

	public override void Update ( JSONObject data )
	{
		base.Update ( data );

		// Update re-reads every quest field from the new JSON, so each field is overwritten, not
		// only the ones that changed.
		setDatas ( data );
	}

	void setDatas( JSONObject data )
	{
		// The QuestType string is turned into the enum by Util.Parse; for example "CarGain"
		// becomes QuestType.CarGain.
		QuestType = Util.Parse<QuestType>( data.GetString("QuestType") );
		RewardPoolID = data.GetInt ("RewardPoolID");
		Goal = data.GetInt ("Goal");
		TargetID = data.GetInt ("TargetID");
		NextQuestID = data.GetInt ("NextQuestID");
		// Both flags are stored as integers, and only exactly 1 counts as true, so 0 and 2 both
		// give false.
		Pass = data.GetInt ("Pass") == 1;
		ShortCut = data.GetInt ("ShortCut") == 1;
	}

	#endregion
}
