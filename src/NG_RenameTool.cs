/*
 * On Start, in edit or play mode, names each direct child of grid as prefix, a space and its
 * sibling index, such as "Row 0".
 */
using UnityEngine;

[ExecuteInEditMode ()]
public class NG_RenameTool : MonoBehaviour
{
	public bool apply;
	public Transform grid;
	public string prefixName = string.Empty;

	public void UpdateName ()
	{
		if (grid == null)
			return;
		
		int index = 0;
		foreach (Transform t in grid) {
			t.name = prefixName + " " + index;
			++index;
		}
	}

	void Start ()
	{
		UpdateName ();
	}
}
