/*
 * Draws a non-negative integer from a grid texture atlas in up to three glyph sets, with optional
 * icon glyphs before and after the digits. init computes once the texture offset of each digit and
 * icon cell for every set from the grid size. SetValue picks a set and calls ReDraw, which lays
 * out the child renderers only when the value or set changed. A static alpha shared by all
 * instances shows or hides children the next time each one redraws.
 */
using UnityEngine;

public class UINumberUVLabel : MonoBehaviour {
	public int m_value = 1234567890;
	public int colCnt = 7;
	public int rowCnt = 7;
	public int typeCnt = 1;
	public Vector2 backFontOffsets = new Vector2(0,0);
	public Vector2 backFontOffsets_type2 = new Vector2(0,0);
	public Vector2 backFontOffsets_type3 = new Vector2(0,0);
	public Vector2 backFontSize = new Vector2(0,0);

	public Vector2 frontFontOffsets = new Vector2(0,0);
	public Vector2 frontFontOffsets_type2 = new Vector2(0,0);
	public Vector2 frontFontOffsets_type3 = new Vector2(0,0);
	public Vector2 frontFontSize = new Vector2(0,0);

	public int backFontDefWidthPrefix = 0;
	public int frontFontDefWidthPrefix = 0;

	public int fontDefWidth = 38;
	public int[] fontDefWidthPrefix = new int[]{-4,-9,-4,-5,-4,-4,-5,-3,-7,-2};
	public Vector2[] size = new Vector2[]{
		new Vector2(0f, 0.75f),
		new Vector2(0.21875f, 0.75f),
		new Vector2(0.4375f, 0.75f),
		new Vector2(0.65625f, 0.75f),
		new Vector2(0f, 0.5f),
		new Vector2(0.21875f, 0.5f),
		new Vector2(0.4375f, 0.5f),
		new Vector2(0.65625f, 0.5f),
		new Vector2(0f, 0.25f),
		new Vector2(0.21875f, 0.25f)
	};
	public bool rightAlign = true;
	public bool IsUseBackIcon = false;
	public bool IsUseFrontIcon = false;
	public int prefixCnt = 0;

	public Vector2[] offsets = new Vector2[]{
		new Vector2(0f, 0.75f),
		new Vector2(0.21875f, 0.75f),
		new Vector2(0.4375f, 0.75f),
		new Vector2(0.65625f, 0.75f),
		new Vector2(0f, 0.5f),
		new Vector2(0.21875f, 0.5f),
		new Vector2(0.4375f, 0.5f),
		new Vector2(0.65625f, 0.5f),
		new Vector2(0f, 0.25f),
		new Vector2(0.21875f, 0.25f)
	}; //각 글자 offset (우리는 1/7임)
	public Vector2[] offsets_type2 = new Vector2[]{
		new Vector2(0f, 0.75f),
		new Vector2(0.21875f, 0.75f),
		new Vector2(0.4375f, 0.75f),
		new Vector2(0.65625f, 0.75f),
		new Vector2(0f, 0.5f),
		new Vector2(0.21875f, 0.5f),
		new Vector2(0.4375f, 0.5f),
		new Vector2(0.65625f, 0.5f),
		new Vector2(0f, 0.25f),
		new Vector2(0.21875f, 0.25f)
	};
	public Vector2[] offsets_type3 = new Vector2[]{
		new Vector2(0f, 0.75f),
		new Vector2(0.21875f, 0.75f),
		new Vector2(0.4375f, 0.75f),
		new Vector2(0.65625f, 0.75f),
		new Vector2(0f, 0.5f),
		new Vector2(0.21875f, 0.5f),
		new Vector2(0.4375f, 0.5f),
		new Vector2(0.65625f, 0.5f),
		new Vector2(0f, 0.25f),
		new Vector2(0.21875f, 0.25f)
	}; //각 글자 offset (우리는 1/7임)
	public float offsetSize = 0.1429f; //각 글자 크기

