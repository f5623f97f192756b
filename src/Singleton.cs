using UnityEngine;

// The usual Unity singleton: Instance finds the live object of type T, or creates one on a new GameObject.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_instance;

    public static bool Exists
    {
        get { return s_instance != null || Object.FindObjectOfType<T>() != null; }
    }

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = Object.FindObjectOfType<T>();
                if (s_instance == null)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return s_instance;
        }
    }
}
