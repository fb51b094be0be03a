using UnityEngine;

/// <summary>
/// Simple example script of how a label can be colored using the color picker.
/// </summary>

[RequireComponent(typeof(UIWidget))]
public class SetColorPickerColor : MonoBehaviour
{
	[System.NonSerialized] UIWidget mWidget;
	
	/// <summary>
	/// Assign the color picker's current color to the widget.
	/// </summary>
	
	public void SetToCurrent()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		if (UIColorPicker.current != null) mWidget.color = UIColorPicker.current.value;
	}
}
