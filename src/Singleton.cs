using UnityEngine;

/// <summary>
/// Base of the managers that exist once. Instance is the live component of type T on whatever
/// object holds it; once that one is destroyed the next access looks again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
