/*
 * AutoCollectSoulForce waits 1.5 seconds, then flies this object toward the player at 15 units per
 * second and deactivates it on arrival. If the player transform is gone, the flight just stops.
 */
using System.Collections;

using UnityEngine;

public class SoulForceItems : MonoBehaviour
{
	private Transform _cacheTransform;
	private float paramLerpTime = 15.0f;
	private float threshold = 0.05f;

	private void Awake()
	{
		_cacheTransform = transform;
	}
	public void AutoCollectSoulForce()
	{
		StartCoroutine("MoveTheSoulForceAfterDelay");
	}

	private IEnumerator MoveTheSoulForceAfterDelay()
	{
		yield return new WaitForSeconds(1.5f);
		// The target is read after the delay, so the player transform at that moment is used.
		Transform _target = GamePlayMapManager.instance._playerObjectTransform;
		while (true)
		{
			if (_target)
			{
				_cacheTransform.position = Vector3.MoveTowards(_cacheTransform.position, _target.position, paramLerpTime * Time.deltaTime);
				if (Vector3.Distance(_cacheTransform.position, _target.position) <= threshold)
				{
					_cacheTransform.position = _target.position;
					_cacheTransform.gameObject.SetActive(false);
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
