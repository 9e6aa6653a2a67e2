using UnityEngine;

/// <summary>
/// Scene singleton: instance finds the component in the scene, or else creates a GameObject
/// carrying it. It is not kept across scenes, so registries held by it start fresh with each scene.
/// </summary>
public class BonMonoSinglaton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
