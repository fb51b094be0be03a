/// <summary>
/// Wraps only the Car given to the constructor, adding nothing else to PopupData.
/// </summary>
public class RareMergeAnimationPopupData : PopupData
{
	public Car car;

	public RareMergeAnimationPopupData(Car car)
	{
        this.car = car;
	}
}
