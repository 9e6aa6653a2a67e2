/*
 * Fetches the logged-in player's pending heart requests through the GetPendingRequest cloud
 * function. If there are any, it opens a popup with one slot per request and keeps every reward
 * ID. Accepting calls GetReward with all the stored reward IDs in one request, adds each heart
 * reward to HeartController, refreshes the heart bar and hides the popup. Hide destroys the popup
 * object after its transition, and OnDestroy clears the static instance.
 */
using RestAPI.Module;
using System.Collections.Generic;
using UnityEngine;
using System;
 
public class HeartRequestPopup : BonUI_PopupContent
{
    public static HeartRequestPopup instance;

    private const int DEPTH_POPUP = 90;
    private const int BACKGROUND_INDEX = 6;
    private const bool USE_VIGNETTE = true;
    private const string POPUP_NAME = "Widget - Heart Request Popup";
    
    private const string PATH_FRIEND_SLOTS = "PopupElements/Widget - HeartSlot";
    
    public Transform slotsTransform;
    public NGUI_Button closeButton;
    public UIGrid uiGrid;
    public UIScrollView scrollView;

    private string[] _rewardIDs;

    public static void Show()
    {
        // Nothing is requested unless the player is logged in to Facebook.
        if (!FacebookController.IsLoggedIn()) return;
        
        var restInstance = RestAPIController.instance;
        var isShowWaiting = true;
        var serviceName = "GetPendingRequest";

        Action<string> callBackFunction = jsonResult =>
        {
            var resultArray = JSONObject.Parse(jsonResult).GetArray("result");
            
            // Stops only when the result is an empty array; a result that is not an array goes on
            // to be read as an object.
            if (resultArray != null && resultArray.Length == 0) return;

            var heartRequestDataList = new List<HRPlayerSlot.HeartRequestData>();

            var dataObj = JSONObject.Parse(jsonResult).GetObject("result");
            var rewardList = new List<string>();
            foreach (var item in dataObj)
            {
                // Each key of the result object is used as the Facebook ID. A state of
                // PendingResponse marks an ask-heart request, and exp is parsed from its string
                // form, so a value that is not an integer throws here.
                var heartRequestData = new HRPlayerSlot.HeartRequestData(item.Value.Obj["state"].Str.Equals("PendingResponse"), int.Parse(item.Value.Obj["exp"].ToString()), item.Value.Obj["name"].Str, item.Key, item.Value.Obj["rewardID"].Str);
            
                rewardList.Add(heartRequestData.rewardID);
                heartRequestDataList.Add(heartRequestData);
            }
            
            // The popup opens only when at least one entry was read.
            if (heartRequestDataList.Count > 0)
            {
                var heartSlotObject = Resources.Load<GameObject>(PATH_FRIEND_SLOTS);
                
                instance = (HeartRequestPopup)BonUI_PopupContent.Show(DEPTH_POPUP, BACKGROUND_INDEX, POPUP_NAME, USE_VIGNETTE, TransitionType.VerticalMove);

                // The reward IDs are copied into the instance because ClickAcceptHeart sends the
                // whole set at once.
                instance._rewardIDs = new string[rewardList.Count];
                for (var i = 0; i < rewardList.Count; i++)
                {
                    instance._rewardIDs[i] = rewardList[i];
                }
                
                Flurry.FlurryController.instance.LogEvent("CONVERSION_HEARTREQUEST_FIRSTDISPLAY");
            
                for (var idx = 0; idx < heartRequestDataList.Count; idx++)
                {
                    var newSlot = Instantiate(heartSlotObject) as GameObject;
                    if (newSlot != null)
                    {
                        // Each slot is put under the grid with its scale reset to one; a failed
                        // instantiate is skipped.
                        newSlot.transform.parent = instance.uiGrid.transform;
                        newSlot.transform.localScale = Vector3.one;
                        
                        var hrPlayerSlot = newSlot.GetComponent<HRPlayerSlot>();
                        hrPlayerSlot.Init(heartRequestDataList[idx], instance.scrollView);
                    }
                }
            
                instance.closeButton.buttonClickedDelegate = () =>
                {
                    Flurry.FlurryController.instance.LogEvent("HEARTREQUEST_CLICK_CLOSE");
                    Hide();
                };
            
                // The grid is enabled only after every slot has been added.
                instance.uiGrid.enabled = true;
            }
        };

        var postData = new Dictionary<string, object>();
        postData.Add("playerID", RestAPIController.instance.GetFacebookID());

        // The waiting flag is true here, so the request runs with the waiting UI, unlike the
        // accept call.
        restInstance.CallingCloudFunctionWithUI(isShowWaiting, serviceName, callBackFunction, postData);
    }

    public static void Hide()
    {
        // The object is destroyed only after the hide transition ends, and OnDestroy then clears
        // the instance.
        Hide(DEPTH_POPUP, USE_VIGNETTE, TransitionType.VerticalMove, state => { Destroy(instance.gameObject); });
    }

    public void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Claims every stored reward at once, whichever slot was pressed.
    /// </summary>
    public void ClickAcceptHeart()
    {
        Flurry.FlurryController.instance.LogEvent("HEARTREQUEST_CLICK_ACCEPT");
        
        var restInstance = RestAPIController.instance;
        var isShowWaiting = false;
        var serviceName = "GetReward";

        Action<string> callBackFunction = jsonResult =>
        {
            var resultArray = JSONObject.Parse(jsonResult).GetArray("result");
            
            // Only entries of type heart add hearts, each with its own parsed amount; other types
            // are ignored.
            for (var i = 0; i < resultArray.Length; i++ )
            {
                if (resultArray[i].Obj["type"].Str.Equals("heart"))
                {
                    HeartController.instance.AddHeart(int.Parse(resultArray[i].Obj["amount"].ToString()));
                }
            }
            
            // The bar is refreshed once, after all rewards have been added.
            HeartController.instance.UpdateHeartBar();
            
            Hide();
        };

        var postData = new Dictionary<string, object>();
        postData.Add("playerID", RestAPIController.instance.GetFacebookID());
        postData.Add("rewardIDs", _rewardIDs);

        restInstance.CallingCloudFunctionWithUI(isShowWaiting, serviceName, callBackFunction, postData);
    }
}
