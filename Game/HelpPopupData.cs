/// <summary>
/// Carries whether the help popup opens as the first-time guide.
/// </summary>
public class HelpPopupData : PopupData {
	public bool first;
	public HelpPopupData(bool first)
	{
		this.first = first;
	}
}
