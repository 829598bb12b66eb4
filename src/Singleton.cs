using UnityEngine;

/// <summary>
/// Gives the live instance of a MonoBehaviour: the one in the scene, or one made on a new
/// GameObject when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (!HasInstance())
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	public static bool HasInstance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType<T>();
		}
		return _instance;
	}
}
