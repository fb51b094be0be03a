/*
 * Holds game-wide settings as static properties that any code can read once the "Config" record
 * has been inserted. loadDatas asks the base table to load that record, and InsertData copies its
 * fields into the statics, splitting slash-separated strings into parallel id and rate arrays. The
 * static Get methods then draw from those arrays by weighted roulette over
 * UnityEngine.Random.value, so InsertData must have run before any of them is called, or the
 * arrays they read are null. GetMergeRareCarID also reads and writes a PlayerPrefs flag, which
 * makes the first draw on a device use its own tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lorneren;
using UnityEngine;

public class ConfigTable : DataTableSingle 
{
	/// <summary>
	/// Table name that loadDatas passes to LoadLocalFile.
	/// </summary>
	const string tableName = "Config";
	public static int[] MergeRareCarIds { get; protected set; } // 일반 차량 합성시 높은 차량 등급 군 ID
	public static float[] MergeRareCarRates { get; protected set; } // 일반 차량 합성시 높은 차량 등급 군 확률
	public static int[] FirstMergeRareCarIds { get; protected set; } // 일반 차량 합성시 높은 차량 등급 군 ID (최초 합성)
	public static float[] FirstMergeRareCarRates { get; protected set; } // 일반 차량 합성시 높은 차량 등급 군 확률 (최초 합성)
	
	public static float DropCarBoxNormalRate { get; protected set; } 
	public static float DropCarBoxRareRate { get; protected set; } 
	public static int[] RareGarageSlotGoldPrices { get; protected set; } 
	public static int NormalGarageSlotDiaPrice { get; protected set; } 
	public static int RareGarageSlotDiaPrice { get; protected set; }
	public static int TrackSlotPrice { get; protected set; }
	
	public static int MaxTrackGoldEnchant { get; protected set; }
	public static int MaxTrackTeamBadgeEnchant { get; protected set; }
	public static int MaxCharacterEnchant { get; protected set; }
	
	/// <summary>
	/// Parallel arrays: a buff time and its rate share the same index.
	/// </summary>
	public static int[] DroneGoldBuffTimes { get; protected set; }
	public static float[] DroneGoldBuffTimeRates { get; protected set; }
	
	/// <summary>
	/// The low and high sponsor pools each pair an id array with a rate array by position.
	/// </summary>
	public static int[] SponsorLowDropCarIds { get; protected set; }
	public static float[] SponsorLowDropCarRates { get; protected set; }
	public static int[] SponsorHighDropCarIds { get; protected set; }
	public static float[] SponsorHighDropCarRates { get; protected set; }
	public static int[] AttendanceRewardPoolIds { get; protected set; }
	public static int BaseCarPurchasePrice { get; protected set; }
	
	public static int QuickMergeButtonOpenLevel { get; protected set; }
	public static int QuickMergeAdDelayTimeSec { get; protected set; }
	
	/// <summary>
	/// Read in order as thresholds; GetPurchaseCarIncrementPrice takes the price from
	/// PurchaseCarIncrementPrices at the bracket index it finds here.
	/// </summary>
	public static int[] PurchaseCarPriceRanges { get; protected set; }
	public static int[] PurchaseCarIncrementPrices { get; protected set; }

	public static float TimeAttackTicketIntervalHour { get; protected set; }
	public static int TimeAttackTicketResetDayLimit { get; protected set; }
	public static int TimeAttackTicketResetPrice { get; protected set; }

	/// <summary>
	/// Parallel arrays used by the no-argument GetMergeRareRandomStatGrade.
	/// </summary>
	public static int[] MergeRareRandomStatGrades { get; protected set; }
	public static float[] MergeRareRandomStatGradeRates { get; protected set; }
	/// <summary>
	/// Keyed by the grade gap plus one (1 to 7). Each value is a list of rates whose index i stands
	/// for the lower merged grade plus i.
	/// </summary>
	public static Dictionary<int, float[]> MergeStatGradeRates = new Dictionary<int, float[]>();
	/// <summary>
	/// Column names read in order; position i becomes key i + 1 in MergeStatGradeRates.
	/// </summary>
	static string[] m_mergeStatGradeRateStrs = new string[] {"MergeStatGrade_1", "MergeStatGrade_2", "MergeStatGrade_3", "MergeStatGrade_4", "MergeStatGrade_5", "MergeStatGrade_6", "MergeStatGrade_7"};
	
	public static float PvpTicketIntervalHour { get; protected set; }
	public static int[] PvpMatchScores { get; protected set; }
	public static int PvpWinningStreakRewardBadge { get; protected set; }
	public static int PvpMaxWinningStreakRewardCount { get; protected set; }
	public static int PvpRewardNightmareTeamBadgeWin { get; protected set; }
	public static int PvpRewardNightmareTeamBadgeLose { get; protected set; }

	public void loadDatas()
	{
		LoadLocalFile(tableName, true);
	}

	public override void InsertData( JSONObject data )
	{
		// A null record is ignored and every static keeps its earlier value. Inside, each
		// slash-separated key is only parsed when present, so a missing key also leaves its array
		// as it was.
		if ( data == null ) {} else {
			// Split on '/' and parsed piece by piece; a piece that fails to parse becomes 0, e.g.
			// "12/x/14" gives {12, 0, 14}. The matching Rates array must not be longer than this
			// one, because the draws index both arrays with the same i.
			if ( data.Get("MergeRareCarIds") != null ) { string[] strArr = data.GetString( "MergeRareCarIds" ).Split(new char[]{'/'}); MergeRareCarIds = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); MergeRareCarIds[ i ] = temp; } }
			if ( data.Get("MergeRareCarRates") != null ) { string[] strArr = data.GetString( "MergeRareCarRates" ).Split(new char[]{'/'}); MergeRareCarRates = new float[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { float temp = 0; float.TryParse( strArr[ i ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); MergeRareCarRates[ i ] = temp; } }

			// Used only for the very first merge on a device; see GetMergeRareCarID.
			if ( data.Get("FirstMergeRareCarIds") != null ) { string[] strArr = data.GetString( "FirstMergeRareCarIds" ).Split(new char[]{'/'}); FirstMergeRareCarIds = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); FirstMergeRareCarIds[ i ] = temp; } }
			if ( data.Get("FirstMergeRareCarRates") != null ) { string[] strArr = data.GetString( "FirstMergeRareCarRates" ).Split(new char[]{'/'}); FirstMergeRareCarRates = new float[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { float temp = 0; float.TryParse( strArr[ i ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); FirstMergeRareCarRates[ i ] = temp; } }

			DropCarBoxNormalRate = data.GetFloat( "DropCarBoxNormalRate" );
			DropCarBoxRareRate = data.GetFloat( "DropCarBoxRareRate" );
			
			if ( data.Get("RareGarageSlotGoldPrices") != null ) { string[] strArr = data.GetString( "RareGarageSlotGoldPrices" ).Split(new char[]{'/'}); RareGarageSlotGoldPrices = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); RareGarageSlotGoldPrices[ i ] = temp; } }
			
			NormalGarageSlotDiaPrice = data.GetInt( "NormalGarageSlotDiaPrice" );
			RareGarageSlotDiaPrice = data.GetInt("RareGarageSlotDiaPrice");
			TrackSlotPrice = data.GetInt("TrackSlotPrice");
			MaxTrackGoldEnchant = data.GetInt("MaxTrackGoldEnchant");
			MaxTrackTeamBadgeEnchant = data.GetInt("MaxTrackTeamBadgeEnchant");
			MaxCharacterEnchant = data.GetInt("MaxCharacterEnchant");
			
			if ( data.Get("DroneGoldBuffTimes") != null ) { string str = data.GetString( "DroneGoldBuffTimes" ); string[] strArr = str.Split(new char[]{'/'}); DroneGoldBuffTimes = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); DroneGoldBuffTimes[ i ] = temp; } }
			if ( data.Get("DroneGoldBuffTimeRates") != null ) { string str = data.GetString( "DroneGoldBuffTimeRates" ); string[] strArr = str.Split(new char[]{'/'}); DroneGoldBuffTimeRates = new float[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { float temp = 0; float.TryParse( strArr[ i ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); DroneGoldBuffTimeRates[ i ] = temp; } }
			
			if ( data.Get("SponsorLowDropCarIds") != null ) { string str = data.GetString( "SponsorLowDropCarIds" ); string[] strArr = str.Split(new char[]{'/'}); SponsorLowDropCarIds = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); SponsorLowDropCarIds[ i ] = temp; } }
			if ( data.Get("SponsorLowDropCarRates") != null ) { string str = data.GetString( "SponsorLowDropCarRates" ); string[] strArr = str.Split(new char[]{'/'}); SponsorLowDropCarRates = new float[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { float temp = 0; float.TryParse( strArr[ i ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); SponsorLowDropCarRates[ i ] = temp; } }
			
			if ( data.Get("SponsorHighDropCarIds") != null ) { string str = data.GetString( "SponsorHighDropCarIds" ); string[] strArr = str.Split(new char[]{'/'}); SponsorHighDropCarIds = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); SponsorHighDropCarIds[ i ] = temp; } }
			if ( data.Get("SponsorHighDropCarRates") != null ) { string str = data.GetString( "SponsorHighDropCarRates" ); string[] strArr = str.Split(new char[]{'/'}); SponsorHighDropCarRates = new float[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { float temp = 0; float.TryParse( strArr[ i ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); SponsorHighDropCarRates[ i ] = temp; } }
			
			if ( data.Get("AttendanceRewardPoolIds") != null ) { string[] strArr = data.GetString( "AttendanceRewardPoolIds" ).Split(new char[]{'/'}); AttendanceRewardPoolIds = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); AttendanceRewardPoolIds[ i ] = temp; } }
			
			BaseCarPurchasePrice = data.GetInt("BaseCarPurchasePrice");
			
			QuickMergeButtonOpenLevel = data.GetInt( "QuickMergeButtonOpenLevel" );
			QuickMergeAdDelayTimeSec = data.GetInt( "QuickMergeAdDelayTimeSec" );

			if ( data.Get("PurchaseCarPriceRanges") != null ) { string[] strArr = data.GetString( "PurchaseCarPriceRanges" ).Split(new char[]{'/'}); PurchaseCarPriceRanges = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); PurchaseCarPriceRanges[ i ] = temp; } }			
			if ( data.Get("PurchaseCarIncrementPrices") != null ) { string[] strArr = data.GetString( "PurchaseCarIncrementPrices" ).Split(new char[]{'/'}); PurchaseCarIncrementPrices = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); PurchaseCarIncrementPrices[ i ] = temp; } }
			
			TimeAttackTicketIntervalHour = data.GetInt( "TimeAttackTicketIntervalHour" );
			TimeAttackTicketResetDayLimit = data.GetInt( "TimeAttackTicketResetDayLimit" );
			TimeAttackTicketResetPrice = data.GetInt( "TimeAttackTicketResetPrice" );

			if ( data.Get("MergeRareRandomStatGrades") != null ) { string[] strArr = data.GetString( "MergeRareRandomStatGrades" ).Split(new char[]{'/'}); MergeRareRandomStatGrades = new int[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { int temp = 0; int.TryParse( strArr[ i ], out temp ); MergeRareRandomStatGrades[ i ] = temp; } }
			if ( data.Get("MergeRareRandomStatGradeRates") != null ) { string[] strArr = data.GetString( "MergeRareRandomStatGradeRates" ).Split(new char[]{'/'}); MergeRareRandomStatGradeRates = new float[strArr.Length]; for ( int i = 0; i < strArr.Length; ++i ) { float temp = 0; float.TryParse( strArr[ i ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); MergeRareRandomStatGradeRates[ i ] = temp; } }

			// Cleared first so that inserting the record again cannot hit a duplicate key on Add.
			// Grades whose column is missing get no entry, and later draws for those grades return
			// 0.
			MergeStatGradeRates.Clear();
			for ( int i = 0; i < m_mergeStatGradeRateStrs.Length; ++i )
			{
				if( data.Get(m_mergeStatGradeRateStrs[i]) != null )
				{
					// Each present column is split and parsed like the other rate lists, with
					// unparsable pieces becoming 0.
					string[] strArr = data.GetString( m_mergeStatGradeRateStrs[i] ).Split(new char[]{'/'});
					float[] rates = new float[strArr.Length];
					for ( int j = 0; j < strArr.Length; ++j ) { float temp = 0; float.TryParse( strArr[ j ], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp ); rates[ j ] = temp; }
					MergeStatGradeRates.Add(i+1, rates);
				}
			}

			PvpTicketIntervalHour = data.GetInt( "PvpTicketIntervalHour" );
			if ( data.Get("PvpMatchScores") != null )
			{
				string[] strArr = data.GetString("PvpMatchScores").Split(new char[]{'/'}); 
				PvpMatchScores = new int[strArr.Length]; 
				for ( int i = 0; i < strArr.Length; ++i ) 
				{
					int temp = 0; 
					int.TryParse( strArr[ i ], out temp ); 
					PvpMatchScores[ i ] = temp; 
				} 
			}
			PvpWinningStreakRewardBadge = data.GetInt( "PvpWinningStreakRewardBadge" );
			PvpMaxWinningStreakRewardCount = data.GetInt( "PvpMaxWinningStreakRewardCount" );
			PvpRewardNightmareTeamBadgeWin = data.GetInt("PvpRewardNightmareTeamBadgeWin");
			PvpRewardNightmareTeamBadgeLose = data.GetInt("PvpRewardNightmareTeamBadgeLose");
		}
	}

	/// <summary>
	/// Finds the bracket holding v: the loop stops at the first threshold above v and uses the
	/// price of the bracket before it. With ranges {0, 100, 500} and prices {10, 20, 30}, v = 250
	/// stops at 500 (i = 2) and returns 20. When v is at or above the last threshold, nothing is
	/// found and 0 is returned.
	/// </summary>
	public static int GetPurchaseCarIncrementPrice(int v)
	{
		int rangeIdx = 0;
		bool isFind = false;

		for (int i = 0; i < PurchaseCarPriceRanges.Length; i++)
		{
			if (v < PurchaseCarPriceRanges[i])
			{
				rangeIdx = i - 1;
				isFind = true;
				break;
			}
		}

		return (isFind) ? PurchaseCarIncrementPrices[rangeIdx] : 0;
	}

	/// <summary>
	/// Weighted draw: a random value in 0..1 is compared with each rate in turn and reduced by it
	/// until it falls below one, and the id in that slot is returned. With rates {0.7, 0.2, 0.1}
	/// and value 0.85, 0.85 is not below 0.7 and leaves 0.15, which is below 0.2, so the second id
	/// wins. If the rates add up to less than the value, 0 is returned.
	/// </summary>
	public static int GetMergeRareCarID()
	{
		float value = UnityEngine.Random.value;
		// Until the PlayerPrefs flag equals 1, the first-merge tables are used. The flag is set
		// before the draw, so exactly one call takes this branch even when its draw returns 0, and
		// the analytics event, when its key is valid, is sent only on that call.
		if (PlayerPrefs.GetInt(Config.SAVE_FIRST_CAR_MERGE_KEY, 0) != 1)
		{
			if (DH_Singleton<AnalyticsManager>.Instance.isValid("Lare_car"))
			{
				DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.One, "Lare_car", null);
			}
			PlayerPrefs.SetInt(Config.SAVE_FIRST_CAR_MERGE_KEY, 1);
			
			for ( int i = 0; i < FirstMergeRareCarRates.Length; ++i )
			{
				if ( value < FirstMergeRareCarRates[ i ] )
				{
					return FirstMergeRareCarIds[i];
				}
				value -= FirstMergeRareCarRates[i];
			}
		}
		else
		{
			// Every later merge uses the regular tables with the same roulette.
			for ( int i = 0; i < MergeRareCarRates.Length; ++i )
			{
				if ( value < MergeRareCarRates[ i ] )
				{
					return MergeRareCarIds[i];
				}
				value -= MergeRareCarRates[i];
			}
		}
		return 0;
	}

	/// <summary>
	/// Same roulette as GetMergeRareCarID, run over MergeRareRandomStatGradeRates and returning the
	/// matching entry of MergeRareRandomStatGrades, or 0 when the value outruns the rates.
	/// </summary>
	public static int GetMergeRareRandomStatGrade()
	{
		float value = UnityEngine.Random.value;
		for ( int i = 0; i < MergeRareRandomStatGradeRates.Length; ++i )
		{
			if ( value < MergeRareRandomStatGradeRates[ i ] )
			{
				return MergeRareRandomStatGrades[i];
			}
			value -= MergeRareRandomStatGradeRates[i];
		}
		return 0;
	}
	
	/// <summary>
	/// Picks a result grade for two merged grades. The gap selects the rate table, and each rate
	/// index is an offset from the lower grade: grades 3 and 5 give key 3 and minimum 3, so with
	/// rates {0.5, 0.3, 0.2} a value of 0.6 leaves 0.1 at index 1 and returns 4. Equal grades use
	/// key 1; a key with no table, such as a gap of 7 or more, returns 0.
	/// </summary>
	public static int GetMergeRareRandomStatGrade(int grade1, int grade2)
	{
		int diffGrade = Mathf.Abs(grade1 - grade2) + 1;
		int minGrade = Mathf.Min(grade1, grade2);
		if(MergeStatGradeRates.ContainsKey(diffGrade))
		{
			float value = UnityEngine.Random.value;
			float[] rates = MergeStatGradeRates[diffGrade];
			for ( int i = 0; i < rates.Length; ++i )
			{
				if ( value < rates[ i ] )
				{
					return minGrade + i;
				}
				value -= rates[i];
			}
		}
		return 0;
	}
}
