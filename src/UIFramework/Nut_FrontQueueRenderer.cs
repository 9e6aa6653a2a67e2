using UnityEngine;

/// <summary>
/// Forces the render queue of this object's material (renderer or NGUI widget): 5000 draws in
/// front of the UI, 3000 is the normal queue.
/// </summary>
public class Nut_FrontQueueRenderer : MonoBehaviour
{
	public int myRenderQueue = 3000;

	private bool hasOwnWidgetMaterial;

	public void SetRenderQueue(int renderQueue)
	{
		myRenderQueue = renderQueue;
		Refresh();
	}

	public void Refresh()
	{
		Renderer objectRenderer = GetComponent<Renderer>();
		if (objectRenderer != null)
		{
			objectRenderer.material.renderQueue = myRenderQueue;
		}

		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null && widget.material != null)
		{
			// The widget gets its own copy so a shared material keeps its queue.
			if (!hasOwnWidgetMaterial)
			{
				widget.material = new Material(widget.material);
				hasOwnWidgetMaterial = true;
			}
			widget.material.renderQueue = myRenderQueue;
		}
	}

	private void Start()
	{
		Refresh();
	}
}