	private int m_currentType = 0;
	private static float m_alpha = 1;  
	private bool m_isInit = false;
	private Transform TransformObject;		// speedCache

	private float m_appliedAlpha = 1;
	public int m_appliedValue = -1;

	private Material[] m_childsM;
	private Transform[] m_childsT;

	private Vector2[] m_offsets;
	private Vector2 m_frontFontOffsets;
	private Vector2 m_backFontOffsets;

	void Awake () {
		init ();
	}

	void OnDestroy(){
		if (m_childsM == null)
			return;

		for (int i = 0; i < m_childsM.Length; ++i) {
			if (m_childsM [i] != null)
				DestroyImmediate (m_childsM [i]);
		}
		m_childsM = null;
	}


	// uv 계산
	private int get(int i){
		// Returns the digit at decimal place i from the ones place, -1 beyond the leading digit,
		// or 0 when the value is 0.
		if (m_value == 0)
			return 0;
		int pow = (int)Mathf.Pow (10, i);
		if (pow > m_value)
			return -1;
		return (m_value / pow) % 10;
	}

	private void init(){
		if(m_isInit)return;
		m_isInit = true;
		int childCnt = 0;
		m_childsT = new Transform[transform.childCount];
		childCnt = 0;
		foreach (Transform child in transform) {
			m_childsT[childCnt++] = child;
		}

		m_childsM = new Material[childCnt];
		for (int i = 0; i < childCnt; ++i) {

			m_childsM [i] = m_childsT [i].GetComponent<Renderer> ().material;
		}
		// Each glyph set spans 10 digit cells plus one cell per enabled icon, stored one after
		// another in the atlas.
		int maxCnt = 10 + (IsUseFrontIcon ? 1 : 0) + (IsUseBackIcon ? 1 : 0);

		for (int type = 0; type < typeCnt; type++) {
			int offsetChildCnt = 0;

			for (int i = prefixCnt; i < maxCnt + prefixCnt; i++) {
				// Cell index i is read row by row from the top, and V is flipped because texture
				// offsets grow upward. With colCnt=rowCnt=7, cell 11 is row 1, col 4, giving (4/7,
				// 5/7).
				int row = Mathf.FloorToInt ((float)i / (float)colCnt);
				int col = i % colCnt;
				Vector2 offset = new Vector2 (1f / (float)(colCnt) * col, 1f / (float)rowCnt * (rowCnt - 1 - row));

				// When enabled, a set's first cell is the front icon and its last cell the back
				// icon; the other cells fill the ten digit slots in order.
				if (i == prefixCnt && IsUseFrontIcon) {
					switch(type){
					case 0:
						frontFontOffsets = offset;
						break;
					case 1:
						frontFontOffsets_type2 = offset;
						break;
					case 2:
						frontFontOffsets_type3 = offset;
						break;
					}
				} else if (i == maxCnt + prefixCnt - 1 && IsUseBackIcon) {
					switch(type){
					case 0:
						backFontOffsets = offset;
						break;
					case 1:
						backFontOffsets_type2 = offset;
						break;
					case 2:
						backFontOffsets_type3 = offset;
						break;
					}
				} else {
					switch(type){
					case 0:
						offsets [offsetChildCnt] = offset;
						break;
					case 1:
						offsets_type2 [offsetChildCnt] = offset;
						break;
					case 2:
						offsets_type3 [offsetChildCnt] = offset;
						break;
					}
					offsetChildCnt++;
				}
			}

			// The public prefixCnt itself advances, so the next set starts right after this one:
			// with both icons and prefixCnt 0, set 0 uses cells 0-11 and set 1 uses 12-23. The
			// m_isInit guard keeps this from repeating.
			prefixCnt += maxCnt;
		}
		TransformObject = transform;
	}

	public int intLen(int i){
		if (i == 0)
			return 1;
		// Counts digits from the base-10 log: 999 gives floor(2.9996)+1=3, and 1000 gives 4.
		return (int)(Mathf.Floor(Mathf.Log10(i))+1);
	}

