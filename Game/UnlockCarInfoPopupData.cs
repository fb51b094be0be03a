/// <summary>
/// Carries the car that the unlock popup announces as newly unlocked.
/// </summary>
public class UnlockCarInfoPopupData : PopupData
{
	public CarData CarData;

	public UnlockCarInfoPopupData(CarData data)
	{
		this.CarData = data;
	}
}
