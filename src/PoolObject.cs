/*
 * Base component for pooled objects: PoolManager assigns each instance its pool index and owner,
 * calls Init once after instantiating it, then calls Show and Hide as the instance is spawned and
 * despawned.
 */
using UnityEngine;

public abstract class PoolObject : GarnoviaMonoBehaviour 
{
	/// <summary>
	/// Number of instances PoolManager creates for this prefab during Init.
	/// </summary>
	public int PreloadAmont = 1;
	public int PoolIndex;
	[HideInInspector]
	public bool IsSpawned = false;
	[HideInInspector]
	public Transform CachedTransform;
	
	protected PoolManager PoolManager;
	protected Rigidbody CacheRigidbody;
	
	public virtual void Init()
	{
		CachedTransform = transform;
		CacheRigidbody = rigidbody;
		if (CacheRigidbody) {
			CacheRigidbody.sleepVelocity = Mathf.Infinity;
		}
	}
	
	public int GetIndex()
	{
		return PoolIndex;
	}
	
	public void SetIndex(int _index)
	{
		PoolIndex = _index;
	}
	
	public void SetBulletManager(PoolManager _poolManager)
	{
		this.PoolManager = _poolManager;	
	}
	
	public abstract void Hide();
	
	public abstract void Show();
	
	void OnDestroy()
	{
	}
}
