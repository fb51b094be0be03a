/*
 * Localizes the labels and plays a sound on open, then fills each cell from the configured reward
 * pool ids. Days before Index show as claimed, and only the cell at Index is claimable, and only
 * when AttendanceManager.Valid is true. Ids beyond the number of cells are skipped.
 */
using System;
using UnityEngine;

public class AttendancePopup : PopupUI {

    public AttendanceCell[] m_cells;

	// Use this for initialization
	void Start () {
        var temp = UnityProxy.FindComponents<UILabel>( gameObject );
        LanguageHelper.AddonLanguageExt( temp );

        SoundManager.instance.PlaySound( SoundManager.SoundType.effect, "effect_fireworks", false );

        var datas = ConfigTable.AttendanceRewardPoolIds;
        for (int i = 0; i < datas.Length; ++i )
        {
            if (m_cells.Length > i)
            {
                m_cells[i].Show(
                    RewardPoolTable.GetData(datas[i]),
                    i + 1,
                    i < AttendanceManager.Instance.Index,
                    AttendanceManager.Instance.Valid && i == AttendanceManager.Instance.Index);
            }
        }
	}
}
