/*
 * Builds a 3D level-flag map and animates the camera and the player's flag along it. After a
 * one-second delay it reads the current level and replaces every child locator of flagMap with a
 * LevelFlag prefab. It then unlocks the flags up to the current level and puts the PlayerFlag
 * prefab on the current one. Camera moves run as coroutines that each last about one second of
 * frame time. Pressing Z chains them: the camera goes to the min view, the player flag moves to
 * the next flag and unlocks it, then NextLevelProgress swings the camera to the max view and
 * advances myLevel. Clicking a collider tagged "Flag" stops map swiping, opens the stage popup and
 * moves the camera to that flag's popup locator.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class NutMap_StageFlag : MonoBehaviour {
    public delegate void MoveToPopUpDelegate();

    public static NutMap_StageFlag instance;
    private bool isDebug = true;

    //Mat
    public Material unlockButtonMat;
    public Material lockedButtonMat;

    private GameObject pF;
    public Camera myCamera;
    public Camera myCamera2D;
    public GameObject flagMap;
    /// <summary>
    /// Read only inside InitFlagMap; each locator object is destroyed once its flag has been
    /// placed.
    /// </summary>
    private List<Transform> flagLocator = new List<Transform>();
    /// <summary>
    /// Indexed by zero-based level: entry i shows level number i + 1.
    /// </summary>
    private List<Nut_FlagBillboard> flagBillBoard = new List<Nut_FlagBillboard>();


    public int myLevel = 1;
    /// <summary>
    /// When myLevel reaches this value it wraps back to 0.
    /// </summary>
    private int maxLevel = 10;
    public BonUI_StandardPopup stagePopUps;
    public Transform minCameraPlayerPos;
    public Transform maxCameraPlayerPos;

    private bool levelJumper = false;
    private int levelForJump;

    public MoveToPopUpDelegate moveToPopUpDelegate;
    
    void GeneratePlayerFlag(Transform _tf)
    {
        // Parented to the locator so the player flag moves with that level flag.
        pF = (GameObject)Instantiate(Resources.Load("PlayerFlag"), _tf.position, Quaternion.identity);
        pF.transform.parent = _tf;
    }

    void InitFlagMap()
    {
        // Converts the one-based myLevel to a flag index. With myLevel 3, flags 0, 1 and 2 unlock
        // and the player flag goes on index 2.
        int l = myLevel - 1;

        // All locators are collected first because each new flag is also parented to flagMap,
        // which changes childCount and the child order.
        for(int j = 0; j < flagMap.transform.childCount; j++)
        {
            flagLocator.Add(flagMap.transform.GetChild(j));
        }

        for(int i = 0; i < flagLocator.Count; i++ )
        {
            Log("J : " + i + flagLocator[i]);

            GameObject tempFlag = Instantiate(Resources.Load("LevelFlag"), flagLocator[i].position, Quaternion.identity) as GameObject;
            tempFlag.transform.parent = flagMap.transform;
            Nut_FlagBillboard tempBill = tempFlag.GetComponent("Nut_FlagBillboard") as Nut_FlagBillboard;
            flagBillBoard.Add(tempBill);
            tempBill.lvText.text = (i + 1).ToString();
            tempBill.flagLevel = i + 1;

            if(i == l)
            {
                GeneratePlayerFlag(tempBill.playerFlagLocator);
            }

            Destroy(flagLocator[i].gameObject);

            if(i <= l)
            {
                UnlockedLevel(i);
            }
            
        }
    }

    public void UnlockedLevel(int _lv)
    {
        Log ("UNLOCK : " + _lv);
        flagBillBoard[_lv].InitUnlockedButton(2);
    }

    /// <summary>
    /// Takes a zero-based flag index.
    /// </summary>
    public void JumpToLevel(int _lv)
    {
        CameraToFlagPopUP(flagBillBoard[_lv].cameraPopUpLocator , null);
    }

    /// <summary>
    /// Putting both view targets and the camera under the player flag makes them follow it while
    /// lerpingFlag moves it.
    /// </summary>
    public void CameraToMinPlayerFlag()
    {
        minCameraPlayerPos.parent = pF.transform;
        maxCameraPlayerPos.parent = pF.transform;
        myCamera.gameObject.transform.parent = pF.transform;

        StartCoroutine(lerpingFlagToPlayerFLagMIN(minCameraPlayerPos));
    }


    public void CameraToFlagPopUP(Transform _toGo , MoveToPopUpDelegate _delegate)
    {
        this.moveToPopUpDelegate = _delegate;
        StartCoroutine(lerpingCameraPopUp(_toGo));
    }
    
    /// <summary>
    /// t grows by frame time, so this runs for about one second and calls the delegate at the end.
    /// </summary>
    IEnumerator lerpingCameraPopUp(Transform _pTG)
    {
        float t = 0;
        while(t < 1)
        {
            t += Time.deltaTime;
            MoveCameraToPopUp(myCamera.transform, _pTG, t);
            yield return null;
        }

        if(t >= 1)
        {
            if(moveToPopUpDelegate != null)
                moveToPopUpDelegate();
        }
    }

    public void CameraToMaxPlayerFlag()
    {
        StartCoroutine(lerpingFlagToPlayerFLagMAX(maxCameraPlayerPos));
    }

    /// <summary>
    /// Detaches the camera from the player flag, swings it to the max view, and reparents the
    /// player flag onto the flag it just moved to.
    /// </summary>
    void NextLevelProgress()
    {
        Nut_MapSwipe.instance.InitCameraPosition();
        myCamera.gameObject.transform.parent = null;
       
        CameraToMaxPlayerFlag();
        // Reads flagBillBoard[myLevel] before incrementing. This only runs when a next flag
        // exists, so the index stays in range.
        pF.transform.parent = flagBillBoard[myLevel].playerFlagLocator;
        myLevel ++;

        // With maxLevel 10, finishing level 10 sets myLevel to 0.
        if(myLevel >= maxLevel)
        {
            myLevel = 0;
        }
    }

    IEnumerator lerpingFlagToPlayerFLagMAX(Transform _pos)
    {
        float t = 0;
        while(t < 1)
        {
            t += Time.deltaTime;
            MoveCameraToFlagMax(myCamera.transform, _pos,  t);
            yield return null; 
        }

        if(t >= 1)
        {
            Nut_MapSwipe.instance.InitCameraPosition();
        }

    }

    IEnumerator lerpingFlagToPlayerFLagMIN(Transform _pos)
    {
        float t = 0;
        while(t < 1)
        {
            t += Time.deltaTime;
            MoveCameraToFlagMin(myCamera.transform, _pos,  t);
            yield return null; 
        }

        if(t >= 1)
        {
            // myLevel is the one-based current level, so flagBillBoard[myLevel] is the next flag.
            // When there is no next flag, the camera just returns to the max view.
            if(myLevel < flagBillBoard.Count)
            {
                StartCoroutine(lerpingFlag());
            }
            else
            {
                CameraToMaxPlayerFlag();
            }
        }
    }

    IEnumerator lerpingFlag()
    {
        float t = 0;
        while(t < 1)
        {
            t+= Time.deltaTime;
            MovePlayerFlag(pF.transform ,flagBillBoard[myLevel].playerFlagLocator, t);
            Nut_MapSwipe.instance.mapSwipeAble = false;
            // From a quarter of the way on, UnlockedLevel(myLevel) runs on every remaining frame,
            // not just once.
            if(t >= 0.25f)
            {
                UnlockedLevel(myLevel);
            }
            yield return null;
        }

        if(t >= 1)
        {
            NextLevelProgress();
        }
    }

    /// <summary>
    /// Each frame lerps from the current position by t × 0.5. The fraction of the remaining gap
    /// covered per frame grows from near 0 to about 0.5, so the camera ends close to the target but
    /// not necessarily on it.
    /// </summary>
    void MoveCameraToFlagMin(Transform _camera, Transform _flag, float _time)
    {
        _camera.position = Vector3.Lerp(_camera.position, _flag.position, _time * 0.5f);

    }

    void MoveCameraToFlagMax(Transform _camera, Transform _flag, float _time)
    {
        _camera.position = Vector3.Lerp(_camera.position, _flag.position, _time* 0.5f);
        _camera.rotation = Quaternion.Lerp(_camera.rotation, _flag.rotation, _time * 0.5f);
    }

    void MoveCameraToPopUp(Transform _camera , Transform _lv , float _time)
    {
        _camera.position = Vector3.Lerp(_camera.position, _lv.position, _time* 0.5f);
        _camera.rotation = Quaternion.Lerp(_camera.rotation, _lv.rotation, _time * 0.5f);
    }

    void MovePlayerFlag(Transform _playerFlag, Transform _t, float _time)
    {
        _playerFlag.position = Vector3.Lerp(_playerFlag.position , _t.position, _time * 0.5f);
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Waits the given seconds before reading the level from Nut_MapSettingsData and building the
    /// map.
    /// </summary>
    IEnumerator WaitAndSecondToInit(float time)
    {
        yield return new WaitForSeconds(time);
        myLevel = Nut_MapSettingsData.instance.currentLevel;
        InitFlagMap();
        CameraToMaxPlayerFlag();
    }

    
    void Start () {
        StartCoroutine(WaitAndSecondToInit(1f));
	    
	}

	/// <summary>
	/// Prints only while isDebug is true, as it is set here.
	/// </summary>
	void Log(object _message)
	{
		if(isDebug)
		{
			Debug.Log(_message);
		}
	}
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            RaycastHit _hit;
            _hit = new RaycastHit();

			Ray _ray;
			// The ray comes from the 3D or the 2D camera depending on Nut_MapSwipe's mode.
			if(Nut_MapSwipe.instance.mode3D)
			{
				_ray = myCamera.ScreenPointToRay(Input.mousePosition);
			}
			else
			{
				_ray = myCamera2D.ScreenPointToRay(Input.mousePosition);
			}

            if(Physics.Raycast(_ray, out _hit))
            {
                if(_hit.collider.transform.gameObject.tag == "Flag")
                {
                    GameObject _flag = _hit.collider.transform.gameObject;
                    // The Nut_FlagBillboard sits on the parent of the hit collider's object.
                    Nut_FlagBillboard _flagBill = _flag.transform.parent.GetComponent("Nut_FlagBillboard") as Nut_FlagBillboard;
                    
                    //flag clicked
                    Log(_hit.collider.transform.gameObject.name);
                    //Cancle scroll
                    Nut_MapSwipe.instance.mapSwipeAble = false;
                    //Show popup
                    stagePopUps.DisplayContent(5, "Stage popup");
                    stagePopUps.DoTransition(TransitionState.IN, TransitionType.VerticalMove);
                    stagePopUps.finishTransition = delegate(TransitionState _state)
                    {
                    };
                    CameraToFlagPopUP (_flagBill.cameraPopUpLocator , null);

                }
            }
            
        }

        // The Z key starts the min-view, flag-move and next-level chain.
        if(Input.GetKeyDown(KeyCode.Z))
        {
            CameraToMinPlayerFlag();
        }
    }
}
