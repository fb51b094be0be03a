/**
 * @file 	: RacerUpgradeLayer.cs
 * @brief	:
 */
using UnityEngine;
using System.Collections.Generic;

public class RacerUpgradeLayer : UpgradeLayer {
	#region Instance Properties

	// UIScrollView
	public UIScrollView m_scrollView		= null;

	// CUIListView
	public CUIListView m_ListView			= null;

	/// <summary>
	/// Holds the shared CharacterTable.Datas list; row i shows character i.
	/// </summary>
	private List<CharacterData> m_data		= null;

	public void OnUpdateItem ( int index, GameObject go )
	{
		// Rows whose object has no RacerUprageCell are skipped.
		RacerUprageCell cell = go.GetComponent<RacerUprageCell>();

		if ( cell ) {
			cell.Show ( m_data [index], m_depth );
		}
	}

	public int OnGetItemCount ()
	{
		// Init must run first, because m_data is null until then.
		int count = m_data.Count;

		return count;
	}
	#endregion

	// *******************************************************
	// インスタンスメソッド
	// *******************************************************
	#region Instance Method

	public override void Init ( int depth )
	{
		base.Init ( depth );

		m_data = CharacterTable.Datas;

		if ( m_ListView != null ) {
			// The callbacks are wired before m_ListView.Init, so the list can ask for the count
			// and the rows during its setup.
			m_ListView.OnUpdateItem = this.OnUpdateItem;
			m_ListView.OnGetItemCount = this.OnGetItemCount;
			m_ListView.Init ();
		}

		// Touch input is turned back on 0.5 seconds after opening.
		Invoke ( "finishedEffect", 0.5f );
	}

	void Start()
	{
		if ( m_scrollView ) {
			m_scrollView.panel.UpdateAnchors ();

			// Anchors are updated first, so the bounds clamp uses the final panel layout.
			m_scrollView.RestrictWithinBounds ( false, false, true );
		}
	}

	void finishedEffect()
	{
		UICamera.ValidTouch = true;
	}

	void OnDestroy()
	{
		// Touch is also turned on here, so destroying the layer before the delayed call cannot
		// leave touch disabled.
		UICamera.ValidTouch = true;
	}
	#endregion
}
