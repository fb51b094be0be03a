/*
 * Empty data object handed to popups through ShowPopup and SetData.
 */
using UnityEngine;

//각 큐브마다 팝업 창에 뛰어질 각각의 데이터를  정석
public class PopupData : Nullable
{
    public PopupData()
    {
    }
}
