using System;

/// <summary>
/// Carries the locked garage slot's garage type and team, and the action to run once the popup has
/// unlocked it.
/// </summary>
public class UnlockGarageSlotPopupData : PopupData
{
	public Action OnUnlock;
	public GarageType GarageType;
	public int TeamID;

	public UnlockGarageSlotPopupData(Action onUnlock, GarageType type, int teamID)
	{
		this.OnUnlock = onUnlock;
		this.GarageType = type;
		this.TeamID = teamID;
	}
}
