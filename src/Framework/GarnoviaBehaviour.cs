using UnityEngine;

/// <summary>
/// Base of the game's plain (non-component) classes; Log prints only while bIsDebug is set.
/// </summary>
public class GarnoviaBehaviour
{
	public bool bIsDebug = true;

	protected void Log(object message)
	{
		if (bIsDebug)
		{
			Debug.Log(message);
		}
	}
}
