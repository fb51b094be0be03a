/*
 * Makes an object wander. It glides toward a random local position at 2 units per second and picks
 * a new target each time it arrives.
 */
using UnityEngine;

public class PvpRandomMovePosition : RHMonoBehaviour
{
    public Vector3 MinPosition = Vector3.zero;
    public Vector3 MaxPosition = Vector3.zero;

    Vector3 direction = Vector3.zero;
    private Vector3 m_targetPosition = Vector3.zero;

    //=================================================================================================================
    // init and update

    void Start()
    {
        m_targetPosition = randomPosition();
    }

    void Update()
    {
        // MoveTowards never overshoots, so the object lands on the target and the 0.001 check
        // below fires.
        cacheTransform.localPosition = Vector3.MoveTowards(cacheTransform.localPosition, m_targetPosition, Time.deltaTime * 2);

        if (Vector3.Distance(cacheTransform.localPosition, m_targetPosition) < 0.001f)
        {
            m_targetPosition = randomPosition();
        }
    }

    //=================================================================================================================

    private Vector3 randomPosition()
    {
        // Only x and y are drawn from the min/max box, so z is always 0 and any z in MinPosition
        // or MaxPosition is ignored.
        var position = new Vector3(Random.Range(MinPosition.x, MaxPosition.x), Random.Range(MinPosition.y, MaxPosition.y));
        return position;
    }
}
