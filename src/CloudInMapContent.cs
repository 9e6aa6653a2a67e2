/*
 * Scatters copies of a cloud template over the map at random positions, sizes and alphas, then
 * scrolls them right every frame and wraps each back to the left edge. Bigger clouds move faster
 * and draw on top, which gives a sense of depth. Only clouds near the visible band of the scrolled
 * map group move.
 */
using UnityEngine;
using System.Collections;

public class CloudInMapContent : MonoBehaviour {
	const float DESERT_WORLD_Y = 1183;
	const float AMPLIFY_SPEED_DESERT = 2;
	const float TUNDRA_WORLD_Y = 2900;
	const float minMovingSpeed =0.2f;
	const float maxMovingSpeed = 12.5f;
	const float rotateAmplify = 1f;

	public GameObject dnaCloud;
	public Transform mapGroup;

	public float minScale = 0.2f;
	public float maxScale = 0.5f;
	
	public float minAlpha = 1f;
	public float maxAlpha = 1f;
	
	public Vector2 minPos = new Vector2(-400, -400);
	public Vector2 maxPos = new Vector2(450, 4000);
	
	public float speed = 50;
	
	public int spawnAmount = 25;

    private bool deActivateTumbleWeed = true;
	
	private Transform[] clouds; 
	private float[] speedArray;
	
	void SpawnClouds()
	{
		// The template is active only while cloning, so the copies come out active; it is hidden
		// again at the end.
		dnaCloud.gameObject.SetActive(true);
		
		this.clouds = new Transform[spawnAmount];
		this.speedArray = new float[spawnAmount];

		for (int i = 0; i < spawnAmount; i++)
		{
			float randY = Random.Range(minPos.y, maxPos.y);

			bool isDesertCloudArea = (randY >= DESERT_WORLD_Y) ;
			isDesertCloudArea = randY <= TUNDRA_WORLD_Y;

			GameObject cloudPrefab = dnaCloud;
			
			GameObject clone = Instantiate(cloudPrefab) as GameObject;
			clone.transform.parent = cloudPrefab.transform.parent;
            clone.transform.localPosition = Vector3.right * Random.Range(minPos.x, maxPos.x) + Vector3.up * randY;
			clone.transform.localScale = Vector3.one;
			
			UIWidget sprite = clone.GetComponent<UIWidget>();
			if (sprite == null) sprite = clone.GetComponentInChildren<UIWidget>();
			
			float a = Random.Range(minAlpha, maxAlpha);
			Color color = Color.white;
			color.a = a;
			
			sprite.color = color;
			
			float scale = Random.Range(minScale, maxScale);

			// Depth grows with scale: scale 0.5 adds 5 and scale 0.2 adds 2, so larger clouds draw
			// over smaller ones.
			sprite.depth += Mathf.RoundToInt( scale* 10); // for fake 3d
			AdjustSpriteDimensionByScale.ReScale(clone.transform, scale);
			
			this.clouds[i] = clone.transform;

			float desertAmplify = isDesertCloudArea ? AMPLIFY_SPEED_DESERT : 1;
            // Speed grows with the square of scale: with speed 50 and no amplify, scale 0.5 gives
            // 12.5 and scale 0.2 gives 2 units per second.
            this.speedArray[i] = this.speed * desertAmplify * scale * scale;
		}	

		dnaCloud.gameObject.SetActive(false);
	}

    void SetTumbleRotateSpeed(GameObject _go, float _spd)
    {
        
        //Set Speed by scaleOrigin
        float _newSpd = _spd * 100 / 12.3f / 100f;

        Animation _anim = _go.GetComponentInChildren<Animation>();
        AnimationState _animState = _anim[_anim.clip.name];
        _animState.speed = _newSpd / 10 * rotateAmplify;

    }
	void Initialize()
	{
		SpawnClouds();
		
		StartCoroutine(CloudsAnim());


	}
	
	#region Unity
	
	void  Start()
	{
		Initialize();
	}
	
	void OnEnable()
	{
		// On the first enable, clouds is still null because OnEnable runs before Start, so this
		// coroutine ends at once; Initialize in Start launches the real loop, and later re-enables
		// restart the loop after OnDisable stopped it.
		StartCoroutine(CloudsAnim());
	}
	
	void OnDisable()
	{
		this.StopAllCoroutines();
	}
	#endregion
	
	IEnumerator CloudsAnim()
	{
		if (this.clouds != null)
		{
			while (true)
			{
				for (int i = 0; i < this.clouds.Length; i++)
				{
                    // A cloud whose y plus the map group's y lies more than 450 from zero stays
                    // where it is until scrolling brings it back into range.
                    if (Mathf.Abs(this.clouds[i].localPosition.y + mapGroup.localPosition.y) > 450f)
					{
						continue;
					}

					this.clouds[i].localPosition += Vector3.right * this.speedArray[i] * Time.deltaTime;
					
					if (this.clouds[i].localPosition.x > this.maxPos.x)
					{
						this.clouds[i].SetLocalPositionX( this.minPos.x );
					}
					
				}
				
				yield return null;
			}
		}
	}
}
