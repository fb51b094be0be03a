/*
 * On click, finds the link in this object's UILabel under the last touch position.
 */
using UnityEngine;

public class OpenURLOnClick : MonoBehaviour {
	void OnClick (){
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null) {
			string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
			
			if(!string.IsNullOrEmpty(url)) {
			}
		}
	}
}
