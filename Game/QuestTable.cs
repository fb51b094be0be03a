/**
 * @file 	: QuestTable.cs
 * @brief	:
 */

using System.Collections.Generic;
using UnityEngine;

using Lorneren;

/// <summary>
/// Quest Database
/// </summary>
public class QuestTable : DataTable
{
	// *******************************************************
	// クラス変数
	// *******************************************************
	#region Class Properties

	/// <summary>
	/// 테이블 이름
	/// </summary>
	private const string tableName = "Quests";

	/// <summary>
	/// This static list is shared by every QuestTable instance, and GetData searches it.
	/// </summary>
	static List<QuestData> s_datas = new List<QuestData>();

	public static List<QuestData> Datas { get { return s_datas; } }

	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public void loadDatas ()
	{
		// Reads the table named by tableName from a local file.
		LoadLocalFile ( tableName, true );
	}

	public override void InsertData ( List<JSONObject> datas )
	{
		// Null input is ignored. Otherwise each row becomes a QuestData, in input order, and is
		// added only if Contains finds no equal entry.
		if ( datas == null )
			return;

		for ( int i=0; i<datas.Count; i++ )
		{
			QuestData data = new QuestData ( datas [ i ] );

			if ( !Datas.Contains ( data ) )
				Datas.Add ( data );
		}
	}

	/// <summary>
	/// A linear search by id that returns the first match. It returns null when nothing matches,
	/// which callers treat as having no quest.
	/// </summary>
	public static QuestData GetData ( int id )
	{
		for ( int i=0; i<Datas.Count; i++ )
		{
			if ( Datas[ i ].id == id )
				return Datas [ i ];
		}

		return null;
	}

	#endregion
}
