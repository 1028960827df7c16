using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// A manager made on first use and kept across scene loads; an instance already in the scene is used instead.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static bool Loaded => instance;

        public static T I
        {
            get
            {
                if (instance)
                    return instance;
                instance = FindObjectOfType<T>();
                if (!instance)
                {
                    // Inactive while the component is added, so Awake already finds the instance.
                    var go = new GameObject(typeof(T).Name);
                    go.SetActive(false);
                    instance = go.AddComponent<T>();
                    go.SetActive(true);
                }
                DontDestroyOnLoad(instance);
                return instance;
            }
        }
    }
}
