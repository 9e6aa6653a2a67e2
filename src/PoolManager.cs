/*
 * Keeps reusable copies of each prefab in spawnAbleContents so gameplay can show and hide them
 * instead of creating and destroying them. Init builds two pools per prefab index: a stack of
 * hidden idle instances and a list of spawned ones. It also starts one preload coroutine per
 * prefab, which fills that prefab's stack one instance per frame. Spawning pops an instance into
 * the list, places it and calls Show; despawning moves it back, calls Hide and reparents it under
 * the manager. The pools live on the most recently awakened PoolManager, reached through a static
 * instance, and Init must run before any spawn call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PoolManager : GarnoviaMonoBehaviour
{
	/// <summary>
	/// Set true once every preload coroutine has finished; the isFinishInit property exposes it
	/// read-only outside the class.
	/// </summary>
	protected bool mIsFinishInit = false;
	public bool isFinishInit { get { return mIsFinishInit; } private set { mIsFinishInit = value; } }
	#region VARIABLES
	/// <summary>
	/// Prefabs to pool; a prefab's position in this array is its pool index, and Start skips all
	/// setup when the array is empty.
	/// </summary>
	public PoolObject[] spawnAbleContents;

	/// <summary>
	/// Raised by whichever preload coroutine finishes last, when currentPreloadedAssets reaches
	/// assetAmount.
	/// </summary>
	public System.Action OnFinishInitialize;

	/// <summary>
	/// assetAmount and currentPreloadedAssets drive OnFinishInitialize, while initCount drives
	/// isFinishInit; both counters rise once per finished preload coroutine.
	/// </summary>
	protected int assetAmount = 0;
	protected int currentPreloadedAssets = 0;
	private int initCount = 0;

	private Transform _CacheTransform;
	/// <summary>
	/// These wrapper properties read and write the fields of the static _instance, not of this
	/// component, so the cache transform and both pool arrays are shared through whichever
	/// PoolManager ran Awake last.
	/// </summary>
	private Transform _cacheTransform 
	{ 
		get { return _instance._CacheTransform; } 
		set { _instance._CacheTransform = value; } 
	}

	private Stack<PoolObject>[] _SpawnPool;
	private Stack<PoolObject>[] _spawnPool 
	{ 
		get { return _instance._SpawnPool; } 
		set { _instance._SpawnPool = value; } 
	}

	private List<PoolObject>[] _ReleasePool;
	private List<PoolObject>[] _releasePool 
	{ 
		get { return _instance._ReleasePool; } 
		set { _instance._ReleasePool = value; } 
	}
	
	private static PoolManager _instance;
	#endregion
	#region UNITY_FUNCTION
	void Awake()
	{
		// Registers this component as the static instance used by GetInstance and the wrapper
		// properties.
		_instance = this;
	}

	public void Start()
	{
		// no used spawn content
		if(spawnAbleContents.Length == 0)
			return;
		
		isFinishInit = false;
		initCount = 0;

		// Idle instances are parented under this transform.
		_cacheTransform = transform;
		// Pools are built automatically only in this scene; anywhere else Init has to be called
		// explicitly for the pools to exist.
		if(Application.loadedLevelName.Equals("SequenceSystemWorkshop"))
			Init();
	}
	#endregion
	#region METHOD
	public void Init()
	{
		assetAmount = spawnAbleContents.Length;
		currentPreloadedAssets = 0;

		isFinishInit = false;
		initCount = 0;

		// Recreates both arrays, discarding any earlier pools; each holds one entry per prefab, in
		// the same order as spawnAbleContents.
		_spawnPool = new Stack<PoolObject>[assetAmount];
		_releasePool = new List<PoolObject>[assetAmount];
		for (int i = 0; i < _spawnPool.Length; i++) 
		{
			_spawnPool[i] = new Stack<PoolObject>();
			// Each prefab preloads in its own coroutine, so all prefabs fill in parallel at one
			// instance per frame each.
			StartCoroutine(PreloadObject(i, spawnAbleContents[i].PreloadAmont));
		}
		for (int i = 0; i < _releasePool.Length; i++) 
		{
			_releasePool[i] = new List<PoolObject>();
		}
	}

	IEnumerator PreloadObject(int spawnIndex, int preloadAmount)
	{
		AssetGPULoader loader = AssetGPULoader.GetInstance();
		for(int i = 0; i < preloadAmount; i++)
		{
			InitObject(spawnIndex, loader);
			yield return new WaitForEndOfFrame();
		}
		// Each coroutine increments each counter once. With 3 prefabs, the third coroutine to
		// finish raises OnFinishInitialize and sets isFinishInit. A PreloadAmont of 0 skips the
		// loop but still counts as finished.
		if( ++currentPreloadedAssets >= assetAmount && OnFinishInitialize != null)
			OnFinishInitialize();

		if(++initCount >= _spawnPool.Length)
			isFinishInit = true;
	}

	/// <summary>
	/// Creates one hidden idle instance of the prefab at _spawnIndex, tags it with that index and
	/// this manager, and pushes it onto the idle stack; preloading passes the loader, on-demand
	/// growth during spawning does not.
	/// </summary>
	void InitObject(int _spawnIndex, AssetGPULoader loader = null)
	{
		GameObject obj = Instantiate(spawnAbleContents[_spawnIndex].gameObject) as GameObject;
		PoolObject content = obj.GetComponent<PoolObject>();

		if(loader != null)
			loader.PreLoadObject(obj);
		
		content.SetIndex(_spawnIndex);
		content.SetBulletManager(_instance);

		content.transform.parent = _cacheTransform;
		content.IsSpawned = false;

		content.Init();
		content.Hide();

		_spawnPool[_spawnIndex].Push(content);
	}
	#endregion
	#region PUBLIC_METHOD
	public static PoolManager GetInstance()
	{
		return _instance;
	}
	
	public GameObject SpawnObject(PoolObject poolObject)
	{
		return SpawnObject(poolObject, Vector3.zero, Quaternion.identity);
	}
	
	public GameObject SpawnByIndex(int index)
	{
		return SpawnByIndex(index, Vector3.zero, Quaternion.identity);	
	}
	
	/// <summary>
	/// Grows the pool by one when its stack is empty, then passes the top instance to SpawnObject,
	/// which pops that same instance because it carries the same index.
	/// </summary>
	public GameObject SpawnByIndex(int index, Vector3 position, Quaternion rotation)
	{
		if(_spawnPool[index].Count == 0)
			InitObject(index);
		return SpawnObject(_spawnPool[index].Peek(), position, rotation);	
	}	
	
	/// <summary>
	/// Works from the index stored on poolObject, not from its identity: any object of that prefab
	/// takes the top idle instance, and the pool grows by one if none is idle. Errors in either try
	/// block are reported to the crash logger and written to the log, and execution then continues.
	/// </summary>
	public GameObject SpawnObject(PoolObject poolObject, Vector3 position, Quaternion rotation)
	{
		try
		{
			if(_spawnPool[poolObject.GetIndex()].Count == 0)
				InitObject(poolObject.GetIndex());
		}
		catch(System.Exception ex)
		{
			CrittercismAndroid.LogHandledException(ex);
			Debug.Log("Exception: " + ex);
			Debug.Log("poolObject: " + poolObject);
			Debug.Log("poolObject.GetIndex(): " + poolObject.GetIndex());
			Debug.Log("_spawnPool: " + (_spawnPool == null ? "Null" : _spawnPool.ToString()));
			Debug.Log("_spawnPool[poolObject.GetIndex()]: " + _spawnPool[poolObject.GetIndex()]);
		}
		PoolObject content = _spawnPool[poolObject.GetIndex()].Pop();
		// Recording the instance in the spawned list is what lets the despawn methods find it
		// later.
		_releasePool[poolObject.GetIndex()].Add(content);
		
		try
		{
			// Fills CachedTransform for an instance whose Init left it unset, so the placement
			// below has a transform to move.
			if(content.CachedTransform == null) 
				content.CachedTransform = content.transform;
		}
		catch(System.Exception ex)
		{
			CrittercismAndroid.LogHandledException(ex);
			int index = poolObject.GetIndex();
			Log("poolObject " + poolObject);
			Log("poolObject " + poolObject.name);
			Log("_spawnPool[poolObject.GetIndex()]: " + _spawnPool[poolObject.GetIndex()]);
			Log("content: " + content);
			Log("content.CachedTransform: " + content.CachedTransform);
			Log("content.transform: " + content.transform);
		}
		
		content.CachedTransform.position = position;
		content.CachedTransform.rotation = rotation;
		content.IsSpawned = true;

		content.Show();
		
		return content.gameObject;	
	}

	/// <summary>
	/// Looks the object up by reference among the spawned instances of its index. An object that is
	/// not currently spawned, or a call made before Init, changes nothing; a match returns to the
	/// idle stack, hidden and reparented under the manager.
	/// </summary>
	public void DespawnObject(PoolObject poolObject)
	{
		if(_releasePool != null)
		{
			PoolObject content = _releasePool[poolObject.GetIndex()].FirstOrDefault(poolContent => (object.ReferenceEquals(poolObject, poolContent)));
			if(content != null)
			{
				_releasePool[poolObject.GetIndex()].Remove(content);
				_spawnPool[poolObject.GetIndex()].Push(content);
				content.Hide();
				content.transform.parent = _cacheTransform;
				content.IsSpawned = false;
			}
		}
	}

	public void DespawnAll()
	{
		if (_releasePool != null)
		{
			for (int i = 0; i < _releasePool.Length; i++)
			{
				// Walks each list from its end, so removing an entry does not shift the entries
				// not yet visited.
				for (int j = _releasePool[i].Count - 1; j >= 0; j--) 
				{
					PoolObject content = _releasePool[i][j];
					_releasePool[i].Remove(content);
					_spawnPool[i].Push(content);	
					content.Hide();
					content.transform.parent = _cacheTransform;
					content.IsSpawned = false;
				}
			}
		}
	}

	/// <summary>
	/// Despawns every spawned instance sharing poolObject's index; the list is copied first because
	/// removing from a List during foreach throws.
	/// </summary>
	public void DespawnAllType(PoolObject poolObject)
	{
		if (_releasePool != null)
		{
			List<PoolObject> toDespawnObjects = _releasePool[poolObject.GetIndex()].ToList();
			foreach (PoolObject content in toDespawnObjects)
			{
				_releasePool[poolObject.GetIndex()].Remove(content);
				_spawnPool[poolObject.GetIndex()].Push(content);	
				content.Hide();
				content.transform.parent = _cacheTransform;
				content.IsSpawned = false;
			}
		}
	}

	/// <summary>
	/// Same as DespawnAllType, but takes the pool index directly.
	/// </summary>
	public void DespawnAllIndex(int spawnIndex)
	{
		if (_releasePool != null)
		{
			List<PoolObject> toDespawnObjects = _releasePool[spawnIndex].ToList();
			foreach (PoolObject content in toDespawnObjects)
			{
				_releasePool[spawnIndex].Remove(content);
				_spawnPool[spawnIndex].Push(content);	
				content.Hide();
				content.transform.parent = _cacheTransform;
				content.IsSpawned = false;
			}
		}
	}

	/// <summary>
	/// Returns the position of the first prefab in spawnAbleContents whose stored PoolIndex equals
	/// poolObject's, or -1 when none matches.
	/// </summary>
	public int GetIndex(PoolObject poolObject)
	{
		int index = -1;
		for (int i = 0; i < spawnAbleContents.Length; i++) 
		{
			if(spawnAbleContents[i].GetIndex() == poolObject.GetIndex())
			{
				index = i;
				break;
			}
		}
		return index;
	}
	#endregion
}
