/*
 * Builds the package shop from Package-menu ShopData sorted by ascending Index, with one cell per
 * entry from the prefab at CellType. The cells are stacked by dhVerticalAlignTools, then anchors
 * are updated and scrollAlign is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PackageShopLayer : ShopLayer
{
	public ScrollViewGrid m_gird;
	public GameObject[] m_packageCellItems;
	
	void Start(){
		List<dhVerticalAlignItem> items = new List<dhVerticalAlignItem>();
		
		if ( m_gird ) {
			List<ShopData> datas = ShopTable.GetData(ShopMenuType.Package);
			datas.Sort((xx, yy) => {							   
                if (xx.Index < yy.Index)
                    return -1;
                if (xx.Index > yy.Index)
                    return 1;
                return 0;
            });

			for ( int i = 0; i < datas.Count; i++ ) {
                // Packages limited per account are left out once ShopStorageManager no longer
                // accepts them; other limit types always get a cell.
                if (datas[i].PurchaseLimitType != PurchaseLimitType.Account || DH_Singleton<ShopStorageManager>.Instance.Valid(datas[i])) {
                    PackageShopCell cell = Util.CreateObject<PackageShopCell>(m_gird.cacheTransform, m_packageCellItems[(int)datas[i].CellType]);
                    if (cell) {
                        cell.Show(datas[i]);
                        items.Add(cell);
                    }
                }
            }

            dhVerticalAlignTools.Set(items, 5);
        }

        m_scrollView.panel.UpdateAnchors();
        scrollAlign();
    }
}
