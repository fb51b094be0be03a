/// <summary>
/// Keeps the depth passed to Init for subclasses, switches its object on or off, and pulls an
/// assigned scroll view back into bounds.
/// </summary>
public class ShopLayer : RHMonoBehaviour 
{
	public UIScrollView m_scrollView;	

	protected int m_depth;

	public virtual void Init(int depth)
	{
		m_depth = depth;
	}

	public void SetVisible(bool b)
	{
		cacheGameObject.SetActive (b);
	}

	protected void scrollAlign()
	{
		if (m_scrollView) 
		{
			// Clamps only vertically, with a smooth move rather than an instant snap.
			m_scrollView.RestrictWithinBounds (false, false, true);
		}	
	}
}
