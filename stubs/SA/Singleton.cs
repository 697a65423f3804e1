// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: creates its object on first use.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Object.FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        Object.DontDestroyOnLoad(_instance);
                    }
                }
                return _instance;
            }
        }
    }
}
