/*
 * Keeps the player's regenerating hearts and overflow bonus hearts as the "Hearts" and
 * "BonusHearts" currencies of the VirtualPurse singleton, and keeps the time of the last refill as
 * Unix seconds in GarnoviaPrefs. RestoreHeart, RestoreHeartByTimestamp and UpdateHeart divide
 * elapsed seconds by the regeneration time and feed the whole hearts one at a time to AddHearth.
 * AddHearth caps hearts at maxHeartAmount, moves overflow into bonus hearts when they are allowed,
 * and on success moves the stored timestamp to now. SpendHearth takes from bonus hearts first when
 * they are allowed, and the caps and heartRegenerateTime have to be set before any refill call.
 */
using System;

using UnityEngine;

public class Heart : GarnoviaBehaviour
{
    public enum HeartType
    {
        Hearts = 0,
        BonusHearts = 1,
        SumHearts = 2
    }

    /// <summary>
    /// Prefs key holding the last refill time in Unix seconds; the constructor reloads it, so time
    /// between runs still counts toward refills.
    /// </summary>
    public const string HEART_TIMESTAMP_CONST = "hearts.timestamp";

    private const bool LOGGING_RESTORE = false;

    private int bonusHeart = 0;

    /// <summary>
    /// In-memory copy of the stored refill time; RefreshHeartTimestamp updates both together, and
    /// every elapsed-time calculation measures from it.
    /// </summary>
    private int heartTimestamp = 0;

    private bool allowBonus = false;
    private int maxHeart = 0;
    private int maxBonusHeart = 0;

    /// <summary>
    /// Seconds needed per heart, set through heartRegenerateTime; it is the divisor in every refill
    /// calculation.
    /// </summary>
    private int hearthRegenTime = 0;
    private int hearthTime_Year = 0;
    private int hearthTime_Month = 0;
    private int hearthTime_Day = 0;
    private int hearthTime_Hour = 0;
    private int hearthTime_Min = 0;
    private int hearthTime_Sec = 0;

    /// <summary>
    /// Seeds the prefs key with the current time only when it does not exist yet, so no hearts are
    /// owed for earlier time, then loads the stored value.
    /// </summary>
    public Heart()
    {
        // Always no log !!!
        this.bIsDebug = false;

        if (!GarnoviaPrefs.HasKey(Heart.HEART_TIMESTAMP_CONST))
        {
            GarnoviaPrefs.SetInt(Heart.HEART_TIMESTAMP_CONST, UNIXTimestamp.GetUNIXTimestampInt(DateTime.UtcNow));
        }
        this.heartTimestamp = GarnoviaPrefs.GetInt(Heart.HEART_TIMESTAMP_CONST, UNIXTimestamp.GetUNIXTimestampInt(DateTime.UtcNow));
    }

    public bool allowedBonusHeart
    {
        get
        {
            return this.allowBonus;
        }
        set
        {
            this.allowBonus = value;
        }
    }

    public int maxHeartAmount
    {
        get
        {
            return this.maxHeart;
        }
        set
        {
            this.maxHeart = value;
        }
    }

    public int maxBonusHeartAmount
    {
        get
        {
            return this.maxBonusHeart;
        }
        set
        {
            this.maxBonusHeart = value;
        }
    }

    public int heartRegenerateTime
    {
        set
        {
            this.hearthRegenTime = value;
        }
    }

    /// <summary>
    /// Reads and writes the purse's "Hearts" currency; any exception is only logged, after which
    /// the getter yields 0 and the write is dropped.
    /// </summary>
    private int hearts
    {
        get
        {
            try
            {
                return BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Hearts"].cash;
            }
            catch (Exception e)
            {
                CrittercismAndroid.LogHandledException(e);
            }
            return 0;
        }
        set
        {
            try
            {
                BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["Hearts"].SetCashInitial(value, false);
            }
            catch (Exception e)
            {
                CrittercismAndroid.LogHandledException(e);
            }
        }
    }

