/*
 * Loads per-level player progression rows from a JSON array on Start, appending one
 * PlayerLevelData per row, in file order, to a newly created playerXPDataList. Integer fields fall
 * back to -1 when their text does not parse, while the two reward text fields are kept as written.
 * Awake stores the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLevelAndXP : GarnoviaMonoBehaviour
{
    public struct PlayerLevelData
    {
        public int level;
        public int xp;
        public int rewardgem;
        public string rewardOther;
        public string unlock;
    }

    #region Param
    const string PARAM_KEY_lEVEL = "level";
    const string PARAM_KEY_XP = "xp";
    const string PARAM_KEY_REWARD_GEM = "rewardgem";
    const string PARAM_KEY_REWARD_OTHER = "rewardother";
    const string PARAM_KEY_REWARD_UNLOCK = "unlock";
    #endregion

    public static PlayerLevelAndXP instance;
    public TextAsset playerXpRawData;
    public List<PlayerLevelData> playerXPDataList;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadPlayerXPData();
    }

    void LoadPlayerXPData()
    {
        playerXPDataList = new List<PlayerLevelData>();
        // Every row must carry all five keys; a missing key throws KeyNotFoundException from the
        // indexer.
        List<object> jsonList = MiniJSONDecode.Json.Deserialize(playerXpRawData.text) as List<object>;
        Dictionary<string, object> jsonData = new Dictionary<string, object>();
        
        for (int i = 0; i < jsonList.Count; i++)
        {
            jsonData = jsonList[i] as Dictionary<string, object>;
            playerXPDataList.Add(new PlayerLevelData()
            {
                level = ObjectToInt(jsonData[PARAM_KEY_lEVEL].ToString(), -1),
                xp = int.Parse(Mathf.RoundToInt(ObjectToFloat(jsonData[PARAM_KEY_XP].ToString(), -1)).ToString()),
                rewardgem = ObjectToInt(jsonData[PARAM_KEY_REWARD_GEM].ToString(), -1),
                rewardOther = jsonData[PARAM_KEY_REWARD_OTHER].ToString(),
                unlock = jsonData[PARAM_KEY_REWARD_UNLOCK].ToString()
            });
        }
    }

    int ObjectToInt(object _obj, int _defaultValue)
    {
        int returnValue = 0;
        if (int.TryParse(_obj.ToString(), out returnValue))
        {
            return returnValue;
        }
        return _defaultValue;
    }

    /// <summary>
    /// bool.TryParse accepts "true" or "false" in any letter case.
    /// </summary>
    bool ObjectToBoolean(object _obj, bool _defaultValue)
    {
        bool returnValue = true;
        if (bool.TryParse(_obj.ToString(), out returnValue))
        {
            return returnValue;
        }
        return _defaultValue;
    }

    float ObjectToFloat(object _obj, float _defaultValue)
    {
        float returnValue = 0;
        if (float.TryParse(_obj.ToString(), out returnValue))
        {
            return returnValue;
        }
        return _defaultValue;
    }
}
