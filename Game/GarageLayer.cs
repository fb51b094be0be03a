/*
 * Lays out the car slots of one garage, chosen by GarageType and TeamID. Refresh puts each
 * matching car and, in the Normal garage, each car box into the slot at its SlotIndex. It then
 * shows the first count slots, where count is the user's garage slot count plus one. Up to ten
 * slots use the UIGrid layout at full scale; above that, slots get hand-set positions at 0.8
 * scale, first in rows of three and then in rows of two. Init gives every slot a click handler
 * that offers to unlock locked slots, and the Get methods find slots by slot index, car id or car
 * key.
 */
using UnityEngine;

public class GarageLayer : RHMonoBehaviour
{
    public int TeamID = 0;

    [Header("Slot")]
    public CarSlot[] m_slots;
    public UIGrid m_grid;
    /// <summary>
    /// Cell sizes for the hand-set layout. The height is negative, so each added row moves down in
    /// y.
    /// </summary>
    const float CellWidth = 130.56f;
    const float CellHeight = -111.84f;

    public GarageType GarageType = GarageType.None;

    public void Show(bool animation = false)
    {
        this.cacheGameObject.SetActive(true);

        if (animation)
        {
            // Uses the same plus-one count and the same ten-slot threshold as Refresh, so the
            // animated scale matches the layout.
            int garageSlotCount = 
                DH_Singleton<MRUser>.Instance.GetGarageSlotCount(this.GarageType, TeamID)
                + 1;
            for (int i = 0; i < m_slots.Length; ++i)
            {
                m_slots[i].ShowAnimation(10 >= garageSlotCount ? Vector3.one : Vector3.one * 0.8f);
            }
        }
        else
        {
            // Without animation, an empty garage shows a help alert, with a different text for the
            // nightmare team than for other teams.
            bool bNoCar = 0 >= DH_Singleton<CarManager>.Instance.GetCarCount(this.GarageType, TeamID);
            if (bNoCar)
            {
                if (Config.CONST_NIGHTMARE_TEAM_ID == TeamID)
                {
                    UI_Singleton<AlertManager>.Instance.Show(AlertType.Normal, LangPack.Get("NightmareCarHelpDesc"));
                }
                else
                {
                    UI_Singleton<AlertManager>.Instance.Show(AlertType.Normal, LangPack.Get("RareCarHelpDesc"));
                }
            }
        }
    }

    public void Hide()
    {
        this.cacheGameObject.SetActive(false);
    }

    public void Init()
    {
        for (int i = 0; i != m_slots.Length; ++i)
        {
            m_slots[i].OnClick = (CarSlot slot) =>
            {
                // The handler reads GarageType and TeamID when it runs. After the unlock is
                // confirmed, it adds the slot, re-lays out the garage, plays the open effect on
                // the clicked slot and broadcasts "RefreshDropCarBox".
                if (slot && slot.isLock)
                {
                    UnlockGarageSlotPopupData data = new UnlockGarageSlotPopupData(() => 
                    {
                        DH_Singleton<MRUser>.Instance.AddGarageSlot(GarageType, TeamID, false);

                        Refresh();
                        slot.AnimationOpenSlotEffect();
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "buy", false);

                        UIRoot.Broadcast("RefreshDropCarBox");
                    }, GarageType, TeamID);
                    PopupUI.ShowPopup(PopupType.UnlockGarageSlotPopup, data);
                }
            };
        }

