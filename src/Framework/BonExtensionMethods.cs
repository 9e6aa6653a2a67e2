using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's Transform helpers, and the read of a saved JSON object's value.
/// </summary>
public static class BonExtensionMethods
{
	/// <summary>The component of type T on the transform's GameObject, added when missing.</summary>
	public static T GetOrAddComponent<T>(this Transform trans) where T : Component
	{
		T component = trans.GetComponent<T>();
		if (component == null)
		{
			component = trans.gameObject.AddComponent<T>();
		}
		return component;
	}

	/// <summary>The direct children sorted by name (children of the same name keep their order).</summary>
	public static Transform[] GetSortedChildsTransformArray(this Transform trans)
	{
		Transform[] childs = new Transform[trans.childCount];
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i] = trans.GetChild(i);
		}
		return childs.OrderBy(child => child.name).ToArray();
	}

	/// <summary>
	/// The other transform's position in this transform's parent space, comparable with this
	/// transform's localPosition.
	/// </summary>
	public static Vector3 GetOtherTransformLocalPosition(this Transform trans, Transform other)
	{
		if (trans.parent == null)
		{
			return other.position;
		}
		return trans.parent.InverseTransformPoint(other.position);
	}

	public static void SetLocalPositionX(this Transform trans, float x)
	{
		Vector3 position = trans.localPosition;
		position.x = x;
		trans.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform trans, float y)
	{
		Vector3 position = trans.localPosition;
		position.y = y;
		trans.localPosition = position;
	}

	/// <summary>Local position zero, no rotation and scale one.</summary>
	public static void ResetTransformation(this Transform trans)
	{
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
	}

	/// <summary>Moves toward the target at speed units per second (this frame's share).</summary>
	public static void MoveToward(this Transform trans, Vector3 target, float speed)
	{
		trans.position = Vector3.MoveTowards(trans.position, target, speed * Time.deltaTime);
	}

	/// <summary>The topmost transform of the hierarchy.</summary>
	public static Transform GetRoot(this Transform trans)
	{
		return trans.root;
	}

	/// <summary>The same vector with x replaced.</summary>
	public static Vector2 WithX(this Vector2 vector, float x)
	{
		return new Vector2(x, vector.y);
	}

	/// <summary>The same vector with y replaced.</summary>
	public static Vector2 WithY(this Vector2 vector, float y)
	{
		return new Vector2(vector.x, y);
	}

	/// <summary>The value under key as T (JSON numbers converted), or defaultValue when missing, null or of another kind.</summary>
	public static T ReadValue<T>(this Dictionary<string, object> data, string key, T defaultValue)
	{
		object value;
		if (!data.TryGetValue(key, out value) || value == null) return defaultValue;
		if (value is T) return (T)value;
		return value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)) ? (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
	}
}
