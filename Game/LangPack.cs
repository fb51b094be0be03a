/*
 * Holds the strings of one language from a tab-separated table and picks a font for that language.
 * The table's first row names a Key column and one column per LangType name. LoadTable takes the
 * language from the saved preference and reads the table through LoadFile or LoadLocalData, which
 * pass each line to ParseData and Parse; only the current language's column is kept. Get and the
 * dictionary property load the table on first use. Changing the language saves the choice, reloads
 * the table and broadcasts OnChangeLang.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class LangPack
{
	public enum LangType
	{
		KOR,
		ENG,
		CHI_S,
		CHI_T,
		THA,
		ESP,
		ITA,
		GER,

		OutOfIndex
	}

	/// <summary>
	/// langType and langCode cast the same saved int, so entries must stay in LangType's order: 4
	/// reads as both THA and th.
	/// </summary>
	public enum LangCode
	{
		ko,  // KOR,
		en,  // ENG,
		ch_s, // CHI_S,
		ch_t, // CHI_T,
		th,  // THA,
		es,  // ESP,
		it, // ITA
		ge, // GERMAN

		OutOfIndex
	}

	/// <summary>
	/// Shared by the loaders and the parsers: a loader sets _reader and disposes and clears it at
	/// the end, and _Header is taken from the first row and cleared by the table loaders after each
	/// load.
	/// </summary>
	static TextReader _reader = null;
	static string[] _Header = null;

	/// <summary>
	/// Keys are LangType names, which GetFont matches against mLanguage.
	/// </summary>
	static Dictionary<string, string> _fontNames = new Dictionary<string, string>() {
            {"KOR", "NanumSquareB"},
            {"ENG", "NotoSans-Bold"},
            {"CHI_S", "NotoSans-Bold"},
            {"CHI_T", "NotoSans-Bold"},
            {"THA", "NotoSansThai-Bold"},
            {"ESP", "NotoSans-Bold"},
            {"ITA", "NotoSans-Bold"},
			{"GER", "NotoSans-Bold"},
        };

	/// <summary>
	/// Filled with a LangType name, e.g. Lobby_Text_ENG; switching language unloads the atlases of
	/// the other languages.
	/// </summary>
	public static string[] atlasName = new string[] { "Lobby_Text_{0}", "Ingame_Text_{0}" };

	static Dictionary<string, Font> mFonts = new Dictionary<string, Font>();
	public static LangType langType { get { return (LangType)PlayerPrefsManager.GetLang(); } }

    public static LangCode langCode {  get { return (LangCode)PlayerPrefsManager.GetLang(); } }

	public static Dictionary<string, Font> fonts {
		get {
			return mFonts;
		}
	}

	public static bool isLoadTable = false;
	static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Dictionary<string, string> dictionary
	{
		get
		{
			if (!isLoadTable)
				LoadTable();

			return mDictionary;
		}
		set
		{
			// Assigning a dictionary marks the table as loaded, so the getter returns it without
			// reading; assigning null makes the next read reload.
			isLoadTable = value != null;
			mDictionary = value ?? new Dictionary<string, string>();
		}
	}

	public static void LoadLocalData( string name ) {
		StringBuilder sb = new StringBuilder();
		sb.Append( Application.temporaryCachePath );
		sb.Append( "/Assets/" );
		sb.Append( name );
		string strPath = sb.ToString();

		// Reads only the packaged resource, never the cache copy.
		var textAsset = Resources.Load( name, typeof( TextAsset ) ) as TextAsset;
		if ( textAsset != null )
		{
			_reader = new StringReader( textAsset.text );
		}

		if ( _reader == null )
		{
			Debug.LogError( "File not found or not readable" );
			return;
		}

		int lineCount = 0;
		string line = _reader.ReadLine();
		while ( line != null )
		{
			string[] inputData = line.Split( '\t' );
			if ( inputData.Length != 0 )
			{
				if ( !ParseData( inputData, lineCount ) )
				{
				}
				line = _reader.ReadLine();
				lineCount++;
			}
		}
		_reader.Dispose();
		_reader = null;
	}

	public static void LoadFile(string name)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append( Application.temporaryCachePath );
		sb.Append( "/Assets/" );
		sb.Append( name );
		string strPath = sb.ToString();

		// A copy under temporaryCachePath/Assets takes precedence over the packaged resource.
		if ( !File.Exists( strPath ) )
		{
			var textAsset = Resources.Load( name, typeof( TextAsset ) ) as TextAsset;
			if ( textAsset != null )
			{
				_reader = new StringReader( textAsset.text );
			}

			if ( _reader == null )
			{
				Debug.LogError( "File not found or not readable" );
				return;
			}
		}
		else
		{
			var fi = new FileInfo( strPath );
			if ( fi != null && fi.Exists )
			{
				_reader = fi.OpenText();
			}
		}

		// The first line is the header; ParseData stores it and maps every later line through it.
		int lineCount = 0;
		string line = _reader.ReadLine();
		while (line != null) 
		{
			string[] inputData = line.Split('\t');
			if (inputData.Length != 0 )
			{
				if (!ParseData(inputData,lineCount))
				{
				}
				line = _reader.ReadLine();
				lineCount++;
			}
		}
		_reader.Dispose();
		_reader = null;
	}

	public static void ChangeLangType( LangType langType )
	{
		// Reloads only from the packaged resource before broadcasting, so listeners read the new
		// strings.
		PlayerPrefsManager.SetLangType( (int)langType );
		LoadTable( true );

		UIRoot.Broadcast("OnChangeLang");
	}

	public static void ChangeLangType()
	{
		PlayerPrefsManager.ToggleLang();
		LoadTable();

		UIRoot.Broadcast("OnChangeLang");

		// 텍스처 언로드
		for (int i = 0; i < atlasName.Length; ++i) 
		{
			// langType reads the preference that was just toggled, so only the new language's
			// atlases stay loaded.
			for (LangPack.LangType type = LangPack.LangType.KOR; type < LangPack.LangType.OutOfIndex; ++type) 
			{
				if (langType != type)
					ResourcesManager.UnloadAtlasTexture(string.Format(atlasName[i], type.ToString()));
			}
		}
	}

	public static bool ParseData( string[] inputData, int lineCount)
	{
		if (lineCount == 0)
		{
			_Header = inputData;
			return true;
		}

		// Rows whose first column is empty are skipped.
		if (!VarifyKey(inputData[0]))
		{
			return false;
		}

		Parse( inputData );
		return true;
	}

	public static void LoadTable( bool isLocal = false )
	{
		// Setting mLanguage before reading keeps GetFont in step with the table being loaded.
		mLanguage = ((LangType)PlayerPrefsManager.GetLang()).ToString();

		if ( isLocal )
			LoadLocalTable( "Langs" );
		else
			LoadTable( "Langs" );
	}

	public static void LoadFont()
	{
		mFonts.Clear();
		foreach( var kvp in _fontNames )
		{
			Font font = (Font)Resources.Load(kvp.Value, typeof(Font));
			if (font != null)
			{
				mFonts.Add(kvp.Key, font);
			}
		}
	}

	public static void LoadLocalTable( string fileName ) {
		// Fonts are loaded only on the first table load.
		if ( !isLoadTable )
			LoadFont();

		mDictionary.Clear();
		LoadLocalData( fileName );
		_Header = null;
		isLoadTable = true;

		// With no saved choice, the system language is mapped to a LangType, with English as the
		// fallback, and ChangeLangType saves it and reloads.
		if ( PlayerPrefs.HasKey( "LangType" ) )
		{
			mLanguage = ((LangType)PlayerPrefsManager.GetLang()).ToString();
		}
		else
		{
			// 시스템 언어 확인
			LangType lang = LangType.ENG;
			switch( Application.systemLanguage )
			{
			case SystemLanguage.Korean:
				lang = LangType.KOR;
				break;
			case SystemLanguage.English:
				lang = LangType.ENG;
				break;
			case SystemLanguage.Thai:
				lang = LangType.THA;
				break;
			case SystemLanguage.Spanish:
				lang = LangType.ESP;
				break;
			case SystemLanguage.Italian:
				lang = LangType.ITA;
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				lang = LangType.CHI_S;
				break;
			case SystemLanguage.ChineseTraditional:
				lang = LangType.CHI_T;
				break;
			default:
				lang = LangType.ENG;
				break;
			}
			LangPack.ChangeLangType( lang );
		}
	}
	
	public static void LoadTable( string fileName )
	{
		if (!isLoadTable)
			LoadFont();

		mDictionary.Clear();
		LoadFile( fileName );
		_Header = null;
		isLoadTable = true;
	}
	
	public static void Parse( string[] inputData )
	{
		// Rows with fewer fields than header columns are ignored.
		if( _Header.Length > inputData.Length )
		{
		}
		else
		{
			//중복 체크용 키 값
			string key = string.Empty;
			//국가별 언어 수 만큼 스트링 배열
			string[] value = new string[8];
			
			for (int i = 0; i < _Header.Length; ++i)
			{
				switch(_Header[i])
				{
				case "Key":
					key = inputData[i];
					break;	
				
				default:
					//개행 별도 체크
					LangType type = Util.Parse<LangType>(_Header [i]);
					// Each non-Key header must name a LangType, and its enum value indexes the
					// eight-slot array. An escaped \n becomes a real line break.
					value[(int)type] = inputData[i].Replace("\\n", "\n");
					break;
				}
			}

			// Only the current language's text is stored, and the first row for a given key wins.
			if (!mDictionary.ContainsKey(key))
				mDictionary.Add(key, value[(int)langType]);
		}
	}

    public static bool VarifyKey( string keyValue )
    {
        return keyValue != null && keyValue != string.Empty;
    }

	public static string Get(string key)
	{
 		string val;

		if(!isLoadTable)
			LoadTable();

        if ( mDictionary.TryGetValue( key, out val ) )
        {
			var str = Util.GetUTF16Encoding( val );

			// The fixed word replacements below apply to Simplified Chinese text only.
			if (langType == LangType.CHI_S)
			{
				str = str.Replace("Cash", "点券");
				str = str.Replace("cash", "点券");

				str = str.Replace("EXP", "经验值");
			}

			return str;
        }

		// A missing key returns the key itself, so untranslated text shows its key.
		return key;
	}
	
	public static bool ContainsKey(string key)
	{
		// Does not trigger a load, so it is false for every key until the table has been read.
		return mDictionary.ContainsKey(key);
	}
	
	static string mLanguage = string.Empty;

	public static Font GetFont()
	{
		Font font = null;

		// Null when the language has no font entry or its font resource failed to load.
		if (mFonts.TryGetValue(mLanguage, out font))
			return font;

		return font;
	}

}
