/*
 * Popup holding one PackageShopCell: SetPopupInfo shows the ShopData from PackagePopupData in it
 * and makes the cell's OnComplete close the popup.
 */
using System;
using UnityEngine;

public class PackagePopup : PopupUI
{
	public PackageShopCell m_packageCell;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        PackagePopupData packagePopupData = popupData as PackagePopupData;
        if (packagePopupData && m_packageCell)
        {
            m_packageCell.OnComplete = delegate ()
            {
                HideUI();
            };
            m_packageCell.Show(packagePopupData.shopData);
        }

        // Runs after the cell is filled; when the data is not PackagePopupData, the cell is left
        // as it was.
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }
}

public class PackagePopupData : PopupData
{
    public ShopData shopData;

    public PackagePopupData(ShopData shopData)
    {
		this.shopData = shopData;
    }
}
