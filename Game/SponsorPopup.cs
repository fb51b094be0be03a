/*
 * Replaces the title with a sponsor image and removes any label that contains "1~10". The ad
 * button shows a rewarded video. On success, and while sponsorship is still valid, it picks a car
 * by drop rate, shows a reward popup that closes this popup, adds the car to the garage, and then
 * counts the quest and saves the sponsor time.
 */
using System.Collections.Generic;
using UnityEngine;

public class SponsorPopup : PopupUI
{
    public override void OnStart()
    {
        // 아이콘 적용.
        Transform titleTf = gameObject.transform.Find("Layer/Top/Title");
        if (titleTf != null)
        {
            titleTf.gameObject.SetActive(false);
            // The new sprite object takes the hidden title's parent and position, at unit scale.
            GameObject iconObj = new GameObject();
            iconObj.transform.SetParent(titleTf.parent);
            iconObj.transform.localPosition = titleTf.localPosition;
            iconObj.transform.localScale = Vector3.one;
            iconObj.transform.localRotation = Quaternion.identity;
            UISpriteExt uiSpriteExt = iconObj.AddComponent<UISpriteExt>();

            uiSpriteExt.AtlasName = "images/img_sponsor.prefab";
            uiSpriteExt.Depth = 1;
        }

        List<UILabel> labels = UnityProxy.FindComponents<UILabel>(gameObject);
        if (labels != null)
        {
            foreach (var label in labels)
            {
                if (!label.text.Contains("1~10"))
                {
                    continue;
                }
                GameObject.Destroy(label.gameObject);
            }
        }
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, object param = null)
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "sponsor_title", false);
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    public void onClickAd()
    {
        UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(4, (bool success) =>
        {
            if (success && DH_Singleton<MRUser>.Instance.ValidSponsor())
            {
                DH_Singleton<RecordManager>.Instance.Add(RecordType.WatchAD, 1);
                float[] lowRates = ConfigTable.SponsorLowDropCarRates;
                int[] lowCarIds = ConfigTable.SponsorLowDropCarIds;

                // Weighted pick: each rate is subtracted until rand falls below one. With rates
                // {0.5, 0.3, 0.2} and rand 0.65, 0.65 ≥ 0.5 leaves 0.15, which is below 0.3, so
                // index 1 is chosen.
                float rand = UnityEngine.Random.value;
                for (int i = 0; true; i++)
                {
                    if (i >= lowRates.Length)
                    {
                        // If rand exceeds the sum of the rates, the callback returns here. The ad
                        // is already recorded, but the quest is not counted and the sponsor time
                        // is not saved.
                        return;
                    }

                    if (rand < lowRates[i])
                    {
                        CarData carData = CarTable.GetData(lowCarIds[i]);

                        if (carData != null)
                        {
                            RewardPopupData data = new RewardPopupData(LangPack.Get("SponsorRewardDesc"), carData);
                            var popup = ShowPopup(PopupType.RewardPopup, data, null, null, true);
                            // Closing the reward popup also hides this popup.
                            popup.onDestoryCallback = () =>
                            {
                                HideUI();
                            };

                            // 차량 추가.
                            Car car = DH_Singleton<CarManager>.Instance.AddCar(carData.id, -1, true);
                            if (car)
                            {
                                // The slot is found by the car's type, team and slot index, then
                                // shows the new car with its appear effect.
                                CarSlot slot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                                if (slot)
                                {
                                    slot.SetCar(car);
                                    slot.AnimationAppearCarEffect();
                                }
                            }
                        }
                        // Also reached when carData is null, so the quest and sponsor time are
                        // still recorded without a car being added.
                        break;
                    }
                    rand -= lowRates[i];
                }

                DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.RewardSponsor, 1);
                DH_Singleton<MRUser>.Instance.SaveSponsorTime();
            }
        });
    }
}
