using UnityEngine;

/// <summary>
/// Base of small tools that also run in the editor: ticking isExecute in the inspector runs
/// Execute once.
/// </summary>
[ExecuteInEditMode]
public class ExecuteInEditModeBase : MonoBehaviour
{
	public bool isExecute = false;

	public virtual void Execute()
	{
	}

	protected virtual void Update()
	{
		if (isExecute)
		{
			isExecute = false;
			Execute();
		}
	}
}
