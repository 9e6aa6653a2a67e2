/*
 * Pooled coin that Show and Hide switch on and off by toggling its collider, sprite renderer and
 * animator, and that AutoCollectCoins flies to the player. The move runs as a coroutine started by
 * name, so Hide can stop it by the same name. The coroutine ends by returning the coin to the pool
 * once it is within threshold of the player. Enable and Disable also add the object to and remove
 * it from AnimatorFreezer's list, and OnDestroy removes it too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Coin : PoolObject, IHideAbleContent {
	#region public attribute
	public bool isBigCoins;
	#endregion
	#region private attribute
	protected Vector3 _defaultLocalPosition;
	protected Transform _cacheTransform;
	protected SpriteRenderer _renderer;
	protected Animator _myAnimator;
	protected PoolManager poolManager;
	/// <summary>
	/// Movement speed in units per second for MoveTowards; Show sets 15, or 20 in boost mode.
	/// </summary>
	protected float paramLerpTime = 15f;
	#endregion
	#region public attribute
	/// <summary>
	/// Distance at which the flying coin counts as reached and is despawned.
	/// </summary>
	[HideInInspector]
	public float threshold = 0.05f;
	protected readonly Vector3 normalCoinVector3 = new Vector3 (0.5f, 0.5f, 0.5f);
	protected readonly Vector3 bigCoinVector3 = new Vector3 (0.8f, 0.8f, 0.8f);
	#endregion
	#region Unity callback
	void Awake() {
		_cacheTransform = transform;
		_defaultLocalPosition = _cacheTransform.localPosition;
		_renderer = transform.GetComponentInChildren<SpriteRenderer>();
		_myAnimator = gameObject.transform.GetComponentInChildren<Animator>();
		// Animator stays off until Show or Freeze turns it on.
		_myAnimator.enabled = false;
	}

	void Start() {
		poolManager = PoolManager.GetInstance ();
	}
	
	#endregion
	/// <summary>
	/// Toggles the size of the coin.
	/// </summary>
	/// <param name="isBigCoin">If set to <c>true</c> is big coin.</param>
	public void ToggleCoinSize(bool isBigCoin) {
		isBigCoins = isBigCoin;
		// Scale is 0.8 on all axes for big coins and 0.5 otherwise.
		_cacheTransform.localScale = isBigCoins ? bigCoinVector3 : normalCoinVector3;
	}
	
	/// <summary>
	/// Freeze the Coin.
	/// </summary>
	public void Freeze(bool isEnable) {
		_myAnimator.enabled = isEnable;
	}
	
	public void Disable() {
		Hide();
		UnsubscribeFreezeEvent();
	}

	public void OnDestroy() {
		Hide();
		UnsubscribeFreezeEvent();
	}

	/// <summary>
	/// Unsubscribes the freeze event.
	/// </summary>
	public void UnsubscribeFreezeEvent() {
		if (AnimatorFreezer.controller != null && AnimatorFreezer.controller.freezeAbleObject != null) {
			AnimatorFreezer.controller.freezeAbleObject.Remove(gameObject);
		}
	}
	
	public void Enable() {
		Show();
		AnimatorFreezer.controller.freezeAbleObject.Add(gameObject);
	}
	
	#region IHideAbleContent implementation
	public override void Hide() {
		if (_cacheTransform != null) {
			_cacheTransform.localPosition = _defaultLocalPosition;
		}
		collider.enabled = false;
		_renderer.enabled = false;
		_myAnimator.enabled = false;
		// The string form only stops coroutines started by name, which matches AutoCollectCoins.
		StopCoroutine("MoveTheCoinAfterDelay");
	}

	public override void Show() {
		collider.enabled = true;
		_renderer.enabled = true;
		_myAnimator.enabled = true;
		if(GamePlayMapManager.IS_IN_BOOST_MODE)
		{
			paramLerpTime = 20f;
		}else{
			paramLerpTime = 15f;
		}



	}
	/// <summary>
	/// Moves the coin to the player.
	/// </summary>
	public void AutoCollectCoins() {
		StartCoroutine("MoveTheCoinAfterDelay");
	}

	private IEnumerator MoveTheCoinAfterDelay()
	{
		var _target = GamePlayMapManager.instance._playerObjectTransform;
		while (true)
		{
			if (_target)
			{
				// Each step is speed times frame time, e.g. 15 units per second at 60 fps moves
				// 0.25 per frame; MoveTowards never overshoots the target.
				_cacheTransform.position = Vector3.MoveTowards(_cacheTransform.position, _target.position, paramLerpTime * Time.deltaTime);
				if (Vector3.Distance(_cacheTransform.position, _target.position) <= threshold)
				{
					_cacheTransform.position = _target.position; // the main player open the coin					
					poolManager.DespawnObject (this);
					break;
				}
				yield return new WaitForEndOfFrame();
			}
			else
			{
				// If the player transform is missing, the loop ends without despawning the coin.
				break;
			}
		}
	}
	#endregion
}
