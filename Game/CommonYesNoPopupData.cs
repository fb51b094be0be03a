/// <summary>
/// Carries the title, main and secondary texts that CommonYesNoPopup copies onto its labels.
/// </summary>
public class CommonYesNoPopupData : PopupData
{
    public string title;
    public string desc;
    public string subDesc;

    public CommonYesNoPopupData(string title, string desc, string subDesc)
    {
        this.title = title;
        this.desc = desc;
        this.subDesc = subDesc;
    }

}
