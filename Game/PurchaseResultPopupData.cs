/*
 * Carries a pop-up title and its reward list, which is kept as the caller's own list.
 */
using System.Collections.Generic;

public class PurchaseResultPopupData : PopupData {
	public string title;
    public List<RewardResult> result;
    public PurchaseResultPopupData(string title, List<RewardResult> result)
	{
		this.title = title;
        this.result = result;
    }
}
