/*
 * Popup payload that hands a single Car to the merge-animation popup.
 */
using UnityEngine;

public class MergeAnimationPopupData : PopupData
{
    public Car car;
    public MergeAnimationPopupData(Car car) {
		this.car = car;
	}
	
}
