using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab under a parent. Spawn reuses an inactive copy or makes a new one,
/// so the pool grows as needed.
/// </summary>
public class Bon_SimplePoolManager
{
	private readonly GameObject dna;
	private readonly Transform parent;
	private readonly List<GameObject> pool = new List<GameObject>();

	public Bon_SimplePoolManager(GameObject _dna, Transform _parent, int preloadCount)
	{
		dna = _dna;
		parent = _parent;
		for (int i = 0; i < preloadCount; i++)
		{
			Create().SetActive(false);
		}
	}

	public GameObject Spawn()
	{
		GameObject go = null;
		for (int i = 0; i < pool.Count; i++)
		{
			if (pool[i] != null && !pool[i].activeSelf)
			{
				go = pool[i];
				break;
			}
		}
		if (go == null) go = Create();
		go.SetActive(true);
		return go;
	}

	public void Despawn(GameObject go)
	{
		go.SetActive(false);
	}

	public void DespawnAll()
	{
		for (int i = 0; i < pool.Count; i++)
		{
			if (pool[i] != null) pool[i].SetActive(false);
		}
	}

	private GameObject Create()
	{
		GameObject go = NGUITools.AddChild(parent.gameObject, dna);
		pool.Add(go);
		return go;
	}
}
