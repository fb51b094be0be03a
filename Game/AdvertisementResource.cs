/// <summary>
/// Ids of the Advertisements table rows for rewarded videos that are not set from table data.
/// </summary>
public static class AdvertisementResource
{
	public const int OfflineReward = 7;
}
