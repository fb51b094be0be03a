/*
 * Draws the dragged car's icon and decides what a mouse release does: launch the car on the
 * selected track, offer to sell it, or move, swap or merge it with another slot. Otherwise the
 * icon flies back to its origin. Show starts a drag, and ShowReturnAnimation starts a flight back
 * from a point. Update moves the icon home and asks DragManager to hide it within 0.1 units.
 * m_slot holds the dragged slot until Hide, while a pending sale keeps its own slot in
 * m_sellCarSlot.
 */
using UnityEngine;
using System;

public class DragObject : RHMonoBehaviour
{
    public UISprite[] m_carIconSprites;
    public dhDragScriptUpdate m_dhDragScriptUpdate;
    public Camera m_ingameCamera;

    CarSlot m_slot;
	CarSlot m_sellCarSlot;
    /// <summary>
    /// True while the icon flies back to m_slot; Update moves it only in this state.
    /// </summary>
    bool m_isReturnAction = false;

    public void Show(CarSlot slot)
    {
        // Clearing the flag stops a return flight still running from an earlier drag.
        m_isReturnAction = false;
        m_slot = slot;

        if (slot && slot.car)
        {
            cacheGameObject.SetActive(true);
            // Only the sprite whose index equals the car's AtlasNum gets the icon and scale; every
            // other one is hidden.
            for (int i = 0; i < m_carIconSprites.Length; i++)
            {
                if (slot.car.Data.AtlasNum == i)
                {
                    Util.SetUISpriteFileName(m_carIconSprites[i], slot.car.Data.IconFileName, true);
                    m_carIconSprites[i].cachedTransform.localScale = Vector3.one * slot.car.Data.IconScale;
                }

                m_carIconSprites[i].cachedGameObject.SetActive(slot.car.Data.AtlasNum == i);
            }
        }

        if (m_dhDragScriptUpdate)
        {
            m_dhDragScriptUpdate.Play();
        }
    }
	
	/// <summary>
	/// Places the icon at pt and lets Update fly it back to slot, without starting the drag script.
	/// </summary>
	public void ShowReturnAnimation(CarSlot slot, Vector3 pt)
	{
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "car_return", false);
		m_isReturnAction = true;
		cacheTransform.position = pt;
		m_slot = slot;
		
