/*
 * Plays a sprite frame sequence on a UI2DSprite, one frame per FixedUpdate, and deactivates its
 * own object after 45 frames, which stops playback through OnDisable. StartAnim restarts from the
 * first frame, and playOnAwake makes every enable start playback again.
 */
using UnityEngine;
using System.Collections;

public class ParticleSpriteAnimator : MonoBehaviour 
{
	public Sprite[] frames;
	public UI2DSprite sprite;
	public bool playOnAwake = false;
	
	private int index = 0;
	private float fps = 60;
	private float duration = 0;
	private bool isAnimate = false;
	
	public void StartAnim()
	{
		StopAnim();
		StartCoroutine(StartAnimCo());
	}
	
	public void StopAnim()
	{
		StopAllCoroutines();
		sprite.enabled = false;
		isAnimate = false;
	}
	
	IEnumerator StartAnimCo()
	{
		sprite.enabled = true;
		duration = 1 / fps;
		index = 0;
		isAnimate = true;
		yield return null;
	}
	
	void FixedUpdate()
	{
		if (isAnimate == false)
			return;
		
		// Frames advance on the fixed timestep, and frames needs at least 45 entries because the
		// object is disabled only once index reaches 45.
		sprite.sprite2D = frames[index++];
		
		if (index >= 45) //0.75				//0.75 * 60
		{
			this.gameObject.SetActive(false);
		}
	}
	
	void Awake()
	{
		sprite.enabled = false;
	}
	
	void OnEnable()
	{
		if (playOnAwake) StartAnim();
	}
	
	void OnDisable()
	{
		StopAnim();
	}
}
