/*
 * Drives one stage flag on the map: Start collects billboard child transforms and the shared
 * camera from NutMap_StageFlag, then each frame turns them to match the camera's facing. Callers
 * choose locked or unlocked, which swaps the button material, toggles the collider and shows the
 * earned stars.
 */
using System.Collections.Generic;
using UnityEngine;

public class Nut_FlagBillboard : MonoBehaviour
{
    public int flagLevel;

    public TextMesh lvText;
    public Transform playerFlagLocator;
    public Transform billboardParent;
    public MeshRenderer buttonRenderer;
    public Collider buttonColli;

    Camera gameCamera;


    public GameObject _starBronze;
    public GameObject _starSilver;
    public GameObject _starGold;

    List<Transform> _tranList = new List<Transform>();

    public Transform cameraPopUpLocator; // camera pop a litle

    // Start is called before the first frame update
    void Start()
    {
        InitCube();
        gameCamera = NutMap_StageFlag.instance.myCamera;
    }

    // Update is called once per frame
    void Update()
    {
        foreach (Transform _tran in _tranList)
        {
            // Copying the camera's forward instead of aiming at its position keeps every billboard
            // parallel to the view plane.
            _tran.forward = gameCamera.transform.forward; 
        }  
    }

    public void InitLockedButton()
    {
        buttonRenderer.material = NutMap_StageFlag.instance.lockedButtonMat;
        buttonColli.enabled = false;

        SetStarOnStageFlag(0);
    }

    public void InitUnlockedButton(int starMap)
    {
        buttonRenderer.material = NutMap_StageFlag.instance.unlockButtonMat;
        buttonColli.enabled = true;

        SetStarOnStageFlag(starMap);
    }

    void InitCube()
    {
        // The bound stops one short, so the last child is never rotated; with four children only
        // indices 0 to 2 are added.
        for (int i = 0; i < billboardParent.childCount - 1; i++)
        {
            _tranList.Add(billboardParent.GetChild(i).gameObject.transform);
        }
    }

    void SetStarOnStageFlag(int _star)
    {
        // Stars are only hidden here, so bronze keeps its current state for 1, and values above 2
        // change nothing.
        switch (_star)
        {
            case 0: // nostar
                _starBronze.SetActive(false);
                _starSilver.SetActive(false);
                _starGold.SetActive(false);
                break;
            case 1:// _star 1 Obtained
                _starSilver.SetActive(false);
                _starGold.SetActive(false);
                break;
            case 2: // _star 2 Obtained
                _starGold.SetActive(false);
                break;
        }
    }


}
