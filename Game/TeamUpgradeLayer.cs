/*
 * Lists the upgradeable teams in a recycled list view, using one TeamUpgradeCell per row. Init
 * snapshots the rows, then hooks the list's count and item callbacks before it starts the list.
 */
using UnityEngine;

public class TeamUpgradeLayer : UpgradeLayer {

	public UIScrollView m_scrollView;
	public CUIListView m_ListView;
	
	System.Collections.Generic.List< TeamData > m_data;
	
	public void OnUpdateItem( int index, GameObject go )
	{
		TeamUpgradeCell cell = go.GetComponent< TeamUpgradeCell >();
		if( cell )
		{
			// Each cell gets the layer's depth so its effect animation sorts with this layer.
			cell.Show( m_data[ index ], m_depth );
		}
	}
	
	public int OnGetItemCount()
	{
		int count = m_data.Count;
		return count;
	}
	
	public override void Init( int depth )
	{
		base.Init( depth );
		
		m_data = TeamTable.GetUpgradeDatas();
		
		if( null != m_ListView )
		{
			m_ListView.OnUpdateItem = OnUpdateItem;
			m_ListView.OnGetItemCount = OnGetItemCount;
			m_ListView.Init();
		}
		
		// Touch is turned back on half a second after Init.
		Invoke( "finishedEffect", 0.5f );
	}
	
	void Start()
	{
		Invoke( "scrollAlign", 0.1f );
	}
	
	void scrollAlign()
	{
		if( m_scrollView )
		{
			m_scrollView.RestrictWithinBounds( false, false, true );
		}
	}
	
	void finishedEffect()
	{
		UICamera.ValidTouch = true;
	}
	
	void OnDestroy()
	{
		// Touch is also restored here, because a pending Invoke does not run once the object is
		// destroyed.
		UICamera.ValidTouch = true;
	}
}
