/*
 * Moves one cloud sprite from its current local position toward a target over about 0.9 seconds
 * while fading it out. It then snaps the cloud back to where it sat at Awake and tells
 * StarLineManager to hide the line.
 */
using UnityEngine;
using System.Collections;

public class StarLineCloudFX : MonoBehaviour
{
    Vector3 _initialPosition;
    [HideInInspector]
    public Vector3 targetPos;
    SpriteRenderer renderer;

    void Start()
    {
        // Set in Start, so Show, Hide and MoveCloud rely on Start having run first.
        renderer = gameObject.GetComponent<SpriteRenderer>();
    }

    public void InitMovement ( Vector3 position )
    {
        targetPos = position;
        StartCoroutine ( MoveCloud () );
    }

	void Awake ()
    {
        _initialPosition = transform.localPosition;
	}

    public void Show()
    {
        renderer.enabled = true;
        renderer.color = new Color(1f , 1f , 1f , 1f);
    }

    public void Hide()
    {
        renderer.enabled = false;
    }

    public void Init()
    {
        transform.localPosition = _initialPosition;
        Show();
    }

    public IEnumerator MoveCloud ()
    {
        Vector3 start = transform.localPosition;
        Vector3 end = targetPos;

        float accel = 0f;
        float t = 0f;

        while ( t < 1f )
        {
            yield return null;
            // Dividing by 0.9 makes t reach 1 after about 0.9 seconds. At 60 frames per second
            // each step adds about 0.0185, so the move takes roughly 54 frames.
            t += Time.smoothDeltaTime / 0.9f;
            
            transform.localPosition = new Vector3 ( Mathfx.Lerp ( start.x ,end.x , t ) , 
                                                    Mathfx.Lerp ( start.y ,end.y , t ) ,
                                                    end.z);
            renderer.color = new Color(1f , 1f , 1f , Mathf.Clamp ( 1f - t , 0f , 1f )) ;
        }
        transform.localPosition = _initialPosition;
        StarLineManager.instance.HideLine();
    }
}
