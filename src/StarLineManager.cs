/*
 * Spawns a star line each time the run's total distance passes another multiple of 100. The line
 * scrolls down the screen while a pickup slides sideways across it, and a hit turns into cloud and
 * block effects, a bonus panel and score. Update reads GamePlayMapManager for distance, pause and
 * boost state; InitLine resets the line and its effect objects; DisableLineAndAddBonus or HideLine
 * end it. The effect components call HideLine again when their animations finish.
 */
using UnityEngine;

public class StarLineManager : MonoBehaviour 
{
    public static StarLineManager instance;
    float _verticalPosition;
    float _horizontalPosition;
    /// <summary>
    /// Steps are applied once per Update call without Time.deltaTime. Going from 5 to -5 at 0.07
    /// takes about 143 frames, or about 48 at the tripled boost step.
    /// </summary>
    float _verticalSpeed = 0.07f;
    float _horizontalSpeed = 0.05f;
    float _initialPosition = 5f;
    float _endPosition = -5f;
    /// <summary>
    /// The pickup wraps from one limit to the other instead of bouncing; at 0.05 per frame,
    /// crossing the 4.5-unit span takes 90 frames.
    /// </summary>
    float _sideLimit = 2.25f;
    bool _isMoving = false;
    bool _canReceiveBonus = true;
    int _distanceBetweenLines = 100;
    int _nextLineIndicatorInitDistance = 20;
    bool _isMovingLeft = true;

    public Transform pickupObject;
    public Transform lineObject;
    public Collider[] pickupColliders;

    int _counterSpawnedLines = 0;
    public StarLineCloudFX[] miniClouds;
    public StarLineHorizontalLineFx[] horizontalLineBlocks;
    public Transform horizontalLine;
    public Transform middleCloud;
    public float cloudForce = 5f;
    bool isTest = false;
    public Animator middleCloudAnimator;
    public GameObject particlePerfectScore;
    
    public int starLineCounter = 0;
    public Transform player;

    public Vector2 vectorBlockx;
    public Vector2 vectorBlocky;

	// Use this for initialization
	void Start () 
    {
        instance = this;

        HideLine();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if ( isTest )
            return;

        if (BaseGameplayEvents.instance.isTutorialMode || GamePlayMapManager.GAME_PAUSED)
            return;

        int distanceTravelled = GamePlayMapManager.instance.totalDistance;

        // Distance at which the next line spawns; after two lines have spawned it is 300.
        int _distanceToTravel = (_counterSpawnedLines + 1) * _distanceBetweenLines;

        // Once fewer than 20 units remain, the label is refreshed every frame with the target
        // distance itself, so a target of 100 shows "100M" from a distance of 81 onward.
        if ((_distanceToTravel - distanceTravelled) < _nextLineIndicatorInitDistance)
        {
            StarLineGUIManager.instance.InitDistanceLabel ( _distanceToTravel);
        }
        // InitLine increments the counter, which raises the next frame's target by 100. If the
        // distance jumps past several thresholds, one line spawns per frame until the target
        // catches up.
        if (distanceTravelled >= _distanceToTravel)
        {
            StarLineGUIManager.instance.DisableDistanceLabel();
            InitLine(); 
        }

        if ( _isMoving)
        {
                // Boost or fever mode triples the downward step to 0.21.
                if (GamePlayMapManager.IS_IN_BOOST_MODE || PowerUpManager.instance.isFeverMode)
                {
                    _verticalPosition -= _verticalSpeed * 3f;
                }
                else
                {
                    _verticalPosition -= _verticalSpeed;
                }

                if ( _verticalPosition < _endPosition)
                {
                    HideLine();
                }

                lineObject.localPosition = new Vector3(0 , _verticalPosition ,0);

                if ( _isMovingLeft )
                {
                    _horizontalPosition -= _horizontalSpeed;
                    if (_horizontalPosition < -_sideLimit)
                    {
                        _horizontalPosition = _sideLimit;
                    }

                }
                else
                {
                    _horizontalPosition += _horizontalSpeed;
                    if (_horizontalPosition > _sideLimit)
                    {
                        _horizontalPosition = -_sideLimit;
                    }
                }

                    
                pickupObject.localPosition = new Vector3(_horizontalPosition , 0.113f ,0 );
                
            
        }

	}
    /// <summary>
    /// Init new line
    /// </summary>
    public void InitLine()
    {
        // Unity's integer Random.Range excludes its maximum, so values 51 to 99 choose left: 49 of
        // the 100 possible outcomes.
        _isMovingLeft = Random.Range(0, 100) > 50 ? true : false;

        // Clearing all three triggers first discards any still pending from the previous line
        // before "init" is set.
        middleCloudAnimator.ResetTrigger("normal");
        middleCloudAnimator.ResetTrigger("perfect");
        middleCloudAnimator.ResetTrigger("init");
        middleCloudAnimator.SetTrigger("init");
        particlePerfectScore.SetActive(false);
        middleCloud.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        for (int i = 0; i < miniClouds.Length; i++)
        {
            miniClouds[i].Init();
        }
        for (int i = 0; i < horizontalLineBlocks.Length; i++)
        {
            horizontalLineBlocks[i].Init();
        }
        HideGraphicAssets(false);

        _counterSpawnedLines++;        
        lineObject.localPosition = new Vector3(0, _initialPosition, 0);
        _verticalPosition = _initialPosition;

        _horizontalPosition = Random.Range(-_sideLimit, _sideLimit);        
        EnableColliders(true);
        // The isTest guard skips the GUI call, so InitLine can run without a StarLineGUIManager
        // instance.
        if (!isTest)
            StarLineGUIManager.instance.DisableDistanceLabel();        
        _isMoving = true;
    }

