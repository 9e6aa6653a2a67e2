/*
 * A scroll list row for a single heart request. Init stores the request, sets the ask or give
 * description, a shortened uppercase name, the level and an XP fill, and connects the row's drag
 * to the given scroll view. It then asks FacebookController for the sender's profile picture and
 * retries on error a limited number of times.
 */
using System;
using System.Globalization;
using UnityEngine;
 
[RequireComponent(typeof(UIDragScrollView))]
public class HRPlayerSlot : GarnoviaMonoBehaviour
{
    /// <summary>
    /// Holds one request. isAskHeart picks the description text, and Level is worked out from exp
    /// on every read using the player XP table, counting from 1.
    /// </summary>
    public class HeartRequestData
    {
        public int exp;
        public bool isAskHeart;
        public string name;
        public string facebookID;
        public string rewardID;

        public HeartRequestData(bool isAskHeart, int exp, string name, string facebookID, string rewardID)
        {
            this.isAskHeart = isAskHeart;
            this.exp = exp;
            this.name = name;
            this.facebookID = facebookID;
            this.rewardID = rewardID;
        }
        
        public int Level { get{ return PlayerData.instance.playerXpData.CalculateLevelIndex(this.exp) + 1; } }
    }
    
    private const string LOCALIZATION_ASKHEART_DESCRIPTION = "REQUEST_ASKHEART_DESCRIPTION";
    private const string LOCALIZATION_GIVEHEART_DESCRIPTION = "REQUEST_GIVEHEART_DESCRIPTION";
    
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel descriptionLabel;
    public UISprite shieldFillSprite;
    public UITexture profileTexture;
    protected UIDragScrollView uiDragScrollView;
    
    private HRPlayerSlot.HeartRequestData _heartRequestData;
    
    /// <summary>
    /// Pre-decremented on each error: 3 becomes 2 and retries, 2 becomes 1 and retries, 1 becomes 0
    /// and stops, so at most three requests are made.
    /// </summary>
    private int _retryAmount = 3;
    
    private void Awake()
    {
        uiDragScrollView = GetComponent<UIDragScrollView>();
    }
    
    public void Init(HRPlayerSlot.HeartRequestData heartRequestData, UIScrollView scrollView)
    {
        this._heartRequestData = heartRequestData;
        descriptionLabel.text = heartRequestData.isAskHeart? Language.Get(LOCALIZATION_ASKHEART_DESCRIPTION) : Language.Get(LOCALIZATION_GIVEHEART_DESCRIPTION);
        
        uiDragScrollView.scrollView = scrollView;
     
        nameLabel.text = GetFacebookName(this._heartRequestData.name.ToUpper());
        levelLabel.text = this._heartRequestData.Level.ToString(CultureInfo.InvariantCulture);
        // Dividing by 100 turns the percent into the 0 to 1 fraction that fillAmount uses.
        shieldFillSprite.fillAmount = PlayerData.instance.playerXpData.GetCurrentXpPercent(this._heartRequestData.Level, this._heartRequestData.exp) / 100f;
        GetFacebookImage();
    }

    /// <summary>
    /// Names longer than 11 characters become their first 8 characters plus "...", 11 characters in
    /// all; a 12 character name drops 4 letters, and names of 11 or fewer are unchanged.
    /// </summary>
    protected string GetFacebookName(string facebookName)
    {
        return (facebookName.Length > 11) ? (facebookName.Substring(0, 8) + "...") : facebookName;
    }

    protected void GetFacebookImage()
    {
        // The coroutine runs on the controller's object rather than on this row.
        FacebookController.instance.StartCoroutine(FacebookController.instance.GetFBImage(this._heartRequestData.facebookID, GetImageCompletionHandler));
    }

    private void GetImageCompletionHandler(string errorString, object responseObject)
    {
        if (!string.IsNullOrEmpty(errorString))
        {   
            //decrement retry count 
            if ((--(_retryAmount)) > 0){
                GetFacebookImage();
            }
        }
        else
        {
            //Set player profile picture
            profileTexture.mainTexture = responseObject as Texture2D;
        }
    }
}
