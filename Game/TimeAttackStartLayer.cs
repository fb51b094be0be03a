/*
 * Builds one team's scrolling list of rare cars to pick for time attack. Init keeps one car per
 * Data.id, sorts the cars by character and then grade, and creates a TimeAttackStartInventoryCell
 * for each. Show reveals the layer and shows the empty-state object when no cars were collected.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeAttackStartLayer : RHMonoBehaviour
{
    public int TeamID;

    public ScrollViewGrid m_grid;

    public GameObject m_emptyObject;

    /// <summary>
    /// Car id mapped to the first car kept for it; it is not cleared between Init calls.
    /// </summary>
    private Dictionary<int, Car> m_dict = new Dictionary<int, Car>();

    private List<TimeAttackStartInventoryCell> m_cells = new List<TimeAttackStartInventoryCell>();

    public void Init(System.Action<SelectMinicarInventoryCell> selectCallback)
    {
        var list = CarManager.Instance.GetCars(GarageType.Rare, TeamID);

        // For the nightmare team, cars are sorted by StatGrade from high to low before the
        // de-duplication below. That way the first car kept for each Data.id is the one with the
        // highest StatGrade.
        if(Config.CONST_NIGHTMARE_TEAM_ID == TeamID)
        {
            list.Sort( (xx, yy) =>
            {
                if (xx.StatGrade < yy.StatGrade)
                {
                    return 1;
                }
                else if (xx.StatGrade > yy.StatGrade)
                {
                    return -1;
                }
                return 0;
            });
        }

        for (int ii = 0; ii < list.Count; ++ii)
        {
            if (!m_dict.ContainsKey(list[ii].Data.id))
            {
                m_dict.Add(list[ii].Data.id, list[ii]);
            }
        }

        list.Clear();

        List<Car> sortList = new List<Car>(m_dict.Values);
        // Ascending by CharacterID and then by Grade. Equal pairs return 0, so their relative
        // order is not defined.
        sortList.Sort((xx, yy) =>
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
                if (xx.Data.Grade < yy.Data.Grade)
                {
                    return -1;
                }
                else if (xx.Data.Grade > yy.Data.Grade)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        });

        for (int ii = 0; ii < sortList.Count; ++ii)
        {
            var cell = Util.CreateObject<TimeAttackStartInventoryCell>(m_grid.cacheTransform, m_grid.scrollViewItem, m_cells);
            if (cell)
            {
                cell.Show(sortList[ii], selectCallback);
            }
        }
        m_grid.reposition();
    }

    public void Show()
    {
        cacheGameObject.SetActive(true);

        if (m_emptyObject)
        {
            // Shows the empty-state object when Init collected no cars.
            m_emptyObject.SetActive((0 >= m_dict.Count));
        }
    }

    public void Hide()
    {
        cacheGameObject.SetActive(false);
    }
}
