/// <summary>
/// Carries the description and button text that WarningPopup copies into its labels; both are fixed
/// at construction.
/// </summary>
public class WarningPopupData : PopupData
{
    public string desc   { get; protected set; }
    public string buttonText { get; protected set; }
    
    public WarningPopupData(string desc, string buttonText)
    {
        this.desc = desc;
        this.buttonText = buttonText;
    }
}
