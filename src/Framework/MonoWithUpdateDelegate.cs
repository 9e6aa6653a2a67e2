using UnityEngine;

/// <summary>
/// Component that calls updateDelegate every frame; deltaTime follows isIgnoreTimeScale.
/// </summary>
public class MonoWithUpdateDelegate<T> : MonoBehaviour
{
	public delegate void UpdateDelegate();

	public UpdateDelegate updateDelegate;
	public bool isIgnoreTimeScale = false;

	protected float deltaTime
	{
		get { return isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime; }
	}

	protected virtual void Update()
	{
		if (updateDelegate != null)
		{
			updateDelegate();
		}
	}
}
