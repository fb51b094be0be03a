/*
 * The unlock popup of a car of the team that races no track: the same car name and icon, on its
 * own prefab.
 */
public class UnlockNotTrackCarInfoPopup : UnlockCarInfoPopup
{
}
