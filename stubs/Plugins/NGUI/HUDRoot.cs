// Stand-in for the HUDText add-on's HUDRoot (marks the parent for floating HUD texts); see README.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	/// <summary>The object of the last HUDRoot woken up; null when the scene has none.</summary>
	public static GameObject go;

	protected void Awake()
	{
		go = gameObject;
	}
}
