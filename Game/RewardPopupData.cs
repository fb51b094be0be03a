/*
 * Holds what a reward popup shows, filled by one of three constructors: icon and value text, a
 * car, or a reward-pool entry.
 */
using UnityEngine;

public class RewardPopupData : PopupData
{
    public string title = "REWARD";
    public string desc;
    public string icon;
    public string value;
    public bool isCar;
    public CarData carData;
    public RewardPoolData Data;

	public RewardPopupData(string desc, string icon, string value, bool isCar = false)
	{
		this.desc = desc;
        this.icon = icon;
        this.value = value;
        this.isCar = isCar;
	}

	public RewardPopupData(string desc, CarData carData)
	{
		this.desc = desc;
        this.carData = carData;
    }

    public RewardPopupData(RewardPoolData data, string desc, string title = "REWARD", bool isViewParticle = true)
    {
        this.Data = data;
        this.desc = desc;
        this.title = title;
        this.isViewParticle = isViewParticle;
    }

    /// <summary>
    /// Initialisers run before every constructor body, so only the RewardPoolData constructor can
    /// change this or title.
    /// </summary>
    public bool isViewParticle = true;
}
