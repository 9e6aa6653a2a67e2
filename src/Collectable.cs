/*
 * Pooled pickup or obstacle whose Show and Hide toggle the sprite renderer and collider through
 * Enable and Disable. On Enable, obstacles are recentred and, outside scenes whose name contains
 * Workshop, take the current environment's obstacle sprite. The pool entry with index 26 also
 * toggles component1 and PatternManager.isCloneSpawned.
 */
using UnityEngine;
using System;

public class Collectable : PoolObject,IHideAbleContent 
{
	#region public attribute
	public bool isInWorkshop;	// For Workshop only
	public bool isObstacle;
	public SpriteRenderer _renderer;
	public BoxCollider _collider;

	public Transform component1;

	#endregion
	#region Unity callback

	void Awake()
	{
		// Set once when the object wakes, so the scene loaded at that moment decides the flag.
		isInWorkshop = Application.loadedLevelName.Contains("Workshop");
	}
	#endregion

	public void Enable ()
	{
		if(this.PoolIndex == 26)
		{
			PatternManager.isCloneSpawned = true;
			component1.gameObject.SetActive(true);
		
		}
		
		_renderer.enabled = true;
		collider.enabled = true;
		if (isObstacle)
		{
			if(_collider != null)
			{
				_collider.center = Vector3.zero;
			}
			_renderer.transform.localPosition = Vector3.zero;
			if (!isInWorkshop)
				_renderer.sprite = GamePlayEnviromentMenager.GetInstance().ObstacleSprite;
			
		}
	}
	public void Disable ()
	{
		if(this.PoolIndex == 26)
		{
			PatternManager.isCloneSpawned = false;
			component1.gameObject.SetActive(false);	
		}
		
		_renderer.enabled = false;
		collider.enabled = false;
	}
	
	#region IHideAbleContent implementation
	public override void Hide()
	{
		Disable ();
	}
	
	public override void Show()
	{
		Enable ();
	}
	#endregion
}