    /// <summary>
    /// Folds hearts above maxHeart into the bonus pool, or drops them when bonus is not allowed,
    /// capping bonus at maxBonusHeart: max 5, hearts 8, bonus 1 and bonus cap 3 give hearts 5 and
    /// bonus 3. It does nothing while maxHeart is 0 and leaves the refill timestamp alone.
    /// </summary>
    public void BonusChecking()
    {
        Log("Checking Bonus : " + this.hearts);

        if (this.hearts > this.maxHeart && this.maxHeart > 0)
        {
            int overTheLimit = this.hearts - this.maxHeart;
            if (this.allowBonus)
            {
                this.hearts = this.maxHeart;

                if (bonusHearth + overTheLimit > this.maxBonusHeart)
                {
                    Log("Checking Bonus Over Max : " + this.bonusHearth + " + " + overTheLimit + " -> " + this.maxBonusHeart);
                    this.bonusHearth = this.maxBonusHeart;
                }
                else
                {
                    Log("Checking Bonus Under Max : " + this.bonusHearth + " + " + overTheLimit);
                    this.bonusHearth += overTheLimit;
                }
            }
            else
            {
                this.hearts = this.maxHeart;
            }
        }
    }

    private int bonusHearth
    {
        get
        {
            try
            {
                return BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["BonusHearts"].cash;
            }
            catch (Exception e)
            {
                CrittercismAndroid.LogHandledException(e);
                Debug.Log("cant get bonus hearts");
            }
            return 0;
        }
        set
        {
            try
            {
                BonSinglatonTemplate<VirtualPurse>.instance.currencyDict["BonusHearts"].SetCashInitial(value, false);
            }
            catch (Exception e)
            {
                CrittercismAndroid.LogHandledException(e);
                Debug.Log("cant set bonus hearts");
            }
        }
    }

    /// <summary>
    /// Grants the hearts owed since the last refill. Integer division keeps only whole periods: 650
    /// elapsed seconds at 300 per heart gives 2, and since each successful AddHearth moves the
    /// timestamp to now, the leftover 50 seconds are not carried over. Reaching exactly maxHeart
    /// stops the loop and restarts the clock.
    /// </summary>
    public void RestoreHeart()
    {
        int timestamp = this.heartTimestamp;
        int utcTimestamp = UNIXTimestamp.GetUNIXTimestampInt(DateTime.UtcNow);
        int restTime = utcTimestamp - timestamp;
        // Parsing and rounding leave the already truncated integer quotient unchanged; a zero or
        // negative quotient skips the loop.
        int heartAdd = Mathf.RoundToInt(float.Parse((restTime / hearthRegenTime).ToString()));

        for (int i = 0; i < heartAdd; i++)
        {
            if (hearts == this.maxHeart)
            {
                RefreshHeartTimestamp();
                break;
            }

            AddHearth(1);
        }
    }

    public int GetTimestamp()
    {
        return this.heartTimestamp;
    }

    /// <summary>
    /// Like RestoreHeart, but the span ends at the caller's timestamp: stored 1000, now 1200,
    /// _timestamp 1900 and 300 seconds per heart give 900 seconds and 3 hearts.
    /// </summary>
    public void RestoreHeartByTimestamp(int _timestamp)
    {
        int timestamp = this.heartTimestamp;
        int utcTimestamp = _timestamp;
        int currentTimestamp = UNIXTimestamp.GetUNIXTimestampInt(DateTime.UtcNow);
        int _startTime = Mathf.Min(timestamp, currentTimestamp);
        // This counts from the earlier of the stored time and now up to _timestamp.
        int restTime = utcTimestamp - _startTime;
        int _max = Mathf.RoundToInt(float.Parse((restTime / hearthRegenTime).ToString()));

        for (int i = 0; i < _max; i++)
        {
            if (hearts == this.maxHeart)
            {
                RefreshHeartTimestamp();
                break;
            }

            AddHearth(1);
        }
    }

    private void RefreshHeartTimestamp()
    {
        this.heartTimestamp = UNIXTimestamp.GetUNIXTimestampInt(DateTime.UtcNow);
        GarnoviaPrefs.SetInt(Heart.HEART_TIMESTAMP_CONST, this.heartTimestamp);
    }

