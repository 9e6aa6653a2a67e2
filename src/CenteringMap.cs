/*
 * Centers the stage-select map on a stage, can play a colour-change particle from the previous
 * stage node to the new one, and moves the map to a node. CenteringToStage disables the map
 * collider and sets the static MapSelectContent.centering flag. After centerDelay seconds it asks
 * the CenteringFunction singleton to scroll, and it re-enables the collider once the scroll, and
 * the particle if there is one, has finished. The static instance is set in Awake and cleared in
 * OnDestroy. reachStageColorChange holds a reached-stage index, and stages at or below it skip the
 * colour change.
 */
using UnityEngine;

public class CenteringMap : MonoBehaviour {

    public static CenteringMap instance;

    public MapSelectContent mapContent;
    public UIScrollView scrollView;
    public BoxCollider mapCollider;
    public GameObject successParticle;

    public Transform dummyPoint;
    public Transform stageTransform;

    public Transform endTopMapPoint;
    public Transform topDummyPoint;
    
    //First Point 
    public Transform firstStagePoint;

    public Transform secondStagePoint;
    public Transform thirdStagePoint;
    public Transform previousStageTransform;

    private float otherYDistance;
	public bool isTesting = false;
	public bool isDebug = true;
    private bool higher;
    public delegate void FinishCentering();
	FinishCentering finishCentering;

    public delegate void FinishCenterNode();
    private FinishCenterNode finishCenterNode;
    public int dummyCurrentLV = 5;
    private int stageIndex;
    private bool checkGoToFirst = false;

    /// <summary>
    /// Static, so the value outlives any one CenteringMap; it stays -1 until the timer in Start
    /// first fills it.
    /// </summary>
    private static int reachStageColorChange = -1;
    /// <summary>
    /// Seconds before the scroll starts; MapSelectContent.centering clears 0.7 s after that.
    /// </summary>
    public static float centerDelay = 0.5f;

    private void CenteringLog(string text)
    {
    }

    private void OnDestroy()
    {
        instance = null;
    }

	void Awake()
    {
        instance = this;
	}
	
	void Start () {
        this.successParticle.SetActive(false);
        TimerAlarm.LazyTimer(0.2f, delegate
        {
            reachStageColorChange = PlayerData.instance.GetLastReachStageIndex();
        });
	    mapCollider.enabled = true;
    }

