/*
 * Lists one inventory cell per distinct car data id owned in the Rare garage for TeamID. Init
 * gathers and filters the cars, sorts them, creates a cell for each and repositions the grid. Show
 * and Hide toggle the layer, and Show reveals an empty marker when there are no cars. GetCells
 * finds the created cells belonging to one character. Init must run before Show, since m_datas is
 * null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectMinicarLayer : RHMonoBehaviour
{
    public int TeamID;
	public ScrollViewGrid m_grid;

    public GameObject m_emptyObject;

    protected List<SelectMinicarInventoryCell> m_cells = new List<SelectMinicarInventoryCell>();
    protected List<Car> m_datas;


	public virtual void Init(System.Action<SelectMinicarInventoryCell> selectCallback)
	{
		var data = DH_Singleton<CarManager>.Instance.GetCars(GarageType.Rare, TeamID);

        if (Config.CONST_NIGHTMARE_TEAM_ID == TeamID)
        {
            // Descending StatGrade order, so the duplicate filter below keeps the highest-stat
            // copy of each car for the nightmare team.
            data.Sort((xx, yy) =>
            {
                if (xx.StatGrade < yy.StatGrade)
                {
                    return 1;
                }
                else if (xx.StatGrade > yy.StatGrade)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });
        }

        // The first car with each Data.id wins. For other teams, which copy is kept depends on the
        // order GetCars returns.
        var dic = new Dictionary<int, Car>();
        for(int i = 0; i < data.Count; ++i)
        {
            if (!dic.ContainsKey(data[i].Data.id))
            {
                dic.Add(data[i].Data.id, data[i]);
            }
        }

        data.Clear();

        // Dictionary value order is not something to rely on, hence the explicit sort right after.
        m_datas = new List<Car>(dic.Values);
        // Sorted by CharacterID, then Grade, both ascending. Cars (CharacterID 2, Grade 1), (1, 3)
        // and (1, 2) end up as (1, 2), (1, 3), (2, 1).
        m_datas.Sort((xx, yy) =>
        {
            if (xx.Data.CharacterID < yy.Data.CharacterID)
            {
                return -1;
            }
            else if (xx.Data.CharacterID > yy.Data.CharacterID)
            {
                return 1;
            }
            else
            {
                if(xx.Data.Grade < yy.Data.Grade)
                {
                    return -1;
                }
                else if(xx.Data.Grade > yy.Data.Grade)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        });

        for (int i = 0; i < m_datas.Count; ++i)
        {
            var item = Util.CreateObject<SelectMinicarInventoryCell>(m_grid.cacheTransform, m_grid.scrollViewItem, m_cells);
            if (item)
            {
				item.Show(m_datas[i], selectCallback);
			}
        }

        m_grid.reposition();
	}

    public virtual void Show()
    {
        cacheGameObject.SetActive(true);
        if(m_emptyObject)
        {
            // Marker shows only when no cars were found for the team.
            m_emptyObject.SetActive(0 >= m_datas.Count);
        }
    }

    public virtual void Hide()
    {
        cacheGameObject.SetActive(false);
    }

    /// <summary>
    /// Returns a new list, empty when no cell's car has that CharacterID.
    /// </summary>
    public List<SelectMinicarInventoryCell> GetCells(int characterID)
    {
        var ret = new List<SelectMinicarInventoryCell>();
        for (int i = 0; i < m_cells.Count; ++i)
        {
            if(m_cells[i].Car.Data.CharacterID == characterID)
            {
                ret.Add(m_cells[i]);
            }
        }
        return ret;
    }
}
