/*
 * An empty component on RHMonoBehaviour, adding no members of its own.
 */
using UnityEngine;

public class DragSpot : RHMonoBehaviour
{

}
