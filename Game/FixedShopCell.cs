/*
 * A shop button tied to one ShopID that sells a gem-priced draw. Start looks up the shop data and
 * puts its price on the button. onClick checks the purchase can go ahead, spends gems through
 * Wealth, draws from the reward pool and opens a result popup for each reward, which chains into a
 * car info popup when it closes.
 */
using UnityEngine;

public class FixedShopCell : MonoBehaviour
{
	#region Member Variable

	public int ShopID;
	public dhUIButton m_button = null;

	private ShopData m_shopData = null;	
	#endregion

	#region Override Function

	void Start()
	{
		if (m_shopData == null)
		{
			m_shopData = ShopTable.GetData(ShopID);
		}

		if (m_shopData != null && m_button)
		{
			m_button.SetValue(string.Format("{0}", m_shopData.Price));
		}
	}

	#endregion

	#region Public Function

	public void onClick()
	{
		// Does nothing unless Start has loaded the data, the price is in gems and GetEmptySlot
		// finds a Rare garage slot (-1 means none).
		if (m_shopData == null || DH_Singleton<CarManager>.Instance.GetEmptySlot(GarageType.Rare, 5, true, true) == -1
		|| m_shopData.priceType != PriceType.Gem)
			return;

		if (Wealth.Instance.Use(WealthType.Gem, m_shopData.PriceTargetID, m_shopData.Price))
        {
			var list = MRUtil.ReceiveRewardPool(m_shopData.RewardPoolData, 1);
			for (int i = 0; i < list.Count; i++)
			{
				var car = DH_Singleton<CarManager>.Instance.GetHighUniqueKeyOneCar(list[i].ID);
				// isFirst is taken before any popup opens and is captured by the callback, so the
				// info popup shows team membership as it was at draw time.
				bool isFirst = !DH_Singleton<CharacterManager>.Instance.IsTeamCharacers(TeamTable.GetData(car.Data.TeamID));
				
				GachaResultPopupData data = new GachaResultPopupData(car, Config.CONST_RANDOM_GEM_NIGHTMARE_GACHA_SHOP_ID == m_shopData.id || Config.CONST_RANDOM_GEM_NIGHTMARE_GACHA_S_SHOP_ID == m_shopData.id);
				PopupUI ui = PopupUI.ShowPopup(PopupType.GachaResultPopup, data);
				ui.onDestoryCallback = () =>
				{
					CarInfoPopupData cardata = new CarInfoPopupData(car, isFirst);
					PopupUI.ShowPopup(PopupType.CarInfoPopup, cardata);
				};
			}
        }
        else
        {
            UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningLackGem"));
        }
    }

	#endregion

	#region Private Function
	#endregion
}
