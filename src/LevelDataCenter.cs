/*
 * Holds per-zone level tuning for each world and turns configured weights into random choices.
 * WorldLevelData keeps parallel arrays indexed by zone and builds cumulative weight tables lazily,
 * the first time a zone is queried. The weight arrays for a zone must therefore be filled before
 * that zone's first GetRandomDificulity or IsConnectedPattern call. WarriorPickupPossibility needs
 * typePossibility filled and BuildWarriorIndexing called before GetRandomWarriorType.
 * Bon_LevelDataCenter is the singleton that holds three worlds of this data plus the pickup
 * tables.
 */
using UnityEngine;
using System.Linq;

#region HaveToBeDestructible
public class WorldLevelData
{
    /// <summary>
    /// Every per-zone array gets length _zoneAmount, so valid zones run from 0 to _zoneAmount - 1.
    /// Both lookup tables start with null rows that are built on demand.
    /// </summary>
    public WorldLevelData(int _zoneAmount)
    {
        this.zoneAmount = _zoneAmount;
        this.level = new int[_zoneAmount];
        this.theme = new WorldTheme[_zoneAmount];
        this.length = new int[_zoneAmount];
        this.fireball = new int[_zoneAmount];
        this.obstacledifficulty = new int[_zoneAmount];
        this.veryeasypatternweight = new int[_zoneAmount];
        this.easypatternweight = new int[_zoneAmount];
        this.mediumpatternweight = new int[_zoneAmount];
        this.hardpatternweight = new int[_zoneAmount];
        this.veryhardpatternweight = new int[_zoneAmount];
        this.connectedweight = new int[_zoneAmount];
        this.unconnectedweight = new int[_zoneAmount];
        this.minionhp = new int[_zoneAmount];
        this.minionstatichp = new int[_zoneAmount];
        this.minionbackhp = new int[_zoneAmount];
        this.normalpercentage = new float[_zoneAmount];
        this.elementalpercentage = new float[_zoneAmount];
        this.bombpercentage = new float[_zoneAmount];
        this.strongpercentage = new float[_zoneAmount];
        this.bosstype = new int[_zoneAmount];
        this.bossbehaviour = new int[_zoneAmount];
        this.bossblocking = new bool[_zoneAmount];
        this.bosshp = new int[_zoneAmount];
        this.bossminionhp = new int[_zoneAmount];
        this.speed = new float[_zoneAmount];
        this.bossReward = new int[_zoneAmount];
        this.zoneReward = new int[_zoneAmount];
        this._dificultyTable = new int[_zoneAmount][];
        this._connectedTable = new int[_zoneAmount][];
    }

    public int zoneAmount { get; set; }

    public int[] level { get; set; }
    public WorldTheme[] theme { get; set; }
    public int[] length { get; set; }

    public int[] fireball { get; set; }
    public int[] obstacledifficulty { get; set; }

    public int[] veryeasypatternweight { get; set; }
    public int[] easypatternweight { get; set; }
    public int[] mediumpatternweight { get; set; }
    public int[] hardpatternweight { get; set; }
    public int[] veryhardpatternweight { get; set; }
    public int[] connectedweight { get; set; }
    public int[] unconnectedweight { get; set; }

    public int[] minionhp { get; set; }
    public int[] minionstatichp { get; set; }
    public int[] minionbackhp { get; set; }

    public float[] normalpercentage { get; set; }
    public float[] elementalpercentage { get; set; }
    public float[] bombpercentage { get; set; }
    public float[] strongpercentage { get; set; }

    public int[] bosstype { get; set; }
    public int[] bossbehaviour { get; set; }

    public bool[] bossblocking { get; set; }

    public int[] bosshp { get; set; }
    public int[] bossminionhp { get; set; }
    public float[] speed { get; set; }

    public int[] bossReward { get; set; }
    public int[] zoneReward { get; set; }

    /// <summary>
    /// Each row holds running totals of the five difficulty weights. A row is never rebuilt once
    /// created, so weight changes after a zone's first query have no effect on that zone.
    /// </summary>
    private readonly int[][] _dificultyTable;

    /// <summary>
    /// Out-of-range zones return None before any table is read or built.
    /// </summary>
    public BitmapPatternLoader.PatternDificulity GetRandomDificulity(int zone)
    {
        if (zone >= zoneAmount || zone < 0)
        {
            return BitmapPatternLoader.PatternDificulity.None;
        }

        if (_dificultyTable[zone] == null)
        {
            // Example: weights 10, 20, 30, 0, 40 give the row 10, 30, 60, 60, 100.
            _dificultyTable[zone] = new int[5];
            _dificultyTable[zone][0] = veryeasypatternweight[zone];
            _dificultyTable[zone][1] = _dificultyTable[zone][0] + easypatternweight[zone];
            _dificultyTable[zone][2] = _dificultyTable[zone][1] + mediumpatternweight[zone];
            _dificultyTable[zone][3] = _dificultyTable[zone][2] + hardpatternweight[zone];
            _dificultyTable[zone][4] = _dificultyTable[zone][3] + veryhardpatternweight[zone];
        }

        var searchingResult = BitmapPatternLoader.PatternDificulity.None;
        var randomResult = 0;
        // The integer Random.Range excludes its maximum, so the roll runs from 0 to total - 1.
        // With the row 10, 30, 60, 60, 100, a roll of 35 first falls below 60 at index 2 (M). A
        // roll of 60 is not below the second 60, so it lands at index 4 (VH), and a zero weight is
        // never chosen. If all weights are zero, the roll is 0, nothing exceeds it, and index 0
        // (VE) is returned.
        var sumWeight = Random.Range(0, _dificultyTable[zone][4]);

        for (int i = 0; i < _dificultyTable[zone].Length; i++)
        {
            if (sumWeight < _dificultyTable[zone][i])
            {
                randomResult = i;
                break;
            }
        }

        switch (randomResult)
        {
            case 0: searchingResult = BitmapPatternLoader.PatternDificulity.VE; break;
            case 1: searchingResult = BitmapPatternLoader.PatternDificulity.E; break;
            case 2: searchingResult = BitmapPatternLoader.PatternDificulity.M; break;
            case 3: searchingResult = BitmapPatternLoader.PatternDificulity.H; break;
            case 4: searchingResult = BitmapPatternLoader.PatternDificulity.VH; break;
            default:
                Debug.LogError("Error");
                Debug.LogError("searchingResult: " + randomResult);
                break;
        }

        return searchingResult;
    }

