/*
 * Popup whose onClick handler simply closes it through HideUI.
 */
using UnityEngine;

public class ReviewPopup : PopupUI {
    public void onClick()
    {
        HideUI();
    }
}
