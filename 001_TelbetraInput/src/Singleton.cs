using UnityEngine;

namespace Telbetra.Input
{
    /// <summary>
    /// One instance per scene: the scene's T when there is one, else a new GameObject with a T.
    /// The instance is cached until it is destroyed.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
