/// <summary>
/// Lazily creates one T with its parameterless constructor on the first Instance read; the setter
/// can replace or clear it.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
