/*
 * Creates copies of a template item under a UIGrid and lays them out. Create returns the new
 * objects. It returns null when the grid or template is unset, and an empty list when count is
 * zero or negative.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollViewGrid : RHMonoBehaviour
{
	public UIScrollView         scrollView;
	public GameObject           scrollViewItem;

    public UIGrid m_grid;

	public void reposition()
	{
        if(m_grid)
        {
            m_grid.Reposition();
        }
	}

	public List<GameObject> Create(int count)
	{
        if(m_grid && scrollViewItem)
        {
            List<GameObject> ret = new List<GameObject>();

            for (int i = 0; i < count; ++i)
            {
                GameObject obj = GameObject.Instantiate(scrollViewItem);
                if (obj)
                {
                    // Re-parenting keeps world scale, so local scale is reset to one to keep items
                    // at template size inside the grid.
                    obj.transform.parent = m_grid.transform;
                    obj.transform.localScale = Vector3.one;
                    ret.Add(obj);
                }
            }

            reposition();

            return ret;
        }

        return null;
    }
}
