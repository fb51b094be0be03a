/// <summary>
/// An empty abstract base that adds no members to Nullable.
/// </summary>
public abstract class ListDataBase : Nullable
{
}
