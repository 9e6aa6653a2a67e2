using UnityEngine;

/// <summary>
/// Raises changeSceneDelegate each time a scene has been loaded. The first subscription creates
/// a hidden host kept across scenes, which receives the engine's OnLevelWasLoaded.
/// </summary>
public class ChangeSceneManager : MonoBehaviour
{
	public delegate void ChangeSceneDelegate();

	private static ChangeSceneDelegate sChangeSceneDelegate;
	private static ChangeSceneManager sHost;

	public static event ChangeSceneDelegate changeSceneDelegate
	{
		add
		{
			if (sHost == null)
			{
				GameObject go = new GameObject("ChangeSceneManager");
				DontDestroyOnLoad(go);
				sHost = go.AddComponent<ChangeSceneManager>();
			}
			sChangeSceneDelegate += value;
		}
		remove
		{
			sChangeSceneDelegate -= value;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if (sChangeSceneDelegate != null)
		{
			sChangeSceneDelegate();
		}
	}
}
