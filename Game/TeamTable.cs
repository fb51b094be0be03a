/*
 * Loads the "Teams" table and keeps its rows in one static list shared by every caller. InsertData
 * rebuilds that list, and the static lookups read it.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorneren;

public class TeamTable : DataTable {

	private const string tableName = "Teams";
	
	private static List< TeamData > s_datas=new List< TeamData >();
	public static List< TeamData > Datas { get{ return s_datas; } }
	
	public void loadDatas()
	{
		LoadLocalFile( tableName );
	}
	
	public override void InsertData( List< JSONObject > datas )
	{
		if( null == datas ) return;
		
		// Each load replaces the whole list; a null input returns before this point, so the
		// earlier rows stay.
		TeamTable.Datas.Clear();
		
		for( int i = 0; i < datas.Count; ++i )
		{
			TeamData data = new TeamData( datas[ i ] );
			// A row is skipped only when TeamData's equality finds it already present.
			if( !TeamTable.Datas.Contains( data ) )
				TeamTable.Datas.Add( data );
		}
	}
	
	/// <summary>
	/// Linear scan that returns the first row with this id, or null when none matches or nothing is
	/// loaded.
	/// </summary>
	public static TeamData GetData( int id )
	{
		for( int i = 0; i < TeamTable.Datas.Count; ++i )
		{
			if( TeamTable.Datas[ i ].id == id )
			{
				return TeamTable.Datas[ i ];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds a new list on each call, so callers may hold it without seeing later reloads.
	/// </summary>
	public static List< TeamData > GetUpgradeDatas()
	{
		List< TeamData > retList = new List< TeamData >();
		for( int i = 0; i < TeamTable.Datas.Count; ++i )
		{
			if( TeamTable.Datas[ i ].isUpgrade )
			{
				retList.Add( TeamTable.Datas[ i ] );
			}
		}
		
		return retList;
	}
}
