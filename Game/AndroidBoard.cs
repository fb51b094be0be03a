/*
 * Gets and sets clipboard text through static calls on a Java class.
 */
using UnityEngine;

class AndroidBoard : IBoard {
	AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");

	public void SetText(string str){
		Debug.Log("Set Text At AndroidBoard: " + str);
		cb.CallStatic("setText", str);
	}

	public string GetText(){
		string ret = this.cb.CallStatic<string>("getText");
		return ret;
	}
}
