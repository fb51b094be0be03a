/*
 * Shows one owned car in a selectable inventory list. Show stores the car and click callback, sets
 * the icon and grade, and shows a stat-grade badge only for cars with Random stats. A click plays
 * a sound and passes this cell to the callback. Members are virtual so subclasses can change
 * display and selection.
 */
using System;
using UnityEngine;

public class SelectMinicarInventoryCell : RHMonoBehaviour
{
    public UISprite m_carSprite;
    public GameObject m_selectObject;
    public GradeUI m_gradeUI;
    public UISprite m_statGradeSprite;


    protected System.Action<SelectMinicarInventoryCell> m_onClickAction;

    private Car m_car;
    public Car Car
    {
        get
        {
            return m_car;
        }
    }


    public virtual void Show(Car car, System.Action<SelectMinicarInventoryCell> selectCallback)
    {
        m_car = car;
        m_onClickAction = selectCallback;

        // A null car still stores the car and callback, so clicks keep firing with Car null;
        // visuals are left untouched.
        if (car == null)
        {
            return;
        }


        MRUtil.SetCarSpriteAtlas(m_carSprite, car.Data.AtlasNum);
        Util.SetUISpriteFileName(m_carSprite, car.Data.IconFileName, true);
        if (m_gradeUI)
        {
            m_gradeUI.Show(car.Data.Grade);
        }

        if (m_statGradeSprite)
        {
            // The badge is hidden for non-random cars, so a cell shown again does not keep an old
            // badge.
            m_statGradeSprite.cachedGameObject.SetActive(car.Data.CarStatsType == CarStatsType.Random);

            if (car.Data.CarStatsType == CarStatsType.Random)
            {
                Util.SetUISpriteFileName(m_statGradeSprite, MRUtil.GetCarStatGradeSpirteName(car.StatGrade), true);
            }
        }
    }

    public virtual void Select()
    {
        if (m_selectObject)
        {
            m_selectObject.SetActive(true);
        }
    }

    public virtual void Unselect()
    {
        if (m_selectObject)
        {
            m_selectObject.SetActive(false);
        }
    }

    public virtual void onClick()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_iron", false);
        if (m_onClickAction != null)
        {
            m_onClickAction(this);
        }
    }
}
