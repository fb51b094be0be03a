/*
 * Drains a progress bar from full toward the first goal time and places trophy markers along its
 * width by goal time. As elapsed time passes each goal, the highlight steps down from the last
 * marker to earlier ones. SetData must run before Set.
 */
using UnityEngine;

public class TimeAttackTimerUI : MonoBehaviour
{
	public UIProgressBar				m_progressBar;

	public TimeAttackTimerTrophyCell[]	m_cells;

	TimeAttackLeagueData				m_timeAttackLeagueData;

	const float CONST_WIDTH				= 464f;

	/// <summary>
	/// -1 means no marker is highlighted any longer.
	/// </summary>
	int m_selectCellIndex				= -1;

	float m_goalTime;

	public void SetData(TimeAttackLeagueData data)
	{
		m_timeAttackLeagueData = data;

		// Goal index 0 sets the full length of the bar.
		m_goalTime = m_timeAttackLeagueData.GetGoalTimeSec(0);

		Clear();

		SelectCell(m_cells.Length - 1);
	}

	public void Set(float time)
	{
		if(m_timeAttackLeagueData)
		{
			if(m_progressBar && time < m_goalTime)
			{
				// The fill is 1 − time/goal, so with a 60 s goal at 15 s the fill is 0.75. Once
				// time reaches the goal, the bar stops updating.
				m_progressBar.Set(1f - (time / m_goalTime), true);
			}

			// Each call steps back at most one marker. Stepping down from index 0 sets -1, which
			// stops further checks.
			if(-1 < m_selectCellIndex && m_timeAttackLeagueData.GetGoalTimeSec(m_selectCellIndex) < time)
			{
				SelectCellOff();
				SelectCell(m_selectCellIndex - 1);
			}
		}
	}

	public void SelectCell(int index)
	{
		m_selectCellIndex = index;

		if(0 <= index && m_cells.Length > index)
		{
			m_cells[index].Select();
		}
	}

	public void SelectCellOff()
	{
		if(m_selectCellIndex != -1)
		{
			m_cells[m_selectCellIndex].Off();
		}
	}

	public void Clear()
	{
		if(m_timeAttackLeagueData)
		{
			// Only cells 1 and 2 are moved, to x = (1 − goal_i/goal_0) × 464. With goal_0 = 60 and
			// goal_1 = 45, cell 1 sits at 116.
			for(int i = 1; i < 3; ++i)
			{
				m_cells[i].SetPositionX((1f - (m_timeAttackLeagueData.GetGoalTimeSec(i) / m_goalTime)) * CONST_WIDTH);
			}
		}

		if(m_progressBar)
		{
			m_progressBar.Set(1f, true);
		}

		for(int i = 0; i < m_cells.Length; ++i)
		{
			m_cells[i].Clear();
		}
	}
}
