/*
 * Makes its object pulse by growing it to 10% above its starting width and shrinking it back, then
 * pausing a second and repeating until StopAnim cancels all its coroutines.
 */
using UnityEngine;
using System.Collections;

public class BubbleAnimCoroutine : MonoBehaviour
{
    private Transform mTran;

    private float initScaleX = 1f;
    private float expandScaleX = 1f;
    
    void Awake()
    {
        mTran = transform;
        initScaleX = mTran.localScale.x;
        expandScaleX = initScaleX * 1.1f;
    }

    void Start()
    {
        StartAnim();
    }

    public void StartAnim()
    {
        StartCoroutine(BubbleAnim());
    }

    public void StopAnim()
    {
        StopAllCoroutines();
    }

    IEnumerator BubbleAnim()
    {
        while (mTran.localScale.x < expandScaleX)
        {
            // Sets all three axes to the x value and grows it by 0.75 per second, so going from
            // 1.0 to 1.1 takes about 0.13 seconds.
            mTran.localScale = Vector3.one * (mTran.localScale.x + (Time.deltaTime * 0.75f));
            yield return null;
        }

        while (mTran.localScale.x > initScaleX)
        {
            mTran.localScale = Vector3.one * (mTran.localScale.x - (Time.deltaTime * 0.75f));
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        // Starts a fresh coroutine for each cycle, and the coroutines run until StopAnim stops
        // them.
        StartCoroutine(BubbleAnim());
    }
}
