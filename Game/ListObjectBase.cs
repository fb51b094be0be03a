/*
 * Base for list item components: caches its transform, holds data passed to SetData, and shows or
 * hides the item by activating its GameObject.
 */
using UnityEngine;

public abstract class ListObjectBase : MonoBehaviour
{
	public int index;
	Transform m_transfrom;

	protected ListDataBase data;

	public Transform TransformCached
	{
		get {
			if (m_transfrom == null) m_transfrom = transform;
			return m_transfrom;
		}
	}

	public void SetData(ListDataBase data)
	{
		this.data = data;
	}

	public virtual void setLoad()
	{
	}
	
	public virtual void Show()
	{
		this.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void setIndex(int index)
	{
		// The hook runs before index is updated, so overrides still see the old value.
		OnIndexChanged(this.index, index);
		this.index = index;
	}

	protected virtual void OnIndexChanged(int before, int next)
	{

	}
}
