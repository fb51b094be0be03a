/*
 * Screens a typed nickname: Start loads a '|'-separated word list from the "Slang" resource, and
 * isSlang rejects any text containing one of those words or any character built from the hex code
 * points in specialChars. onClick then shows a warning alert or clears validSubmit. Start must run
 * before onClick, since isSlang reads slangs.
 */
using UnityEngine;

public class NicknamePopup : PopupUI
{
	public UIInput m_input;
	private bool validSubmit = true;
	private string[] slangs;
	
	void Start() {
		TextAsset textFile = (TextAsset)Resources.Load("Slang", typeof(TextAsset)) as TextAsset;
		slangs = textFile.text.Split('|');
	}
	
	private static string[] specialChars = new string[] {
		"0009", "000A", "000B", "000C", "000D", "0085", "00FF", "00A0", "00AD", "1680"
		, "180E", "2000", "2001", "2002", "2003", "2004", "2005", "2006", "2007", "2008"
		, "2009", "200A", "200B", "200C", "200D", "200E", "200F", "2028", "2029", "202F"
		, "205F", "2060", "3000", "FEFF"
	};
	
	/// <summary>
	/// Plain substring matching, so a listed word inside a longer name also counts; the first hit
	/// returns true.
	/// </summary>
	private bool isSlang(string s){
		for (int i = 0; i < slangs.Length; i++) {
			if(s.Contains(slangs[i])) {
				return true;
			}
		}
		for (int i = 0; i < specialChars.Length; i++) {
			if(s.Contains(UnicodeToChar(specialChars[i]))) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Unicodes to char.
	/// </summary>
	/// <returns>The to char.</returns>
	/// <param name="hex">Hex.</param>
	private static string UnicodeToChar(string hex){
		int result = int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
		string s = char.ConvertFromUtf32(result);
		return s;
	}
	
	/// <summary>
	/// "닉네임 설정하기" 버튼.
	/// </summary>
	public void onClick(){
		// Returns without feedback when the input is missing, a nickname was already accepted, or
		// the text is empty.
		if ( !m_input || !validSubmit || m_input.value.Length <= 0 )
			return;
		if ( isSlang(m_input.value) ) {
			// 욕설.
		   UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("WarningCreateNickname"));
		}else{
	        validSubmit = false;
		}
	}
}
