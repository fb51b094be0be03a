/*
 * Holds one team's row from the "Teams" table, filled from a JSONObject. The constructor and Init
 * both read every field through setDatas, and Update re-reads them over an existing object. The
 * values cover icon names, buff and enchant numbers, the team's character IDs, a sound name and
 * whether the team appears in the upgrade list.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;

public class TeamData : RHEntity {

	public string IconFileName { get;  protected set; }
	public string IconFileNameLarge { get;  protected set; }
	public string BadgeIconFileName { get;  protected set; }
	public string BuffIconFileName { get;  protected set; }

	public string Color { get;  protected set; }
	public SkillType SkillType { get;  protected set; }

	public float BaseTeamBuffValue { get;  protected set; }
	public float AdditionalTeamBuffValue { get;  protected set; }

	public float EnchantIncrementLevel { get;  protected set; }

	public int BaseEnchantPrice { get;  protected set; }
	public int IncrementEnchantPrice { get;  protected set; }

	public int[] TeamCharacterIDs { get;  protected set; }

	public string Sound { get;  protected set; }

	public bool isUpgrade { get;  protected set; }

	/// <summary>
	/// The base gets null, and the fields are read only in Init, so building with data and calling
	/// Init later end in the same state.
	/// </summary>
	public TeamData( JSONObject data = null ) : base( null )
	{
		Init( data );
	}

	public override void Init( JSONObject data )
	{
		base.Init(data);
		setDatas(data);
	}

	public override void Update( JSONObject data ) 
	{
		base.Update( data );
		
		setDatas(data);
	}

	void setDatas( JSONObject data )
	{
		IconFileName = data.GetString("IconFileName");
		IconFileNameLarge = data.GetString("IconFileNameLarge");
		BadgeIconFileName = data.GetString("BadgeIconFileName");
		BuffIconFileName = data.GetString("BuffIconFileName");
		
		Color = data.GetString("Color");
		SkillType = Util.Parse< SkillType >( data.GetString("SkillType") );

		BaseTeamBuffValue = data.GetFloat("BaseTeamBuffValue");
		AdditionalTeamBuffValue = data.GetFloat("AdditionalTeamBuffValue");

		EnchantIncrementLevel = data.GetFloat("EnchantIncrementLevel");

		BaseEnchantPrice = data.GetInt("BaseEnchantPrice");
		IncrementEnchantPrice = data.GetInt("IncrementEnchantPrice");

		// When the key is absent the property is not touched, so it keeps its earlier array, which
		// is null on a new object.
		if( data.Get("TeamCharacterIDs") != null )
		{
			// IDs are stored as one slash-separated string, so "3/7/12" gives {3, 7, 12}.
			string[] temp = data.GetString("TeamCharacterIDs").Split( '/' );
			TeamCharacterIDs = new int[ temp.Length ];
			for( int i = 0; i < temp.Length; ++i )
			{
				int result = 0;
				// A part that fails to parse becomes 0 rather than throwing, so "3//x" gives {3,
				// 0, 0} and the array length still matches the part count.
				int.TryParse( temp[i], out result );
				TeamCharacterIDs[ i ] = result;
			}
		}

		Sound = data.GetString("Sound");

		// The flag is true only for the exact value 1; 0, 2 or a missing value give false.
		isUpgrade = 1 == data.GetInt("isUpgrade");
	}

}
