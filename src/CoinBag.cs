/*
 * Coin bag variant whose Show and Hide match Coin's but never touch the animator, so its animation
 * state is left as it is.
 */
using UnityEngine;

public class CoinBag : Coin,IHideAbleContent
{
	#region IHideAbleContent implementation
	public override void Hide ()
	{
		if (_cacheTransform != null)
		{
			_cacheTransform.localPosition = _defaultLocalPosition;
		}
		collider.enabled = false;
		_renderer.enabled = false;
		StopCoroutine("MoveTheCoinAfterDelay");
	}
	
	public override void Show()
	{
		collider.enabled = true;
		_renderer.enabled = true;
		if(GamePlayMapManager.IS_IN_BOOST_MODE)
		{			
			paramLerpTime = 20f;
		}else{
			paramLerpTime = 15f;
		}
		
		
		
	}
	#endregion
}
