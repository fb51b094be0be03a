/*
 * Lays the labels out left to right, each advanced by its width plus Margin. It then shifts them
 * all so the row starts at 0, is centred on 0, or ends at 0.
 */
using UnityEngine;

public class dhHorizontalLabelAlign : MonoBehaviour {
	public enum Side
	{
		Left,
		Center,
		Right
	}
	public Side side;
	public UILabel[] m_labels;
	public float Margin;
	
	public void Set() {
		float cur = 0;
		for (int i=0; i<m_labels.Length; i++) {
			Vector3 vec = m_labels[i].cachedTransform.localPosition;
			vec.x = cur; 
			m_labels[i].cachedTransform.localPosition = vec;

			cur += m_labels [i].width + Margin;
		}
		
		// Removing the trailing margin leaves the row's total width. For example, widths 100 and
		// 50 with Margin 10 give 170 - 10 = 160.
		cur -= Margin;
		
		if (side != Side.Left) {
			for(int i=0; i<m_labels.Length; i++) {
				Vector3 vec = m_labels[i].cachedTransform.localPosition;
				vec.x -= side == Side.Center ? cur * .5f : cur; 
				m_labels[i].cachedTransform.localPosition = vec;
			}
		}
	}
}
