// Stand-in for the NGUI library's NGUITools (hierarchy helpers); see README.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Instantiates prefab as a child of parent with a reset local transform (position 0, no rotation,
	/// scale 1). With no parent the copy stays at the top. Usable as gameObject.AddChild(prefab).
	/// </summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	/// <summary>The T on go, added first if go has none.</summary>
	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	/// <summary>The first T on t or on one of its parents (nearest first), or null.</summary>
	public static T FindInParents<T>(Transform t) where T : Component
	{
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}

	/// <summary>The top-most object of go's hierarchy (go itself when it has no parent).</summary>
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}
}
