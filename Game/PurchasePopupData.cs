/// <summary>
/// Holds the store item that a purchase pop-up is opened for.
/// </summary>
public class PurchasePopupData : PopupData {
    public ShopData ShopData;
    public PurchasePopupData(ShopData data) {
        ShopData = data;
    }
}
