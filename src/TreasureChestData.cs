/*
 * Picks a random warrior type, plus a star level and sub-level based on the stage, as a treasure
 * reward. Start loads two JSON arrays: an integer weight per warrior type name, and a star and
 * level per stage key. RandomWarriorTreasureReward turns the weights into running totals, draws an
 * integer to choose a type name, maps it to WarriorType and copies star and sub-level from the
 * stage's row, so both loads must have run first. The two loaders share tempList and tempDict as
 * scratch and run one after the other.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TreasureChestData : MonoBehaviour
{

    public const int TREASURE_WARRIOR_LENGTH = 8;
    #region Param
    private const string PARAM_KEY_ENTRY = "entry";
    private const string PARAM_KEY_POSSIBILITY = "possibility";
    private const string PARAM_KEY_STAGE = "stage";
    private const string PARAM_KEY_STAR = "star";
    private const string PARAM_KEY_LEVEL = "level";
    #endregion

    public static TreasureChestData instance;
    public TextAsset typePossibilityFile;
    public TextAsset starAndLevelFile;
    
    /// <summary>
    /// The enumeration order of this dictionary decides which type owns which slice of the running
    /// totals, since the draw walks it by ElementAt position.
    /// </summary>
    private Dictionary<string, int> warriorType;
    private struct StageDataWarrior
    {
        public int starWarrior;
        public int levelWarrior;
    }
    /// <summary>
    /// Keyed by the stage text exactly as it appears in the file; lookups use an int's ToString, so
    /// keys must be plain integers such as "3".
    /// </summary>
    private Dictionary<string,StageDataWarrior> stageData;
    private static Dictionary<string,int> bif;
    
    private List<object> tempList = new List<object>();
    private Dictionary<string, object> tempDict = new Dictionary<string, object>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadTypePossibility();
        LoadStageStarLevel();
    }

    void LoadTypePossibility()
    {
        warriorType = new Dictionary<string, int>();
        tempList = MiniJSONDecode.Json.Deserialize(typePossibilityFile.text) as List<object>;
        tempDict = new Dictionary<string, object>();
        for(int i=0;i<tempList.Count;i++)
        {
            object json = tempList[i];
            tempDict = json as Dictionary<string, object>;
            // A duplicate entry name throws from Add, and the possibility must be integer text for
            // int.Parse.
            warriorType.Add(tempDict[PARAM_KEY_ENTRY].ToString(), int.Parse(tempDict[PARAM_KEY_POSSIBILITY].ToString()));
        }
    }

    void LoadStageStarLevel()
    {
        stageData = new Dictionary<string, StageDataWarrior>();
        tempList = MiniJSONDecode.Json.Deserialize(starAndLevelFile.text) as List<object>;
        tempDict = new Dictionary<string, object>();

        for (int i = 0; i < tempList.Count; i++)
        {
            tempDict = tempList[i] as Dictionary<string, object>;
            StageDataWarrior temp;
            temp = new StageDataWarrior();
            temp.levelWarrior = int.Parse(tempDict[PARAM_KEY_LEVEL].ToString());
            temp.starWarrior = int.Parse(tempDict[PARAM_KEY_STAR].ToString());

            stageData.Add(tempDict[PARAM_KEY_STAGE].ToString(), temp);
        }        
    }

    public SummonWarriorData.WarriorData RandomWarriorTreasureReward(int indexStage)
    {
        // Every stage but 5 moves up one: 3 reads row "4" and 5 stays "5", so stages 4 and 5 share
        // a row.
        indexStage += (indexStage == 5)?0:1;
        SummonWarriorData.WarriorData warriorTreasureRewardType = new SummonWarriorData.WarriorData();

        // Weights 50, 30 and 20 build totals 50, 80 and 100. Random.Range with int bounds excludes
        // its maximum, so the draw runs from 1 to 100, and a draw of 65 picks the second type,
        // whose total of 80 is the first at or above it.
        int maxPossibilityNumber = 0;
        int[] tempArr = new int[warriorType.Count];
        for (int i = 0; i < warriorType.Count; i++)
        {
            maxPossibilityNumber += warriorType.ElementAt(i).Value;
            tempArr[i] = maxPossibilityNumber;
        }
        int randomPossibility = Random.Range(1, maxPossibilityNumber + 1);
        string warriorTypeString = string.Empty;
        for (int i = 0; i < tempArr.Length; i++)
        {
            if (tempArr[i] >= randomPossibility)
            {
                warriorTypeString = warriorType.ElementAt(i).Key;
                break;
            }
        }

        // Names must match these lowercase cases exactly; an unmatched or empty name leaves type
        // at its default.
        switch (warriorTypeString)
        {
            case "stone":
                warriorTreasureRewardType.type = WarriorType.Stone;
                break;
            case "bomb":
                warriorTreasureRewardType.type = WarriorType.Bomb;
                break;
            case "fire":
                warriorTreasureRewardType.type = WarriorType.Fire;
                break;
            case "ice":
                warriorTreasureRewardType.type = WarriorType.Ice;
                break;
            case "water":
                warriorTreasureRewardType.type = WarriorType.Water;
                break;
            case "lightning":
                warriorTreasureRewardType.type = WarriorType.Lightning;
                break;
            case "poison":
                warriorTreasureRewardType.type = WarriorType.Poison;
                break;
            case "shaman":
                warriorTreasureRewardType.type = WarriorType.Shaman;
                break;
            case "healer":
                warriorTreasureRewardType.type = WarriorType.Healer;
                break;
            case "wind":
                warriorTreasureRewardType.type = WarriorType.Wind;
                break;
        }

        // A missing stage key throws KeyNotFoundException.
        warriorTreasureRewardType.subLevel = stageData[indexStage.ToString()].levelWarrior;
        warriorTreasureRewardType.starLevel = stageData[indexStage.ToString()].starWarrior;
        return warriorTreasureRewardType;
    }
}
