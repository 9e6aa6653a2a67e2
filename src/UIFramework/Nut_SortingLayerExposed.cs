using UnityEngine;

/// <summary>
/// Exposes the renderer's sorting layer and order in the inspector and applies them at start.
/// </summary>
public class Nut_SortingLayerExposed : MonoBehaviour
{
	public string sortingLayerName = "Default";
	public int sortingOrder = 0;

	private void Awake()
	{
		Renderer objectRenderer = GetComponent<Renderer>();
		if (objectRenderer != null)
		{
			objectRenderer.sortingLayerName = sortingLayerName;
			objectRenderer.sortingOrder = sortingOrder;
		}
	}
}
