/// <summary>
/// Instance creates T via new() only while the static field is null, then reuses it.
/// </summary>
public class DH_Singleton<T> where T : new() 
{
    private static T _instance;
    public static T Instance { get { if (_instance == null) _instance = new T(); return _instance; } }
}