    //INITIAL CENTERING FUNCTION
    public void CenteringToStage(int centerStage, FinishCentering finishDelegate = null, bool isColorChaning = true ,bool isLockScrolling = false)
    {
        MapSelectContent.centering = true;
        mapCollider.enabled = false;
		finishCentering = finishDelegate;

        successParticle.SetActive(true);

		this.checkGoToFirst = false;
		// Stages 0, 1 and 2 all center on firstStagePoint instead of their own transform.
		if(centerStage < 3)
        {
            this.checkGoToFirst = true;
        }

        if(centerStage < 1)
        {
            isColorChaning = false;
        }
        // No colour change once the cached last-reached index is at or past the level count plus
        // 3.
        if(MapSelectContent.cacheLastReachStageIndex >= Bon_LevelDataCenter.instance.GetNumberOfLevel() + 3)
        {
            isColorChaning = false;
        }
        // For example, with reachStageColorChange at 7, centering on stage 7 or lower skips the
        // colour change, while stage 8 plays it.
        if (centerStage <= reachStageColorChange)
        {
            isColorChaning = false;
        }
        this.stageIndex = centerStage;
        CenteringLog("CENTER TO STAGE : " + stageIndex);
        this.stageTransform = mapContent.GetTransformOfStage(this.stageIndex);
        if (isColorChaning)
        {
            NGUI_Node previousNode = mapContent.GetStageNode(centerStage - 1);
            NGUI_Node currentNode = mapContent.GetStageNode(centerStage);

            // If both the previous and the current stage are boss stages, Current wins because it
            // is assigned last.
            StageBossIndex _bossNode = StageBossIndex.None;
            if(MapSelectContent.isBossStage(centerStage - 1))
            {
                _bossNode = StageBossIndex.Previous;
            }
            if(MapSelectContent.isBossStage(centerStage))
            {
                _bossNode = StageBossIndex.Current;
            }
        
            // The node recolour runs on its own 0.2 s timer, separate from the scroll that starts
            // after centerDelay.
            TimerAlarm.LazyTimer(0.2f, delegate ()
            {
                Nut_SuccessParticle.instance.ChangeNodeColorForParticle(previousNode, currentNode,bossNode: _bossNode);
            });

            // Set only on this branch; the success callback reads it only when isColorChaning is
            // true.
            this.previousStageTransform = mapContent.GetTransformOfStage(this.stageIndex - 1);

        }

        // The centering flag clears after a fixed centerDelay + 0.7 s, however long the scroll
        // itself takes.
        TimerAlarm.LazyTimer(centerDelay + 0.7f , delegate 
        {
            //Can do again .
	        MapSelectContent.centering = false;
        });

        TimerAlarm.LazyTimer(CenteringMap.centerDelay , delegate
        {
            // isLockScrolling is passed on as CenteringFunction's isCheckingScrolling argument.
            BonMonoSinglaton<CenteringFunction>.instance.CenteringToPoint(this.stageTransform, scrollView, dummyPoint, delegate ()
            {


                CenteringLog ("REACH");
                if(isColorChaning)
                {
                    Nut_SuccessParticle.instance.PlaySuccessParticleWithTransform(successParticle ,previousStageTransform, stageTransform, delegate 
                    {
                        mapCollider.enabled = true;
		                // Refreshed only after the particle has finished.
		                reachStageColorChange = PlayerData.instance.GetLastReachStageIndex();
                        if(finishCentering != null)
                            finishCentering();
                    });
                }
                else
                {
                    mapCollider.enabled = true;
                    if(finishCentering != null)
                        finishCentering();
                }

            }, isLockScrolling
            , checkGoToFirst, level: -1);
        });


    }

    /// <summary>
    /// Puts the callback on the shared mapMoveAction, replacing any earlier one, then gives it the
    /// stage's transform.
    /// </summary>
    public void MoveMapToNode(int nodeIndex ,MapSelectMoveAction.FinishMoveDelegate finishDelegate = null)
    {
        this.mapContent.mapMoveAction.finishMoveDelegate = finishDelegate;
        this.mapContent.mapMoveAction.SetPosFromTran(this.mapContent.GetTransformOfStage(nodeIndex));
    }

    /// <summary>
    /// Same as the stage-index overload, but takes a position directly.
    /// </summary>
    public void MoveMapToNode(Vector3 pos, MapSelectMoveAction.FinishMoveDelegate finishDelegate = null)
    {
        this.mapContent.mapMoveAction.finishMoveDelegate = finishDelegate;
        this.mapContent.mapMoveAction.SetPosFromTran(pos);
    }

    /// <summary>
    /// Unlike CenteringToStage, this scrolls at once, with no delay, no collider change and no
    /// recolour, and it always passes true for isCheckingScrolling. Stages below 3 still go to the
    /// first-stage point.
    /// </summary>
    public void NodeCenterAndShowParticle( MapSelectContent _map, int _nodeIndex, bool isYellow , FinishCenterNode _finishDelegate = null)
    {

        // This local hides the field of the same name, so it does not affect CenteringToStage.
        bool checkGoToFirst = false;

        if(_nodeIndex < 3)
        {
            checkGoToFirst = true;
        }
        successParticle.SetActive(true);

        bool _isBoss = MapSelectContent.isBossStage(_nodeIndex);

        Transform nodeTransform = mapContent.GetTransformOfStage(_nodeIndex);

        BonMonoSinglaton<CenteringFunction>.instance.CenteringToPoint(nodeTransform, scrollView, dummyPoint,
            delegate ()
            {
                if(_finishDelegate != null)
                    _finishDelegate();
            }, true , checkGoToFirst , level: -1);
            
    }

    
}