    /// <summary>
    /// Two boundaries along the zone's length: the end of the connected stretch, then the end of
    /// the unconnected one.
    /// </summary>
    private readonly int[][] _connectedTable;

    /// <summary>
    /// Positions before the first boundary count as connected. Positions at or past the second
    /// boundary also match no entry, leave result at 0, and return true.
    /// </summary>
    public bool IsConnectedPattern(int zone, int currentPosition)
    {
        if (zone >= zoneAmount || zone < 0)
        {
            return false;
        }

        int result = 0;
        if (_connectedTable[zone] == null)
        {
            _connectedTable[zone] = new int[2];
            int sumConnectedWeight = connectedweight[zone] + unconnectedweight[zone];
            // Integer division truncates. For example, length 100 with weights 3 and 1 gives
            // boundaries 75 and 100, so position 74 is connected and 75 is not. If both weights
            // are zero, the division throws.
            _connectedTable[zone][0] = (length[zone] * connectedweight[zone]) / sumConnectedWeight;
            _connectedTable[zone][1] = _connectedTable[zone][0] + (length[zone] * unconnectedweight[zone]) / sumConnectedWeight;
        }

        for (int i = 0; i < _connectedTable[zone].Length; i++)
        {
            if (currentPosition < _connectedTable[zone][i])
            {
                result = i;
                break;
            }
        }

        return (result == 0);
    }
}

/// <summary>
/// Weighted random picker over warrior types, built from typePossibility entries.
/// </summary>
public class WarriorPickupPossibility
{
    public WarriorPickupPossibility(int amount)
    {
        typePossibility = new TypePossibility[amount];
    }

    // easy indexing
    public int maxSum;
    public int maxtype;
    public int[] indexWeight;

    /// <summary>
    /// Builds running totals. For example, possibilities 5, 0, 15 give indexWeight 5, 5, 20 and
    /// maxSum 20. Call this again whenever typePossibility changes.
    /// </summary>
    public void BuildWarriorIndexing()
    {
        maxSum = 0;
        maxtype = typePossibility.Length;
        indexWeight = new int[maxtype];

        for (int i = 0; i < maxtype; i++)
        {
            maxSum += typePossibility[i].possibility;
            indexWeight[i] = maxSum;
        }
    }

    public WarriorType GetRandomWarriorType()
    {
        WarriorType result = WarriorType.Fire;
        // The roll runs from 1 to maxSum inclusive and is compared with <=. With 5, 5, 20, a roll
        // of 5 picks index 0 and a roll of 6 skips the zero-weight index 1 to pick index 2. If
        // maxSum is 0, or indexing was never built, nothing matches and Fire is returned.
        int resultWeight = Random.Range(1, maxSum + 1);

        for (int i = 0; i < maxtype; i++)
        {
            if (resultWeight <= indexWeight[i])
            {
                result = typePossibility[i].type;
                break;
            }
        }

        return result;
    }

    public struct TypePossibility
    {
        public WarriorType type;
        public int possibility;
    }

    public TypePossibility[] typePossibility;
}

public class WarriorPickupPercentage
{
    /// <summary>
    /// Indexed as [zone, level]. The constructor only sizes the table; its values are left for
    /// other code to fill.
    /// </summary>
    public int[,] level;

    public WarriorPickupPercentage(int _zoneAmount, int _levelAmount)
    {
        level = new int[_zoneAmount, _levelAmount];
    }
}
#endregion

public class Bon_LevelDataCenter : BonSinglatonTemplate<Bon_LevelDataCenter>
{
    private const int NODE_AMOUNT = 30;
    private const int WORLD_AMOUNT = 3;

    /// <summary>
    /// The entries start null and must be assigned before GetNumberOfLevel, which reads zoneAmount
    /// from every entry.
    /// </summary>
    public WorldLevelData[] WorldLevelDatas = new WorldLevelData[WORLD_AMOUNT];
    public WarriorPickupPossibility WarriorPickupPossibility;
    public WarriorPickupPercentage[] WarriorPickupPercentage = new WarriorPickupPercentage[WORLD_AMOUNT];

    public static int GetNumberOfNodeInitialized()
    {
        return NODE_AMOUNT;
    }

    public int GetNumberOfLevel()
    {
        return WorldLevelDatas.Sum(worldLevelData => worldLevelData.zoneAmount);
    }

    /// <summary>
    /// Read from PlayerData on every access rather than cached here.
    /// </summary>
    public int currentLevel
    {
        get
        {
            return PlayerData.GetCurrentLevel();
        }
    }

    public void ResetAllData()
    {
        // Only the stored instance reference is cleared; the arrays on this object are left as
        // they are.
        _instance = null;
    }
}
