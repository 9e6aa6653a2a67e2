/*
 * Animates one block of the horizontal star line. On InitMovement it gets a random thin scale,
 * appears, and slides toward a target over about 0.9 seconds while fading. It then returns to its
 * Awake position, asks StarLineManager to hide the line and restores its original scale.
 */
using UnityEngine;
using System.Collections;

public class StarLineHorizontalLineFx : MonoBehaviour 
{
    Vector3 _initialPosition;
    [HideInInspector]
    public Vector3 targetPos;
    SpriteRenderer renderer;
    Vector3 _initialScale;

    void Start()
    {
        renderer = gameObject.GetComponent<SpriteRenderer>();
        // Hide also restores _initialScale, which Awake has already captured because Awake runs
        // before Start.
        Hide();
    }

    public void Show()
    {
        renderer.enabled = true;
        renderer.color = new Color(1f , 1f , 1f , 1f);
    }

    public void Hide()
    {
        renderer.enabled = false;
        transform.localScale = _initialScale;
    }

    public void InitMovement ( Vector3 position )
    {
        targetPos = position;

        // A random width of 0.013 to 0.021 and height of 0.57 to 0.63 replace the scale until Hide
        // resets it.
        transform.localScale = new Vector3(Random.Range(0.013f,0.021f) , Random.Range(0.57f,0.63f) , 1f);
        StartCoroutine ( MoveCloud () );
    }

    void Awake()
    {
        _initialScale = transform.localScale;
        _initialPosition = transform.localPosition;
    }

    public void Init()
    {
        // Only the position is reset here; visibility and scale are left to Hide and MoveCloud.
        transform.localPosition = _initialPosition;
    }

    public IEnumerator MoveCloud ()
    {
        Show();

        Vector3 start = transform.localPosition;
        Vector3 end = targetPos;
        float t = 0f;

        while ( t < 1f )
        {
            yield return null;
            t += Time.smoothDeltaTime / 0.9f;

            transform.localPosition = new Vector3(Mathfx.Lerp(start.x, end.x, t),
                                                    Mathfx.Lerp(start.y, end.y, t),
                                                    end.z);
            renderer.color = new Color(1f , 1f , 1f , Mathf.Clamp ( 1f - t , 0f , 1f )) ;
        }
        transform.localPosition = _initialPosition;
        StarLineManager.instance.HideLine();
        Hide();
    }
}
