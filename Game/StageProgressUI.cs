/*
 * Lights flags for stages before a 1-based index, turns the rest off, and moves the pivot marker
 * horizontally onto the current flag.
 */
using UnityEngine;

public class StageProgressUI : RHMonoBehaviour {

	public UISprite[] m_iconSprites;
	public Transform m_pivotTrans;
	const string OFF_FILE_NAME = "time_attack_flag_off";
	const string ON_FILE_NAME = "time_attack_flag_on";

	public void Show (int index)
	{
		// Show(3) lights flags 0 and 1; Show(0) lights none and leaves the pivot in place.
		index--;
		UISprite pivotIconSprite = null;
		for (int i=0; i<m_iconSprites.Length; ++i)
		{
			Util.SetUISpriteFileName (m_iconSprites[i],  (i>=index ? OFF_FILE_NAME : ON_FILE_NAME), true );
			if (i==index) pivotIconSprite = m_iconSprites[i];
		}
		if (pivotIconSprite && m_pivotTrans)
		{
			Vector3 pos = m_pivotTrans.position;
			pos.x = pivotIconSprite.cachedTransform.position.x;
			m_pivotTrans.position = pos;
		}
	}
}
