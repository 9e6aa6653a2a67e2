/*
 * Drives a pooled pickup that flies to the player once auto-collection starts, then returns itself
 * to the pool. Show and Hide switch its auras, collider and sprite on or off. Enable and Disable
 * also add it to or remove it from the animator-freezer list. Hide puts it back at its local
 * position from Awake and stops any flight still running.
 */
using System.Collections;

using UnityEngine;

public class FeverModePickUpItem : PoolObject, IHideAbleContent
{
	public Transform aura1;
	public Transform aura2;
	private Vector3 _defaultLocalPosition;
	private Transform _cacheTransform;
	private SpriteRenderer _renderer;
	private PoolManager poolManager;
	/// <summary>
	/// Flight speed in world units per second. Show sets it each time: 20 in boost mode, 15
	/// otherwise.
	/// </summary>
	private float PARAM_LERP_TIME = 15.0f;
	[HideInInspector]
	public float threshold = 0.05f;

	private void Awake()
	{
		_cacheTransform = transform;
		// Captured once in Awake so that Hide can return the item to this local offset after it
		// has flown to the player.
		_defaultLocalPosition = _cacheTransform.localPosition;
		_renderer = transform.GetComponentInChildren<SpriteRenderer>();
	}

	private void Start()
	{
		poolManager = PoolManager.GetInstance();
	}

	public void Freeze(bool isEnable)
	{
	}

	public void Disable()
	{
		Hide();
		UnsubscribeFreezeEvent();
	}

	public void OnDestroy()
	{
		Hide();
		UnsubscribeFreezeEvent();
	}

	public void UnsubscribeFreezeEvent()
	{
		if (AnimatorFreezer.controller != null && AnimatorFreezer.controller.freezeAbleObject != null)
		{
			AnimatorFreezer.controller.freezeAbleObject.Remove(gameObject);
		}
	}
			
	public void Enable()
	{
		Show();
		AnimatorFreezer.controller.freezeAbleObject.Add(gameObject);
	}
		
	public override void Hide()
	{
		if (_cacheTransform != null)
		{
			_cacheTransform.localPosition = _defaultLocalPosition;
		}
		aura1.gameObject.SetActive(false);
		aura2.gameObject.SetActive(false);
		collider.enabled = false;
		_renderer.enabled = false;
		// Stopping by name matches the string-based StartCoroutine in AutoCollectCoins, so a
		// pooled item stops flying when it is hidden.
		StopCoroutine("MoveTheCoinAfterDelay");
	}
	
	public override void Show()
	{
		aura1.gameObject.SetActive(true);
		aura2.gameObject.SetActive(true);
		collider.enabled = true;
		_renderer.enabled = true;
		if (GamePlayMapManager.IS_IN_BOOST_MODE)
		{
			PARAM_LERP_TIME = 20.0f;
		}
		else
		{
			PARAM_LERP_TIME = 15.0f;
		}

	}

	public void AutoCollectCoins()
	{
		StartCoroutine("MoveTheCoinAfterDelay");
	}

	private IEnumerator MoveTheCoinAfterDelay()
	{
		// The player transform is read once. If that object is destroyed, the else branch ends the
		// flight without despawning.
		Transform _target = GamePlayMapManager.instance._playerObjectTransform;
		while (true)
		{
			if (_target)
			{
				// MoveTowards never overshoots, so each frame moves at most PARAM_LERP_TIME ×
				// deltaTime, for example 15 × 0.02 = 0.3 units at 50 fps.
				_cacheTransform.position = Vector3.MoveTowards(_cacheTransform.position, _target.position, PARAM_LERP_TIME * Time.deltaTime);
				// Within threshold the item snaps onto the player and is despawned to the pool,
				// which ends the loop.
				if (Vector3.Distance(_cacheTransform.position, _target.position) <= threshold)
				{
					_cacheTransform.position = _target.position;
					poolManager.DespawnObject(this);
					break;
				}
				yield return new WaitForEndOfFrame();
			}
			else
			{
				break;
			}
		}
	}
}
