/*
 * Tracks the selected dhUIButton and sets Enabled true only on that one, then asks an optional
 * MRHorizontalMenuAlign to reposition around it. onClick always fires OnClick and selects the
 * clicked button only when it differs from the current one. SetSelectIndex updates visuals without
 * firing OnChange.
 */
using UnityEngine;
using System;

public class dhToggleButtonsB : MonoBehaviour {
	public dhUIButton[] m_buttons;
	int m_selectIndex = 0;

	public Action<int> OnChange;
	public Action OnClick;
	public MRHorizontalMenuAlign MRHorizontalMenuAlign;

	public void SetSelectIndex(int v) {
		m_selectIndex = v;
		update ();
	}

	void update() {
		for (int i=0; i<m_buttons.Length; i++) {
			m_buttons[i].Enabled = (m_selectIndex == i);
		}
		
		if (this.MRHorizontalMenuAlign != null) {
			this.MRHorizontalMenuAlign.Reposition(m_selectIndex);
		}
	}

	void select(int index) {
		m_selectIndex = index;
		update ();

		if (OnChange != null) {
			OnChange(index);
		}
	}

	public void onClick(dhUIButton button) {
		if (OnClick != null) {
			OnClick();
		}

		for (int i=0; i<m_buttons.Length; i++) {
			if( button == m_buttons[i]) {
				if (m_selectIndex != i) {
					select(i);
				}
				break;
			}
		}
	}
}
