/*
 * When the dragged item is released over an object that has an ExampleDragDropSurface, a copy of
 * the prefab is spawned as its child at the last pointer hit and the dragged item is destroyed.
 * Any other release falls back to the base behaviour.
 */
using UnityEngine;

/// <summary>
/// Example drag & drop functionality. Attach to an object you want to be draggable.
/// Has built-in support for IDragDropHandler if the object has a collider.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class ExampleDragDropItem : UIDragDropItem
{
	public GameObject prefab;

	/// <summary>
	/// What happens when we drag the item and drop it on top of the specified object.
	/// </summary>

	protected override void OnDragDropRelease (GameObject surface)
	{
		if (surface != null)
		{
			// We landed on a valid surface -- create a copy of this item on top of it
			ExampleDragDropSurface target = surface.GetComponent<ExampleDragDropSurface>();

			if (target != null)
			{
				// The surface may have a different scale -- account for this when creating a copy
				GameObject go = NGUITools.AddChild(target.gameObject, prefab);
				go.transform.localScale = target.transform.localScale;

				// Place the new item right where the mouse is
				Transform t = go.transform;
				t.position = UICamera.lastWorldPosition;

				// Since this is a 3D object, we want to apply the rotation too
				if (target.rotatePlacedObject)
				{
					// LookRotation points forward along the hit normal, and the extra 90 degrees
					// about X turns the object's up axis onto that normal.
					t.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);
				}
				// Our job is done -- destroy this item
				NGUITools.Destroy(gameObject);
				// Returning here skips the base release handling.
				return;
			}
		}

		// No valid surface found -- just let the script do its thing
		base.OnDragDropRelease(surface);
	}
}
