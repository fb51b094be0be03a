/*
 * Keeps the country rows in one static list shared by all instances. InsertData clears the list
 * and rebuilds it from the loaded rows, skipping any row the list already Contains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountryTable : Lorneren.DataTable 
{
	const string tableName = "Countrys";

	static List<CountryData> s_datas = new List<CountryData>();
	public static List<CountryData> Datas { get { return s_datas; } }

	public void loadDatas()
	{
		LoadLocalFile( tableName, true );
	}

	public override void InsertData( List<JSONObject> datas )
	{
		if ( datas == null ) {} else 
		{
			Datas.Clear();

			for ( int i = 0; i < datas.Count; ++i )
			{
				CountryData data = new CountryData( datas[ i ] );

				if ( Datas.Contains( data ) == false )
				{
					Datas.Add( data );
				}			
			}
		}
	}

	/// <summary>
	/// Linear scan by id; returns null when no row matches.
	/// </summary>
	public static CountryData GetData( int id )
	{
		for ( int i = 0; i < Datas.Count; ++i )
		{
			if ( Datas[ i ].id == id ) 
			{
				return Datas[i];
			}
		}

		return null;
	}
	/// <summary>
	/// Compares three-letter codes exactly and case-sensitively, returning the continent of the
	/// first match, or ContinentCode.None when nothing matches.
	/// </summary>
	public static ContinentCode GetContinentCode(string threeCode)
	{
		for(int i = 0; i < Datas.Count; i++)
		{
			if(Datas[i].ThreeCountryCode.Equals(threeCode))
			{
				return Datas[i].ContinentCode;
			}
		}
		return ContinentCode.None;
	}

	public static void CheckServiceEndCountry(string s)
	{
		if(s.Length <= 1)
		{
			return;
		}

		string[] temp = s.Split(';');
		if(2 < temp.Length)
		{
			ContinentCode continentCode = GetContinentCode(temp[2]);
		}
	}
}
