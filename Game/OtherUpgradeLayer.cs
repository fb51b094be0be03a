using UnityEngine;
using System;
using System.Collections.Generic;

public class OtherUpgradeLayer : UpgradeLayer {

    public UIScrollView m_scrollView;
	public CUIListView m_ListView;
	
	private List<Buff> m_data;
	
	/// <summary>
	/// Raises the update item event.
	/// </summary>
	/// <param name="index">Index.</param>
	public void OnUpdateItem(int index, GameObject go)
	{
		OtherUpgradeCell cell = go.GetComponent<OtherUpgradeCell>();
		if ( cell )
			cell.Show(m_data[index], m_depth);
	}
	
	/// <summary>
	/// Raises the get item count event.
	/// </summary>
	/// <returns>The get item count.</returns>
	public int OnGetItemCount()
	{
		return m_data.Count;
	}
	
	public override void Init (int depth)
	{
		base.Init (depth);
		
		m_data = DH_Singleton<BuffManager>.Instance.GetBuffList(UpgradeTab.Other);
		if( m_ListView != null )
		{
			m_ListView.OnUpdateItem = OnUpdateItem;
			m_ListView.OnGetItemCount = OnGetItemCount;
			m_ListView.Init();
		}
		
		Invoke("finishedEffect", 0.5f);
	}
	
	void Start(){
		Invoke("scrollAlign", 0.1f);
	}
	
	/// <summary>
	/// 업그레이드 항목들 중앙에 정렬.
	/// </summary>
	void scrollAlign(){
        if ( m_scrollView ) {
            m_scrollView.RestrictWithinBounds(false, false, true);
		}
	}
	
	void finishedEffect(){
		UICamera.ValidTouch = true;
	}
	
	void OnDestroy(){
		UICamera.ValidTouch = true;
	}
}
