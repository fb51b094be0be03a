/*
 * Shows one car as a UI card: its icon from the car's sprite atlas, its grade, and a stat grade
 * badge when the car's stats are random. Selection and an extra marker are switched on and off
 * separately through Select, Unselect and SetVisibleExtraObject.
 */
using System;
using UnityEngine;

public class CarUI : RHMonoBehaviour
{
    public UISprite m_carSprite;
    public GradeUI m_gradeUI;
    public UISprite m_statGradeSprite;
    public GameObject m_selectObject;
    public GameObject m_extraObject;

    protected Car m_car;
    public Car Car
    {
        get { return m_car; }
    }

    public virtual void Show(Car car)
    {
        // The car is stored even when it is null, but then the method returns early and the
        // visuals from the previous car stay on screen.
        m_car = car;
        if (!car)
            return;

        // The atlas is set before the sprite name so that the icon name is looked up in that car's
        // atlas.
        MRUtil.SetCarSpriteAtlas(m_carSprite, car.Data.AtlasNum);
        Util.SetUISpriteFileName(m_carSprite, car.Data.IconFileName, true);

        if (m_gradeUI)
        {
            m_gradeUI.Show(car.Data.Grade);
        }

        if (m_statGradeSprite)
        {
            // The badge shows only for random-stat cars, and its sprite name comes from the car's
            // rolled stat grade.
            m_statGradeSprite.cachedGameObject.SetActive(car.Data.CarStatsType == CarStatsType.Random);
            if (car.Data.CarStatsType == CarStatsType.Random)
                Util.SetUISpriteFileName(m_statGradeSprite, MRUtil.GetCarStatGradeSpirteName(car.StatGrade), true);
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

    public void SetVisibleExtraObject(bool b)
    {
        if (m_extraObject)
        {
            m_extraObject.SetActive(b);
        }
    }
}
