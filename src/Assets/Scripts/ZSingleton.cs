/*
 * Lazily caches one T: one found in the scene, or else a new GameObject named after T with a T
 * added.
 */
using UnityEngine;

public class ZSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType<T>();

				if(s_instance == null)
					s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_instance;
		}
	}
}
