using System;
using System.Collections.Generic;

/// <summary>
/// Per-type registry of the scene's objects: a dictionary keyed by an int (a panel or widget
/// depth) and a shared list, each created on first request for a type.
/// </summary>
public class ObjectRegisteringManager : BonMonoSinglaton<ObjectRegisteringManager>
{
	private Dictionary<Type, Dictionary<int, object>> mObjectDicts = new Dictionary<Type, Dictionary<int, object>>();
	private Dictionary<Type, List<object>> mObjectLists = new Dictionary<Type, List<object>>();

	public Dictionary<int, object> GetObjectDict<T>()
	{
		Dictionary<int, object> dict;
		if (!mObjectDicts.TryGetValue(typeof(T), out dict))
		{
			dict = new Dictionary<int, object>();
			mObjectDicts.Add(typeof(T), dict);
		}
		return dict;
	}

	public void AddObjectToObjectDict<T>(int key, T obj)
	{
		GetObjectDict<T>()[key] = obj;
	}

	public List<object> GetObjectList<T>()
	{
		List<object> list;
		if (!mObjectLists.TryGetValue(typeof(T), out list))
		{
			list = new List<object>();
			mObjectLists.Add(typeof(T), list);
		}
		return list;
	}
}
