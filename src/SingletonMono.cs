/*
 * Returns a cached component of type T, finding it in the scene or creating it on first access.
 */
using UnityEngine;
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)GameObject.FindObjectOfType(typeof(T)); 
                // When more than one T exists, the object FindObjectOfType returned is used and
                // nothing is created.
                if (GameObject.FindObjectsOfType(typeof(T)).Length > 1)
                {
                    return instance; 
                }
                // A destroyed Unity object compares equal to null, so a stale cache also leads
                // back to this lookup.
                if (instance == null)
                {
                    GameObject singleton = new GameObject(typeof(T).ToString());
                    instance = singleton.AddComponent<T>();
                }
            }
            return instance;
        }
        set { instance = value; }
    }
}
