/*
 * Fills the grid with one OtherShopCell per Other-menu ShopData from ShopTable, in table order,
 * and repositions it. It then calls scrollAlign by name 0.1 seconds later so alignment happens
 * after layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherShopLayer : ShopLayer
{
	public ScrollViewGrid m_gird;
	
	void Start(){
		if ( m_gird ) {
			List<ShopData> datas = ShopTable.GetData(ShopMenuType.Other);
			for ( int i = 0; i < datas.Count; i++ ) {
				OtherShopCell cell = Util.CreateObject<OtherShopCell>(m_gird.cacheTransform, m_gird.scrollViewItem);
				if ( cell )
					cell.Show(datas[i]);
			}
			if( m_gird )
				m_gird.reposition();
		}
		
		Invoke("scrollAlign", 0.1f);
	}
}
