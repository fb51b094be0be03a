/*
 * PVP deck-selection cell that adds a cover overlay, which the start popup turns on for cells
 * sharing a selected car's team and character.
 */
using UnityEngine;

public class PvpStartInventoryCell : SelectMinicarInventoryCell
{
	public GameObject m_coverObject;
	
	public override void Show (Car car, System.Action<SelectMinicarInventoryCell> selectCallback)
	{
		base.Show (car, selectCallback);
	}
	
	public void SetCoverVisible(bool b)
	{
		if(m_coverObject)
			m_coverObject.SetActive(b);
	}
}
