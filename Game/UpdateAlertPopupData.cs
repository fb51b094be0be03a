/// <summary>
/// Carries the store version the update alert popup tells the player to update to.
/// </summary>
public class UpdateAlertPopupData : PopupData
{
	public string version;

	public UpdateAlertPopupData(string version)
	{
		this.version = version;
	}
}
