/*
 * Stacks labels downward from y = 0, each below the previous label's printed height plus Margin.
 */
using UnityEngine;

public class dhVerticalLabelAlign : MonoBehaviour
{
	public UILabel[] m_labels;

	public float Margin;


	public void Set()
	{
		float posY = 0f;

		for(int i=0; i<m_labels.Length; ++i)
		{
			Vector3 pos = m_labels[i].cachedTransform.localPosition;
			pos.y = posY;
			m_labels[i].cachedTransform.localPosition = pos;

			posY -= m_labels[i].printedSize.y + Margin;
		}
	}
}
