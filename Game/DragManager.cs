/*
 * Holds the car slot being dragged and shows or hides the single DragObject for it, together with
 * the sell area. It also finds the slot nearest to a release point. DragObject calls
 * HideDragObject when a drag ends.
 */
using UnityEngine;

public class DragManager : UI_Singleton<DragManager>
{
    [SerializeField]
    CarSlot[] m_dragSpots;

    [SerializeField]
    DragObject m_dragObject;

    /// <summary>
    /// This is the drop radius in world units; a slot farther than this from the point is never
    /// chosen.
    /// </summary>
    static float MAX_DISTANCE = .2f;

    CarSlot m_selectCarSlot;

    public void ShowDragObject(CarSlot slot)
    {
        m_selectCarSlot = slot;

        if (m_dragObject) m_dragObject.Show(slot);

        UI_Singleton<GameUI>.Instance.SetSellVisible(true);
    }
	
	public void ShowReturnAnimation(CarSlot slot, Vector3 pt)
	{
		m_selectCarSlot = slot;
		
		if (m_dragObject) m_dragObject.ShowReturnAnimation(slot, pt);
	}

    public void HideDragObject()
    {
        if (m_dragObject) m_dragObject.Hide();
        m_selectCarSlot = null;

        UI_Singleton<GameUI>.Instance.SetSellVisible(false);
    }

    /// <summary>
    /// Returns the closest active slot with the same garage type and team inside MAX_DISTANCE, or
    /// null. For example, slots at 0.15 and 0.05 give the 0.05 one; a lone slot at 0.3 gives null.
    /// </summary>
    public CarSlot GetNearDistanceDragSpot(Vector3 pt, GarageType type, int teamID)
    {
        float nearDistance = 0;
        CarSlot nearDragSpot = null;

        for (int i = 0; i < m_dragSpots.Length; i++)
        {
            if (!m_dragSpots[i].cacheGameObject.activeSelf)
                continue;

            if (m_dragSpots[i].Type != type)
                continue;

            if (m_dragSpots[i].TeamID != teamID)
                continue;

            var distance = Vector3.Distance(pt, m_dragSpots[i].cacheTransform.position);
            // nearDistance starts at 0, so the first match gets in through the null test.
            if ((!nearDragSpot || nearDistance > distance) && MAX_DISTANCE > distance)
            {
                nearDistance = distance;
                nearDragSpot = m_dragSpots[i];
            }
        }

        return nearDragSpot;
    }
}
