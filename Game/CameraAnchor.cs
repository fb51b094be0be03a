/*
 * On Start, moves the object to a world position whose x and y are each -1, 0 or 1 depending on
 * the chosen side; for example, TopRight gives (1, 1, 0) and Center gives the origin. The camera
 * field is only checked for presence and its values are not used.
 */
using UnityEngine;

public class CameraAnchor : RHMonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    }

    public Camera m_camera;
    public Side side = Side.Center;

    void Start()
    {
        if (m_camera)
        {
            Vector3 pos = Vector3.zero;

            if (side == Side.Bottom || side == Side.BottomLeft || side == Side.BottomRight)
            {
                pos.y = -1f;
            }
            else if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight)
            {
                pos.y = 1f;
            }

            if (side == Side.Left || side == Side.BottomLeft || side == Side.TopLeft)
            {
                pos.x = -1f;
            }

            if (side == Side.Right || side == Side.BottomRight || side == Side.TopRight)
            {
                pos.x = 1f;
            }

            cacheTransform.position = pos;
        }
    }
}
