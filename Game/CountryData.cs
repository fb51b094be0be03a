/*
 * Holds one country row, made up of its continent, two- and three-letter codes and a number, all
 * read from the row's JSON fields. Init and Update both let the base class handle the row first
 * and then re-read all four fields.
 */
using UnityEngine;

public class CountryData : RHEntity
{
	public ContinentCode ContinentCode { get; protected set; }
	public string TwoCountryCode { get; protected set; }
	public string ThreeCountryCode { get; protected set; }
	public int CountryNum { get; protected set; }

	public CountryData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	public override void Init( JSONObject data )
	{
		base.Init( data );

		setDatas( data );
	}

	public override void Update( JSONObject data )
	{
		base.Update( data );

		setDatas( data );
	}

	void setDatas( JSONObject data )
	{
		this.ContinentCode = Util.Parse<ContinentCode>(data.GetString("ContinentCode"));
		TwoCountryCode = data.GetString( "TwoCountryCode" );
		ThreeCountryCode = data.GetString( "ThreeCountryCode" );
		CountryNum = data.GetInt( "CountryNum" );
	}
}