    /// <summary>
    /// Enable colliders
    /// </summary>
    /// <param name="_isEnable"></param>
    public void EnableColliders(bool _isEnable)
    {
        for (int i = 0; i < pickupColliders.Length; i++)
        {
            pickupColliders[i].enabled = _isEnable;
        }
    }
    /// <summary>
    /// Hide completed line and reset it's initial values
    /// </summary>
    public void HideLine()
    {
        // Leaves graphics, counters and effects as they are, since InitLine restores those for the
        // next line. Calling it again has no further effect.
        _isMoving = false;
        EnableColliders(false);
        lineObject.localPosition = new Vector3(0, _initialPosition, 0);
    }

    /// <summary>
    /// Hide line pieces
    /// </summary>
    /// <param name="isHide"></param>
    public void HideGraphicAssets(bool isHide)
    {
        horizontalLine.gameObject.SetActive(!isHide);       
    }

    /// <summary>
    /// Disable line and activate bonus animation
    /// </summary>
    public void DisableLineAndAddBonus( StarLineBonusTyoe _type)
    {
        // Counts only excellent hits and is not reset anywhere in this class.
        if (_type == StarLineBonusTyoe.excellent)
            starLineCounter++;

        // The effects and the perfect-score particle start on every call, even during the cooldown
        // below.
        MoveClouds();
        MoveLineBlocks();

        HideGraphicAssets(true);

        middleCloudAnimator.SetTrigger(_type == StarLineBonusTyoe.excellent ? "perfect" : "normal");
        particlePerfectScore.SetActive (_type == StarLineBonusTyoe.excellent );

        // This is a cooldown. After a bonus, further calls skip stopping the line, showing the
        // panel and adding score until the callback passed to TimerAlarm.LazyTimer with 1f sets
        // the flag back.
        if (!_canReceiveBonus)
            return;
        _canReceiveBonus = false;
        TimerAlarm.LazyTimer(1f, delegate()
        {
            _canReceiveBonus = true;
        }
        , false);

        _isMoving = false;
        StarLineGUIManager.instance.InitBonus(_type);

        MasterAudio.PlaySound("SFX-Player Hit Line of Star-01");
        // Adds 100 for normal, 150 for good and 300 for any other type, excellent included.
        GamePlayPlayerData.instance.AddScore( GamePlayPlayerData.scoreType.lineBonus , _type == StarLineBonusTyoe.normal ? 100 : _type == StarLineBonusTyoe.good ? 150 : 300 ) ;
    }

    /// <summary>
    /// Repel small clouds
    /// </summary>
    public void MoveClouds()  // DontChange
    {
        player = PlayerController.instance.gameObject.transform;
        for (int i = 0; i < miniClouds.Length; i++)
        {
            // Takes the point one unit behind the player, converts it with the cloud's
            // InverseTransformPoint, and builds a direction from it to the cloud's local position.
            // After Normalize, the cloud's target is cloudForce units along that direction. A zero
            // vector stays zero, which leaves that cloud's target at its current position.
            Vector3 vect = miniClouds[i].gameObject.transform.localPosition -  miniClouds[i].gameObject.transform.InverseTransformPoint(player.position - player.forward);
            vect.Normalize();
            miniClouds[i].InitMovement(miniClouds[i].gameObject.transform.localPosition + vect * cloudForce);
        }
    }
    /// <summary>
    /// Repel horizontal mini clouds
    /// </summary>
    public void MoveLineBlocks()
    {
        for (int i = 0; i < horizontalLineBlocks.Length; i++)
        {
            // vectorBlockx and vectorBlocky each hold a minimum in x and a maximum in y for the
            // random offset on that axis; z is unchanged.
            horizontalLineBlocks[i].InitMovement(horizontalLineBlocks[i].gameObject.transform.localPosition + new Vector3(Random.Range(vectorBlockx.x, vectorBlockx.y), Random.Range(vectorBlocky.x, vectorBlocky.y), 0));
        }
    }
}
