/*
 * A car inventory cell for time attack that marks cars already used on a completed floor and
 * blocks selecting them.
 */
using UnityEngine;

public class TimeAttackStartInventoryCell : SelectMinicarInventoryCell
{
    public GameObject m_usedObject;

    public override void Show(Car car, System.Action<SelectMinicarInventoryCell> selectCallback)
    {
        base.Show(car, selectCallback);

        if(car != null && m_usedObject != null)
        {
            // The marker shows when ValidCar is false, which depends on the last
            // CalculateValidCars call.
            m_usedObject.SetActive(!TimeAttackLeagueManager.Instance.ValidCar(car.Data.id));
        }
    }

    public override void onClick()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "hero_merge_iron", false);

        // The click passes through only if the marker exists and is hidden, so a cell with no
        // marker can never be selected. The sound plays in every case.
        if (m_usedObject && !m_usedObject.activeSelf && m_onClickAction != null)
        {
            m_onClickAction(this);
        }
    }
}
