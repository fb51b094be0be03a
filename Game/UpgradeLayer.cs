/// <summary>
/// Base of the upgrade popup's tab layers (racer, parts, team, other): keeps the depth passed to
/// Init for the cells the subclasses show.
/// </summary>
public class UpgradeLayer : RHMonoBehaviour
{
	protected int m_depth;

	public virtual void Init(int depth)
	{
		m_depth = depth;
	}
}
