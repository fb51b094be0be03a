/*
 * Packages a single FaqData as PopupData, kept in a public field.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaqDetailPopupData : PopupData {
    public FaqData data;
    public FaqDetailPopupData(FaqData data) {
        this.data = data;
    }
}
