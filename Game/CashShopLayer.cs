/*
 * Fills the diamond shop cells in order with the Diamond menu rows, then calls scrollAlign after a
 * 0.1 second delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class CashShopLayer : ShopLayer
{
    public CashShopCell[] m_cells;

    private void Start()
    {
        List<ShopData> datas = ShopTable.GetData(ShopMenuType.Diamond);
        for (int i = 0; i < datas.Count; i++)
        {
            // Row i goes to cell i, so there must be at least as many cells as rows.
            m_cells[i].Show(datas[i]);
        }

        Invoke("scrollAlign", 0.1f);
    }
}
