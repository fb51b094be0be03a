/*
 * Shows a star grade by activating the first count star objects and re-laying out the grid.
 */
using UnityEngine;

public class GradeUI : RHMonoBehaviour {

	public UIGrid m_grid;

	public GameObject[] m_starts;
	public void Show( int count) {
		cacheGameObject.SetActive( true);
		// A count of 0 or less shows no stars; a count above the array length shows them all.
		for(int i = 0; i < m_starts.Length; ++i) {
			m_starts[i].SetActive( i < count);
		}
		if(m_grid) {
			m_grid.Reposition();
		}
	}

	public void Hide() {
		cacheGameObject.SetActive( false);
	}

}