    /// <summary>
    /// When the sum passes maxHeart, hearts are set to maxHeart and the excess goes to bonus up to
    /// maxBonusHeart: max 5, hearts 4, amount 3 and bonus 0 give hearts 5 and bonus 2. It returns
    /// false only when the sum overflows and bonus is not allowed, and that path clamps hearts
    /// without refreshing the timestamp.
    /// </summary>
    public bool AddHearth(int amount)
    {
        Log("Add Heart! : " + amount);

        if ((hearts + amount) > this.maxHeart)
        {
            int remain = (hearts + amount) - this.maxHeart;
            if (this.allowBonus)
            {
                this.hearts = this.maxHeart;

                if (this.bonusHearth + remain > this.maxBonusHeart)
                {
                    Log("Bonus Over Max : " + this.bonusHearth + " + " + remain + " -> " + this.maxBonusHeart);
                    this.bonusHearth = this.maxBonusHeart;
                }
                else
                {
                    Log("Bonus Under Max : " + this.bonusHearth + " + " + remain);
                    this.bonusHearth += remain;
                }

                RefreshHeartTimestamp();
                return true;
            }
            this.hearts = this.maxHeart;
            return false;
        }

        Log("Heart's amount: " + amount);
        hearts += amount;

        RefreshHeartTimestamp();
        return true;
    }

    /// <summary>
    /// Spends bonus first when bonus is allowed and returns false without changing anything when
    /// the total is short. Bonus 2, hearts 5 and amount 3 leave bonus 0 and hearts 4. Spending
    /// never touches the refill timestamp.
    /// </summary>
    public bool SpendHearth(int amount)
    {
        if (this.allowBonus)
        {
            Log("allowBonus");
            if (this.bonusHearth >= amount)
            {
                Log("bonus heart is enough : " + this.bonusHearth + " - " + amount);
                this.bonusHearth -= amount;
                return true;
            }

            if (this.bonusHearth > 0 && this.bonusHearth < amount)
            {
                Log("have some bonus but it not enough");
                int remain = amount - this.bonusHearth;
                if (remain <= hearts)
                {
                    Log("hearth is enough to cover the left over");
                    this.bonusHearth = 0;
                    this.hearts -= remain;

                    return true;
                }
                Log("hearth is not enough");
                return false;
            }

            Log("not enough bonus");

            if ((hearts - amount) < 0)
            {
                Log("not enough hearth");
                return false;
            }

            Log("hearth is enough");
            this.hearts -= amount;
            return true;
        }

        Log("not allow Bonus");

        if ((hearts - amount) < 0)
        {
            Log("not enough");
            return false;
        }

        Log("enough");
        hearts -= amount;
        return true;
    }

    /// <summary>
    /// SumHearts adds both pools; any value outside the listed cases falls back to the bonus count.
    /// </summary>
    public int GetHearth(HeartType _heartType)
    {
        switch (_heartType)
        {
            case HeartType.Hearts:
                return hearts;
            case HeartType.BonusHearts:
                return this.bonusHearth;
            case HeartType.SumHearts:
                return hearts + this.bonusHearth;
            default:
                return this.bonusHearth;
        }
    }

    /// <summary>
    /// Same refill as RestoreHeart, also reporting through _isAddHeart whether a heart was added
    /// and returning the seconds left until the next one. With 300 seconds per heart and stored
    /// 1000, a time of 1650 adds 2 hearts, moves the timestamp to 1650 and returns 300. A time of
    /// 1100 adds nothing and returns 200.
    /// </summary>
    public float UpdateHeart(out bool _isAddHeart)
    {
        int timestamp = this.heartTimestamp;
        int utcTimestamp = UNIXTimestamp.GetUNIXTimestampInt(DateTime.UtcNow);
        int restTime = utcTimestamp - timestamp;
        int heartAdd = Mathf.RoundToInt(float.Parse((restTime / hearthRegenTime).ToString()));
        bool isAddHeart = false;

        for (int i = 0; i < heartAdd; i++)
        {
            if (hearts == this.maxHeart)
            {
                RefreshHeartTimestamp();
                break;
            }

            isAddHeart = true;
            AddHearth(1);
        }

        _isAddHeart = isAddHeart;

        // Seconds until the next heart, based on the time since the last refresh, which moves
        // when hearts are added.
        return hearthRegenTime - (utcTimestamp - this.heartTimestamp);
    }
}
