/*
 * Measures a cubic Bezier curve built from four control-point transforms and draws it in the Scene
 * view; Init must run before Distance or DistanceRate are read, and the curve is evaluated in 2D,
 * so z is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BezierRoute : RHMonoBehaviour
{
    /// <summary>
    /// Four entries are needed: 0 and 3 are the end points, 1 and 2 are the handles.
    /// </summary>
    [SerializeField] Transform[] controlPoints;
    public float CornerResistance = 1f;

    Vector2 gizmosPosition;
    [HideInInspector] public float Distance = 0;
    [HideInInspector] public float DistanceRate = 0;

    /// <summary>
    /// Out-of-range indices yield Vector3.zero instead of throwing.
    /// </summary>
    public Vector3 GetPosition(int index) {
        return controlPoints.Length > index
            ? controlPoints[index].position
            : Vector3.zero;
    }
    
    public float Init()
    {
        Vector2 posOld = controlPoints[0].position;
        var pos = Vector2.zero;

        var distance = 0f;
        // Sums about 200 short chords to approximate the arc length.
        for (float t = 0; t <= 1.0f; t += 0.005f)
        {
            pos = Mathf.Pow(1 - t, 3) * controlPoints[0].position +
                3 * Mathf.Pow(1 - t, 2) * t * controlPoints[1].position +
                3 * (1 - t) * Mathf.Pow(t, 2) * controlPoints[2].position +
                Mathf.Pow(t, 3) * controlPoints[3].position;
                
            distance += Vector2.Distance(posOld, pos);
            posOld = pos;
        }

        Distance = distance;
        // Multiplying a travelled distance by this gives a 0..1 fraction of the curve; a
        // zero-length curve makes it infinite.
        DistanceRate = 1f / distance;
        return distance;
    }

    void OnDrawGizmos()
    {
        for (float t = 0; t <= 1.0f; t += 0.05f)
        {
            gizmosPosition = Mathf.Pow(1 - t, 3) * controlPoints[0].position +
                3 * Mathf.Pow(1 - t, 2) * t * controlPoints[1].position +
                3 * (1 - t) * Mathf.Pow(t, 2) * controlPoints[2].position +
                Mathf.Pow(t, 3) * controlPoints[3].position;
            Gizmos.DrawSphere(gizmosPosition, 5.0f / 1000 );
        }
    
        // Draw each vector
        Gizmos.DrawLine(new Vector2(controlPoints[0].position.x, controlPoints[0].position.y),
                        new Vector2(controlPoints[1].position.x, controlPoints[1].position.y));
        Gizmos.DrawLine(new Vector2(controlPoints[2].position.x, controlPoints[2].position.y),
                        new Vector2(controlPoints[3].position.x, controlPoints[3].position.y));
    }    
}
