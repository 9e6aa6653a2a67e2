/*
 * Picks an enemy type by weighted random choice from four weights and records the world theme.
 * ResetData stores new weights and rolls again at once. The two-argument constructor sets the type
 * directly and leaves the weights at zero.
 */
using UnityEngine;

public class EnemyData {
    public enum EnemyType {
        Normal,
        Stronger,
        Bomber,
        OtherColor
    }

    public WorldTheme WorldTheme;
    public EnemyType enemyType;
    private float randomNormal;
    private float randomBomb;
    private float randomColor;
    private float randomStronger;

    /// <summary>
    /// Because every weight is zero, the roll is 0 and the type comes out as Normal.
    /// </summary>
    public EnemyData() : this(WorldTheme.FOREST, 0f, 0f, 0f, 0f, false) {
       
    }

    public EnemyData(WorldTheme worldTheme, EnemyType _enemyType)
    {
        WorldTheme = worldTheme;
        enemyType = _enemyType;
    }

    public EnemyData(WorldTheme worldTheme, float _randomNormal, float _randomStronger, float _randomBomb, float _randomColor, bool _isDebug) {
        ResetData(worldTheme, _randomNormal, _randomStronger, _randomBomb, _randomColor, _isDebug);
    }

    public void ResetData(WorldTheme worldTheme, float _randomNormal, float _randomStronger, float _randomBomb, float _randomColor, bool _isDebug) {
        WorldTheme = worldTheme;
        randomNormal = _randomNormal;
        randomStronger = _randomStronger;
        randomBomb = _randomBomb;
        randomColor = _randomColor;
        RandomEnemyType();
    }

    /// <summary>
    /// The type is rolled again from the current weights each time this is called.
    /// </summary>
    public void RandomEnemyType() {
        enemyType = GetRandomEnemyData();
    }

    EnemyType GetRandomEnemyData() {
        // The roll falls in [0, sum] and is checked against cumulative bands: stronger, then bomb,
        // then color, with Normal taking the rest. For example, with normal 50, stronger 20, bomb
        // 20 and color 10, a roll of 15 gives Stronger, 35 gives Bomber, 45 gives OtherColor and
        // 70 gives Normal.
        float randomRate = Random.Range(0f, randomStronger + randomBomb + randomColor + randomNormal);

        if (randomRate < randomStronger)
        {
            return EnemyType.Stronger;
        }
        else if (randomRate < randomStronger + randomBomb)
        {
            return EnemyType.Bomber;
        }
        else if (randomRate < randomStronger + randomBomb + randomColor)
        {
            return EnemyType.OtherColor;
        }
        else
        {
            // A roll equal to the sum lands here, and so does the all-zero case, where 0 < 0 is
            // false.
            return EnemyType.Normal;
        }
    }

    public void DebugData() {
        Debug.Log(
            "WorldTheme : " + WorldTheme +"\n"+
             "enemyType : " + enemyType + "\n" +
            string.Format("Normal percentage: {0}\n",  randomNormal) +
            string.Format("Stronger percentage: {0}\n", randomStronger) +
            string.Format("Bomb percentage: {0}\n", randomBomb) +
            string.Format("Random Color percentage: {0}", randomColor)
        ); 
    }
}