	private void ReDraw(){

		init ();

		// Layout runs only when the value differs from the last one drawn; SetValue forces it by
		// resetting m_appliedValue to -1.
		if (m_appliedValue != m_value) {
			m_value = (m_value >= 0) ? m_value : 0;

			m_appliedValue = m_value;

			// new value
			int length = intLen (m_value);

			int childCnt = 0;
			int pos = 0;
			// Children are used in order: the back icon, then the digits from the ones place
			// leftward, then the front icon, each step moving pos further negative.
			if (IsUseBackIcon) {
				m_childsT [childCnt].localPosition = new Vector3 (pos, 0, 0);
				pos += -backFontDefWidthPrefix - fontDefWidth;

				m_childsM [childCnt].mainTextureOffset = m_backFontOffsets;
				m_childsT [childCnt].localScale = backFontSize;
				childCnt++;
			}
			for (int i = 0; i < length; i++) {
				int uv = get (i);
				if (uv < 0)
					return;
				// The pre-shift is skipped only for the first child, so when a back icon is
				// present the ones digit is shifted too.
				if (childCnt != 0)
					pos += -fontDefWidthPrefix [uv];
				m_childsT [childCnt].localPosition = new Vector3 (pos, 0, 0);
				if(i < length-1 || IsUseFrontIcon)//앞에 아이콘이 있으면 한자리 더있는걸로 판단.
					pos += -fontDefWidthPrefix [uv] - fontDefWidth;

				m_childsM [childCnt].mainTextureOffset = m_offsets [uv];
				// Scale comes from size per digit value, so each digit can have its own quad size.
				m_childsT [childCnt].localScale = size[uv];

				childCnt++;
			}
			if (IsUseFrontIcon) {
				pos += -frontFontDefWidthPrefix;
				m_childsT [childCnt].localPosition = new Vector3 (pos, 0, 0);
				m_childsM [childCnt].mainTextureOffset = m_frontFontOffsets;
				m_childsT [childCnt].localScale = frontFontSize;
				childCnt++;
			}

			if (!rightAlign) {
				// pos ends at the last glyph's position, so shifting by -pos/2 centres the span
				// from 0 to pos.
				TransformObject.localPosition = new Vector3 (-(pos / 2), 0, 0);
			}

			for (int i = childCnt; i < m_childsT.Length; ++i) {
				m_childsT [i].localScale = Vector3.zero;
			}

		}

		// Alpha is checked only when ReDraw runs from SetValue; any value other than exactly 1
		// deactivates every child, and 1 reactivates them.
		if (m_alpha == m_appliedAlpha) {
			return;
		}
		m_appliedAlpha = m_alpha;
		if (m_appliedAlpha != 1) {
			foreach (Transform a in m_childsT) {
				a.gameObject.SetActive (false);
			}
		} else {
			foreach (Transform a in m_childsT) {
				a.gameObject.SetActive (true);
			}
		}
	}


	/// <summary>
	/// Static, so it sets alpha for all instances, each applying it at its next redraw.
	/// </summary>
	public static void SetAlpha(float a)
	{
		m_alpha = a;
	}


	public void SetValue(int v, int type = 0){
		if ((m_value != v) || (m_currentType != type)) {

			m_value = v;
			m_currentType = type;

			// Types other than 0, 1 and 2 keep the previously selected offsets.
			switch (m_currentType) {
			case 0:
				m_frontFontOffsets = frontFontOffsets;
				m_backFontOffsets = backFontOffsets;
				m_offsets = offsets;
				break;
			case 1:
				m_frontFontOffsets = frontFontOffsets_type2;
				m_backFontOffsets = backFontOffsets_type2;
				m_offsets = offsets_type2;
				break;
			case 2:
				m_frontFontOffsets = frontFontOffsets_type3;
				m_backFontOffsets = backFontOffsets_type3;
				m_offsets = offsets_type3;
				break;
			}

			m_appliedValue = -1;
			ReDraw ();
		}
	}
}
