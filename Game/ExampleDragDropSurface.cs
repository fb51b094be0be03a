/*
 * Marks an object as a drop target and chooses whether placed items align to its normal.
 */
using UnityEngine;

/// <summary>
/// Used with Example 10 (Drag & Drop), makes it possible to create an item on top of this object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Surface (Example)")]
public class ExampleDragDropSurface : MonoBehaviour
{
	public bool rotatePlacedObject = false;
}
