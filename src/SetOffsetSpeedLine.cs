/*
 * Scrolls this renderer's main texture vertically to animate speed lines, speeding up each frame
 * and wrapping back once past the maximum. Awake publishes the instance so other code can start,
 * stop or reset the scroll.
 */
using UnityEngine;
using System.Collections;

public class SetOffsetSpeedLine : MonoBehaviour
{

    public Renderer rend;
	public float currentScrollSpeed = 6f;
	float scrollSpeed = 6f;
	float currentOffset = -2f;
	float resetTo = -2f;
	float maxOffset = 1f;
	float duration = 100;

	//Singleton
	public static SetOffsetSpeedLine Instance = null;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
        rend = GetComponent<Renderer>();
	}

	public IEnumerator StartMoveSpeedLine (){
        int count = 0;
        // count rises only on a wrap, so the loop ends after duration (100) wraps.
        while(count < duration) {
            currentOffset += Time.deltaTime * currentScrollSpeed;
            currentScrollSpeed += Time.deltaTime;

			SetTextureYOffset (currentOffset);
			
			// Each wrap covers three units, from -2 to just over 1; at speed 6 that takes about
			// half a second.
			if (currentOffset > maxOffset) {
				currentOffset = resetTo;
                count++;
			}
		yield return null;
		}

	}

    public IEnumerator StopMoveSpeedLine()
    {

		SetTextureYOffset (1);
		SetTextureYOffset (1);

        yield return 0;
    }
	

	public void Reset(){
		SetTextureYOffset (0);
		currentOffset = resetTo;
	}

	void Destroy(){
		Instance = null;
	}

	void SetTextureYOffset(float y){
		rend.material.SetTextureOffset ("_MainTex", new Vector2(0, y));
	}
}
