// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T> (the plug-in can't be had here).
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		// The scene's instance, else one made on a new GameObject that survives scene loads.
		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
					{
						GameObject go = new GameObject(typeof(T).FullName);
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		// The older lower-case name of the same instance.
		public static T instance
		{
			get { return Instance; }
		}
	}
}
