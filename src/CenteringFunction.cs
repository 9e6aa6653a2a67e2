/*
 * Scrolls an NGUI scroll view a little each frame until a target transform is within 3 units
 * vertically of the view, then calls an optional finish callback. CenteringToPoint stores the
 * target, the scroll view and a helper transform in fields. It lines the helper up with the view's
 * height, records which side the target is on, and starts the Lerping coroutine. Lerping reads
 * those fields every frame and clears them through ResetAfterReach. Because the state lives in
 * fields, a second call before the first finishes replaces the target and callback that the
 * running coroutine reads.
 */
using UnityEngine;
using System.Collections;

public class CenteringFunction : BonMonoSinglaton<CenteringFunction>
{
    /// <summary>
    /// Fraction of the remaining offset moved each frame. If the target sits 100 units away and the
    /// content shifts by exactly the step, the steps run 25, then 18.75 of the remaining 75, and so
    /// on, so the approach slows down geometrically.
    /// </summary>
    private const float LERPING_DECAY = 0.25f;
    private const float LERPING_DECAY_ADJUST = 1f;

    public delegate void FinishCenteringToPoint();
    private FinishCenteringToPoint finishCenteringToPoint;

    /// <summary>
    /// Static multiplier applied to each frame's offset before LERPING_DECAY; at 1.0 it changes
    /// nothing, and larger values make each step bigger.
    /// </summary>
    public static float centeringDuration = 1.0f;

    private bool isHigher = false;
    private float centeringDistance;

    private Transform pointToCentering;
    private Transform scrollDummyPoint;
    private UIScrollView scrollToCentering;
    private Transform endTopMapPoint;
    private Transform topDummyPoint;

    private Transform firstDummyPoint;

    private bool checkOutOfScene = false;
    private Vector3 checkPosTop;
    private Vector3 checkPosBot;

    public void CenteringToPoint(Transform pointToGo, UIScrollView scrollView, Transform dummyPoint, FinishCenteringToPoint finish = null, bool isCheckingScrolling = false, bool isGoToFirst = false, int level = -1)
    {
        this.finishCenteringToPoint = finish;
        if(isGoToFirst)
        {
            this.firstDummyPoint = CenteringMap.instance.firstStagePoint;
            this.pointToCentering = this.firstDummyPoint;
        }
        else
        {
            this.pointToCentering = pointToGo;
        }
        this.scrollDummyPoint = dummyPoint;
        this.scrollToCentering = scrollView;
        this.checkOutOfScene = isCheckingScrolling;
        if(this.checkOutOfScene)
        {
            this.endTopMapPoint = CenteringMap.instance. endTopMapPoint;
            this.topDummyPoint =  CenteringMap.instance.topDummyPoint;
        }

        // Moves the helper to the scroll view's height, so the target's offset below is measured
        // from where the view is now.
        this.scrollDummyPoint.SetLocalPositionY(this.scrollDummyPoint.GetOtherTransformLocalPosition(this.scrollToCentering.transform).y);

        // The sign choices here and in the step cancel out, so every step is -0.25 times the
        // target's current offset y. For example, a target 40 above gives isHigher true, a
        // distance of -40, and a first move of -10.
        this.isHigher = 0f < this.scrollDummyPoint.GetOtherTransformLocalPosition(this.pointToCentering).y;

        this.centeringDistance = this.scrollDummyPoint.GetOtherTransformLocalPosition(this.pointToCentering).y * (this.isHigher ? -1 : 1);

        // StartCoroutine runs the loop up to its first yield at once. If the target is already
        // within 3 units, the finish callback fires before this method returns.
        StartCoroutine(Lerping());
    }

    IEnumerator Lerping()
    {
        float checkDes = this.scrollDummyPoint.GetOtherTransformLocalPosition(this.pointToCentering).y * (this.isHigher ? -1 : 1);

        // The loop stops once the offset is between -3 and 3 inclusive.
        while(this.centeringDistance < -3f || this.centeringDistance > 3f)
        {
            if(this.checkOutOfScene)
            {
                this.checkPosTop = this.endTopMapPoint.GetOtherTransformLocalPosition(this.topDummyPoint);
            }

            // Recomputed from the live transforms each frame, so the step shrinks as the view
            // closes in on the target.
            this.centeringDistance = this.scrollDummyPoint.GetOtherTransformLocalPosition(this.pointToCentering).y * (this.isHigher ? -1 : 1);
            this.centeringDistance = this.centeringDistance * centeringDuration;

            this.scrollToCentering.MoveRelative(new Vector3(0 , ((this.centeringDistance) * LERPING_DECAY * (this.isHigher ? 1 : -1)) , 0));

            yield return null;

        }

        ResetAfterReach();

        if(this.finishCenteringToPoint != null)
        {
            finishCenteringToPoint();
        }

        yield return null;
    }

    void ResetAfterReach()
    {
        // Sets the helper's world position rather than its local Y; the next CenteringToPoint
        // realigns it to the view before measuring.
        this.scrollDummyPoint.position = Vector3.zero;
        this.centeringDistance = 0f;
        this.isHigher = false;
    }
}
