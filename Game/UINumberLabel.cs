/*
 * Draws a non-negative integer with one child renderer per digit, each showing a digit cell of a
 * texture through its material's texture offset. Update calls ReDraw every frame, which places the
 * digits with per-digit spacing, aligns the label, hides unused children and applies alpha
 * changes. OnDestroy destroys the per-renderer materials that init fetched.
 */
using UnityEngine;

public class UINumberLabel : MonoBehaviour {
	public enum LabelAlign{
		Left,
		Right,
		Center
	};
	public int value = 1234567890;
	public LabelAlign labelAlign = LabelAlign.Right;
	public float alpha;

	public float fontDefWidth = 32;
	public float[] fontDefWidthPrefix = new float[]{-4,-9,-4,-5,-4,-4,-5,-3,-7,-2};
	public Vector2 fontSize = new Vector2(28,32);

	private bool m_isInit = false;
	private Transform TransformObject;		// speedCache
	private Material[] m_childsM;
	private Transform[] m_childsT;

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
		// Returns the digit at decimal place i, counting from the ones place, or -1 past the
		// leading digit, or 0 when the value is 0: for 1234 and i=1, 1234/10=123, and 123%10=3.
		int pow;
		if (value == 0)
			return 0;
		pow = (int)Mathf.Pow (10, i);
		if (pow > value)
			return -1;
		return (value / pow) % 10;
	}

	private void init(){
		if(m_isInit)return;
		m_isInit = true;
		int childCnt = 0;
		// Needs at least as many children as the value has digits; child i shows decimal place i.
		m_childsT = new Transform[transform.childCount];
		childCnt = 0;
		foreach (Transform child in transform) {
			m_childsT[childCnt++] = child;
		}

		m_childsM = new Material[childCnt];
		for (int i = 0; i < childCnt; ++i) {

			m_childsM [i] = m_childsT [i].GetComponent<Renderer> ().material;
		}

		TransformObject = transform;
	}
		
	public int intLen(int i){
		if (i == 0)
			return 1;
		int len = 0;
		while (i > 0) { i /= 10; len++; }
		return len;
	}

	private void ReDraw(){

		init ();
		value = (value >= 0) ? value : 0;

		m_appliedValue = value;

		// new value
		int length = intLen(value);
	
		float pos = 0;

		// Right and Center run from the ones digit leftward, each step adding -prefix-width, and
		// every digit except the ones digit is first shifted by -prefix. For 12 with width 32: the
		// 2 sits at 0 and pos becomes 4-32=-28; the 1 (prefix -9) sits at -19 and pos ends at -42.
		if (labelAlign != LabelAlign.Left) {
			for(int i=0;i<length;i++){
				int uv = get(i);
				if (uv < 0)return;
				if (i != 0) pos+= -fontDefWidthPrefix[uv];
				m_childsT [i].localPosition = new Vector3(pos,0,0);
				pos+= -fontDefWidthPrefix[uv]-fontDefWidth;
				m_childsM [i].mainTextureOffset = offsets[uv];
			}
		} else {
			for(int i= length-1 ;i>=0;i--){
				int uv = get(i);
				if (uv < 0)return;
				if (i != 0) pos+= fontDefWidthPrefix[uv];
				m_childsT [i].localPosition = new Vector3(pos,0,0);
				pos+= fontDefWidthPrefix[uv]+fontDefWidth;
				m_childsM [i].mainTextureOffset = offsets[uv];
			}
		}

		float deltaPos = 0;
		if (labelAlign != LabelAlign.Left) {
			// Shifts by half a glyph; Center also adds -pos/2, so 12 gives -14+21=7.
			deltaPos += (-fontDefWidthPrefix[0] - fontDefWidth) / 2;
			if (labelAlign == LabelAlign.Center) deltaPos += -pos / 2;
		}
		else deltaPos += (fontDefWidthPrefix[0] + fontDefWidth) / 2;
		TransformObject.localPosition = new Vector3 (deltaPos, 0, 0);

		for (int i = 0; i < m_childsT.Length; ++i) {
			// Children beyond the digit count get zero scale, which hides them.
			m_childsT [i].localScale = (i < length) ? new Vector3 (fontSize.x, fontSize.y, fontSize.y) : Vector3.zero;
		}

		// m_appliedAlpha starts at -1, so the first ReDraw always sets the colour.
		if( alpha != m_appliedAlpha) {
			m_appliedAlpha =  alpha;
			for (int i = 0; i < m_childsM.Length; ++i) {
				m_childsM[i].SetColor("_Color",new Color(1,1,1,m_appliedAlpha));
			}
		}
	}
	#region Animation
	public void SetAlpha(float a)
	{
		alpha = a;
	}
	#endregion
	public void SetValue(int v){
		if (value != v) value = v;
	}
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
	};
	float m_appliedAlpha = -1;
	public int m_appliedValue = -1;

	void Update(){
		ReDraw ();
	}
}
