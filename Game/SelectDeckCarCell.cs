/*
 * One deck slot in a car-selection screen. The owner calls Init with select and delete callbacks;
 * later clicks play a button sound and pass this cell to them. A slot can be filled from an
 * inventory cell and remembers it, so UnselectInventoryCell can later clear that cell's highlight
 * and the link. SetCar shows the car's icon, on-frame and grade, and toggles the empty and delete
 * markers. Clear resets the visuals to the empty look. Select and Unselect toggle a separate
 * highlight object.
 */
using System;
using UnityEngine;

public class SelectDeckCarCell : MonoBehaviour
{
    public int Index;

    public UISprite m_bgSprite;
    public UISprite m_carSprite;
    public GradeUI m_gradeUI;

    [Header("Frame")]
    public string m_frameSpriteNameOn = "frame_league_car_on";
    public string m_frameSpriteNameOff = "frame_league_car_off";

    public GameObject m_selectObject;
    public GameObject m_deleteObject;
    public GameObject m_emptyObject;


    public UILabel m_goalLabel;

    private System.Action<SelectDeckCarCell> m_selectCallback;
    private System.Action<SelectDeckCarCell> m_deleteCallback;

    private Car m_car;
    public Car Car
    {
        get
        {
            return m_car;
        }
    }

    private SelectMinicarInventoryCell m_inventoryCell;
    public SelectMinicarInventoryCell SelectInventoryCell
    {
        get
        {
            return m_inventoryCell;
        }
    }


    public void Init(Action<SelectDeckCarCell> selectCallback, Action<SelectDeckCarCell> deleteCallback)
    {
        m_selectCallback = selectCallback;
        m_deleteCallback = deleteCallback;
    }

    public void Show(int goalCount)
    {
        if (m_goalLabel)
        {
            // goalCount is substituted into the localized format text.
            m_goalLabel.text = string.Format(LangPack.Get("TimeAttackStartTrackGoalCountDesc"), goalCount);
        }
    }

    public void SetTimeAttackStartInventoryCell(SelectMinicarInventoryCell cell)
    {
        m_inventoryCell = cell;

        // A null cell clears the link but leaves the displayed car as it was; call Clear or SetCar
        // to change the visuals.
        if (cell)
        {
            SetCar(cell.Car);
        }
    }

    public void UnselectInventoryCell()
    {
        if (m_inventoryCell)
        {
            // Removes the highlight on the linked inventory cell before the link is dropped.
            m_inventoryCell.Unselect();
        }
        m_inventoryCell = null;
    }

    public void SetCar(Car car)
    {
        // With a null car only the markers change: the empty object shows and delete hides. Icon,
        // frame and grade keep their previous look until Clear runs.
        m_car = car;

        if (car != null)
        {
            MRUtil.SetCarSpriteAtlas(m_carSprite, car.Data.AtlasNum);
            Util.SetUISpriteFileName(m_carSprite, car.Data.IconFileName, true);
            if (m_carSprite)
            {
                m_carSprite.cachedGameObject.SetActive(true);
            }

            if (m_bgSprite)
            {
                m_bgSprite.spriteName = m_frameSpriteNameOn;
            }

            if (m_gradeUI)
            {
                m_gradeUI.Show(car.Data.Grade);
            }
        }

        if (m_emptyObject)
        {
            m_emptyObject.SetActive(car == null);
        }

        if (m_deleteObject)
        {
            m_deleteObject.SetActive(car != null);
        }
    }

    /// <summary>
    /// Resets visuals only; Car and SelectInventoryCell still return their earlier values
    /// afterwards.
    /// </summary>
    public void Clear()
    {
        if (m_carSprite)
        {
            m_carSprite.cachedGameObject.SetActive(false);
        }

        if (m_bgSprite)
        {
            m_bgSprite.spriteName = m_frameSpriteNameOff;
        }

        if (m_gradeUI)
        {
            m_gradeUI.Hide();
        }

        if (m_emptyObject)
        {
            m_emptyObject.SetActive(true);
        }

        if (m_deleteObject)
        {
            m_deleteObject.SetActive(false);
        }
    }

    public void Select()
    {
        if (m_selectObject)
        {
            m_selectObject.SetActive(true);
        }
    }

    public void Unselect()
    {
        if (m_selectObject)
        {
            m_selectObject.SetActive(false);
        }
    }

    public void onClick()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        if (m_selectCallback != null)
        {
            m_selectCallback(this);
        }
    }

    /// <summary>
    /// Plays the same button sound as onClick, then hands this cell to the delete callback set in
    /// Init.
    /// </summary>
    public void onClickDelete()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        if (m_deleteCallback != null)
        {
            m_deleteCallback(this);
        }
    }
}
