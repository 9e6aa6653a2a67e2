using UnityEngine;

/// <summary>
/// Base of the game's components: a MonoBehaviour with log helpers.
/// </summary>
public class GarnoviaMonoBehaviour : MonoBehaviour
{
	protected void Log(object message)
	{
		Debug.Log(message);
	}

	protected void LogError(object message)
	{
		Debug.LogError(message);
	}
}