		if (slot && slot.car)
		{
			cacheGameObject.SetActive(true);
			for (int i = 0; i < m_carIconSprites.Length; i++)
			{
				if (slot.car.Data.AtlasNum == i)
				{
					Util.SetUISpriteFileName(m_carIconSprites[i], slot.car.Data.IconFileName, true);
					m_carIconSprites[i].cachedTransform.localScale = Vector3.one * slot.car.Data.IconScale;
				}
				
				m_carIconSprites[i].cachedGameObject.SetActive(slot.car.Data.AtlasNum == i);
			}
		}
	}

    public void Hide()
    {
        m_slot = null;

        cacheGameObject.SetActive(false);
    }

	/// <summary>
	/// Runs from the sell popup's confirm action; all car data is read before RemoveCar and Clear
	/// run.
	/// </summary>
	void sellCar()
	{
		if(m_sellCarSlot)
		{
            SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy", false);
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.CarSell, 1, m_sellCarSlot.car.Data.id);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.CarSell, 1);
			
			UI_Singleton<GameUI>.Instance.ShowSellCoinEffect(m_sellCarSlot.car.Data.SellGold);

            Wealth.Instance.AddGold(m_sellCarSlot.car.Data.SellGold);
			
			DH_Singleton<CarManager>.Instance.RemoveCar(m_sellCarSlot.car);
			m_sellCarSlot.Clear();
			m_sellCarSlot.Refresh();
			
			UIRoot.Broadcast("RefreshDropCarBox");
		}
	}

    void Update()
    {
        if (m_isReturnAction && m_slot)
        {
            // The icon moves 5 units per second, about 0.083 per frame at 60 fps.
            cacheTransform.position = Vector3.MoveTowards(cacheTransform.position, m_slot.cacheTransform.position, Time.deltaTime * 5f);

            // Only x and y are compared, so depth does not delay arrival.
            if (0.1f > Vector2.Distance((Vector2)cacheTransform.position, (Vector2)m_slot.cacheTransform.position))
            {
                m_isReturnAction = false;

                UI_Singleton<DragManager>.Instance.HideDragObject();
            }
        }

        // m_slot stays set during a return flight, so a release then is handled again. The checks
        // go track, sell area, then nearest slot, and the first match decides.
        if (Input.GetMouseButtonUp(0) && m_slot)
        {
            bool isReturnActionValid = false; // 돌려보내기 동작 유무

            // 트랙 슬롯에 유효한 드래그 이동
            if (UI_Singleton<GameLayer>.Instance.SelectTrackObject
                && UI_Singleton<GameLayer>.Instance.SelectTrackObject.IsNearDistanceStartingPoint(m_ingameCamera, cacheTransform.position))
            {
                // Only a car that the track accepts is marked as playing.
                bool isValid = UI_Singleton<GameLayer>.Instance.PlayCar(m_slot.car);
                if (isValid)
                {
                    m_slot.car.SetStatus(CarStatus.Play);
                    m_slot.Refresh();

                    // 차량 출발할 때 효과음 재생.           
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "car_start", false);

                    isReturnActionValid = false;
                }
                else // 실패. 돌아오기 해줌.
                {
                    isReturnActionValid = true;

                    UI_Singleton<AlertManager>.Instance.Show(AlertType.Warning, LangPack.Get("AlertWarningTrackSlot"));
                }
            }
            else if(UI_Singleton<GameUI>.Instance.IsNearDistanceSell(cacheTransform.position))	// 판매
			{
				// The sale waits for the popup's confirm, so its slot is kept apart from m_slot
				// while the icon flies back.
				m_sellCarSlot = m_slot;
				
				WarningPopupData wpd = new WarningPopupData(LangPack.Get("WarningSellCar"), "SELL");
				PopupUI.ShowPopup(PopupType.WarningPopup, wpd, ()=>{
					sellCar();
					m_sellCarSlot = null;
				});

				isReturnActionValid = true;
			}
			else
            {
                var dragSpot = UI_Singleton<DragManager>.Instance.GetNearDistanceDragSpot(cacheTransform.position, m_slot.Type, m_slot.car.Data.TeamID);
                // The origin slot, a locked slot or no slot in range all send the icon back.
                if (dragSpot && (dragSpot != m_slot) && !dragSpot.isLock)
                {
                    isReturnActionValid = false;

                    if (dragSpot.isEmpty)
                    {
                        dragSpot.SetCar(m_slot.car);
                        m_slot.Clear();

                        // 차량 이동시 효과음 재생.
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_iron", false);
                    }
                    else if (dragSpot.car && dragSpot.car.Status != default(CarStatus))
                    {
                        if (m_slot.car.Data.id == dragSpot.car.Data.id)
                        {
							var carData = UI_Singleton<GarageUI>.Instance.MergeCar(dragSpot, m_slot, false);
							// A null result means the merge was refused, and the icon returns.
							if (carData == null)
							{
                                isReturnActionValid = true;
                            }
                        }
                        else
                        {
					        // 차량 교환 시 효과음 재생.
					        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_iron", false);


                            // The target's car is held first because SetCar on dragSpot replaces
                            // it.
                            var cache = dragSpot.car;

                            dragSpot.SetCar(m_slot.car);
                            m_slot.SetCar(cache);
                        }
                    }
                    else
                    {
                        isReturnActionValid = true;
                    }

                    // Saves after every drop on a valid slot, including refused merges and
                    // returns.
                    DH_Singleton<CarManager>.Instance.SaveCarData();
                }
                else
                {
                    isReturnActionValid = true;
                }
            }

            // On return the icon stays visible for Update to fly home and hide on arrival;
            // otherwise it hides at once.
            if (isReturnActionValid)
            {
                m_isReturnAction = true;
                if (m_dhDragScriptUpdate)
                {
                    m_dhDragScriptUpdate.End();
                }

                if (m_slot)
                {
                    m_slot.Refresh();
                }

                // 돌아오는 이펙트 재생 소리
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "car_return", false);
            }
            else
            {
                UI_Singleton<DragManager>.Instance.HideDragObject();
            }
        }
    }
}