        Refresh();
    }

    /// <summary>
    /// Reached by message name, so a garage slot change re-lays out this layer.
    /// </summary>
    void ChangeGarageSlot()
    {
        Refresh();
    }

    public void Refresh()
    {
        // The slot at index count - 1 is the last one shown. Show's third argument is true for it
        // only while it is below Config.MAX_GARAGE_SLOT_COUNT.
        int count = DH_Singleton<MRUser>.Instance.GetGarageSlotCount(this.GarageType, TeamID) + 1;

        var cars = DH_Singleton<CarManager>.Instance.Cars;
        for (int i = 0; i < cars.Count; ++i)
        {
            if (cars[i].Data.Type == this.GarageType && cars[i].Data.TeamID == TeamID)
            {
                // SlotIndex is used directly as an array index, so every matching car must have an
                // index inside m_slots.
                m_slots[cars[i].SlotIndex].SetCar(cars[i]);
            }
        }

        if (this.GarageType == GarageType.Normal)
        {
            var carBoxes = DH_Singleton<CarBoxManager>.Instance.CarBoxs;
            for (int i = 0; i < carBoxes.Count; ++i)
            {
                if (carBoxes[i].GarageType == this.GarageType)
                    m_slots[carBoxes[i].SlotIndex].SetCarBox(carBoxes[i], false);
            }
        }

        if (10 >= count)
        {
            for (int i = 0; i < m_slots.Length; ++i)
            {
                if (i < count)
                {
                    m_slots[i].Show(Vector2.zero, Vector3.one, i < Config.MAX_GARAGE_SLOT_COUNT && i == count - 1);
                }
                else
                {
                    m_slots[i].Hide();
                }
            }

            if (m_grid)
            {
                m_grid.Reposition();
            }
        }
        else
        {
            int index = 0;
            // A is both the number of three-wide rows and the downward offset of the two-wide
            // rows. For count 12, A is 2. Indices 0 to 5 get x of -130.56, 0 and 130.56, with y of
            // 223.68 and then 111.84. The two-wide rows start at index 6 with x of -65.28 and
            // 65.28 and y of 223.68 + 2 × -111.84 = 0.
            int A = (count - 10);

            for (int i = 0; i < A * 3 && index < Config.MAX_GARAGE_SLOT_COUNT; ++i, ++index)
            {
                Vector2 pos = new Vector2(i % 3 * CellWidth - CellWidth,
                               i / 3 * CellHeight - -223.68f);
                if (index < count)
                {
                    m_slots[index].Show(pos, Vector3.one * 0.8f, index < Config.MAX_GARAGE_SLOT_COUNT && index == count - 1);
                }
                else
                {
                    m_slots[index].Hide();
                }
            }

            // Continues from where the three-wide rows stopped and runs to the end of the array,
            // hiding every slot at count or above.
            for (int i = 0; index < m_slots.Length; ++i, ++index)
            {
                Vector2 pos = new Vector2(i % 2 * CellWidth - CellWidth + (CellWidth / 2),
                                i / 2 * CellHeight - -223.68f + (CellHeight * A));
                if (index < count)
                {
                    m_slots[index].Show(pos, Vector3.one * 0.8f, index < Config.MAX_GARAGE_SLOT_COUNT && index == count - 1);
                }
                else
                {
                    m_slots[index].Hide();
                }
            }
        }
    }

    public CarSlot GetCarSlot(int slotIndex)
    {
        // Matches on each slot's own SlotIndex rather than its array position, and returns null
        // when no slot matches.
        for (int i = 0; i < m_slots.Length; ++i)
        {
            if (m_slots[i].SlotIndex == slotIndex)
            {
                return m_slots[i];
            }
        }

        return null;
    }

    public CarSlot GetCarSlotWithCarID(int id, int IgnoreSlotIndex, CarStatus status)
    {
        // Returns the first slot whose car has this data id and status and whose slot is not
        // IgnoreSlotIndex, or null if none does.
        for (int i = 0; i < m_slots.Length; ++i)
        {
            if (m_slots[i].car && m_slots[i].car.Data.id == id && m_slots[i].SlotIndex != IgnoreSlotIndex && m_slots[i].car.Status == status)
            {
                return m_slots[i];
            }
        }

        return null;
    }

    public CarSlot GetCarSlotWithCarKey(int carKey)
    {
        // Finds the slot holding the car with this unique key, or null if no slot holds it.
        for (int i = 0; i < m_slots.Length; ++i)
        {
            if (m_slots[i].car && m_slots[i].car.UniqueKey == carKey)
            {
                return m_slots[i];
            }
        }

        return null;
    }
}
