/*
 * Builds the parameter dictionaries for several analytics events. Each struct holds only static
 * members and buckets raw numbers into fixed range labels, so the analytics side receives a small
 * set of values. TimerEvent also keeps shared static state: StartCountingTime records a start time
 * that GetParameterDictionary later subtracts from the current time, and IsAlreadyReportTime reads
 * per-phase report flags. The other structs each take a run's values, such as team power, death
 * time and reason, score, combo, coins and summon type, and turn them into string pairs.
 * Non-numeric values are sent as enum names or bool strings.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Flurry
{
    /// <summary>
    /// Loading-time reporting for the data, map and run phases, kept entirely in static members so
    /// that no instance is needed.
    /// </summary>
    public struct TimerEvent
    {
        const string PARAM_LOADING_TIME_BRACKET = "LoadingTime";
        const string LOADING_TIME_BRACKET_0 = "0 - 1";
        const string LOADING_TIME_BRACKET_1 = "1.01 - 2";
        const string LOADING_TIME_BRACKET_2 = "2.01 - 3";
        const string LOADING_TIME_BRACKET_3 = "3.01 - 4";
        const string LOADING_TIME_BRACKET_4 = "4.01 - 5";
        const string LOADING_TIME_BRACKET_5 = "5.01 - 6";
        const string LOADING_TIME_BRACKET_6 = "6.01 - 7";
        const string LOADING_TIME_BRACKET_7 = "7.01 - 8";
        const string LOADING_TIME_BRACKET_8 = "8.01 - 9";
        const string LOADING_TIME_BRACKET_9 = "9.01 - 10";
        const string LOADING_TIME_BRACKET_10 = "10.01 - 15";
        const string LOADING_TIME_BRACKET_11 = "15+";

        public enum LoadingPhase {
            Data,
            Map,
            Run
        };

        /// <summary>
        /// One start time is shared by all phases, so starting a new phase before reporting the
        /// previous one replaces it.
        /// </summary>
        public static float startLoadingTime;

        /// <summary>
        /// Static flags per loading phase, read by IsAlreadyReportTime.
        /// </summary>
        public static bool isReportRun,isReportMap,isReportData;

        /// <summary>
        /// Records the current Unity time as the start for the next GetParameterDictionary call,
        /// whatever the phase.
        /// </summary>
        public static void StartCountingTime(LoadingPhase phase){
            startLoadingTime = Time.time;
        }

        /// <summary>
        /// Tests half-open one-second ranges up to 10, then 10 to 15, then everything above: 2.5
        /// gives "2.01 - 3", 12 gives "10.01 - 15", and 15 gives "15+".
        /// </summary>
        static string GetTimeBracket(float time){
            string result;
            if(time<1){
                result = LOADING_TIME_BRACKET_0;
            }
            else if(time>=1 && time<2){
                result = LOADING_TIME_BRACKET_1;
            }
            else if(time>=2 && time<3){
                result = LOADING_TIME_BRACKET_2;
            }
            else if(time>=3 && time<4){
                result = LOADING_TIME_BRACKET_3;
            }
            else if(time>=4 && time<5){
                result = LOADING_TIME_BRACKET_4;
            }
            else if(time>=5 && time<6){
                result = LOADING_TIME_BRACKET_5;
            }
            else if(time>=6 && time<7){
                result = LOADING_TIME_BRACKET_6;
            }
            else if(time>=7 && time<8){
                result = LOADING_TIME_BRACKET_7;
            }
            else if(time>=8 && time<9){
                result = LOADING_TIME_BRACKET_8;
            }
            else if(time>=9 && time<10){
                result = LOADING_TIME_BRACKET_9;
            }
            else if(time>=10 && time<15){
                result = LOADING_TIME_BRACKET_10;
            }
            else{
                result = LOADING_TIME_BRACKET_11;
            }
            return result;
        }

        public static bool IsAlreadyReportTime(LoadingPhase phase){
            // Starts as true and is replaced only by a false flag, so the result equals the flag
            // of the given phase. An enum value outside the three cases returns true.
            bool result = true;
            switch(phase){
                case LoadingPhase.Data:
                if(!isReportData){
                    result = isReportData;
                }
                break;
                case LoadingPhase.Run:
                if(!isReportRun){
                    result = isReportRun;
                }
                break;
                case LoadingPhase.Map:
                if(!isReportMap){
                    result = isReportMap;
                }
                break;
            }
            return result;
        }

        public static Dictionary<string, string> GetParameterDictionary(){
            // Creates a new dictionary on each call, so a caller may add to it without affecting
            // later calls.
            Dictionary<string, string> eventParameters = new Dictionary<string, string>()
                {
                    {PARAM_LOADING_TIME_BRACKET,GetTimeBracket(Time.time - startLoadingTime)}
                };

            return eventParameters;
        }
    }

    /// <summary>
    /// Parameters for starting a world run, with team power bucketed into ten ranges.
    /// </summary>
    public struct StartPlayEvent
    {
        const string PARAM_LOADING_TIME_BRACKET = "MAP_CLICK_STARTWORLD{0}";
        const string ATTACK_RANGE_0 = "0 - 50";
        const string ATTACK_RANGE_1 = "51-100";
        const string ATTACK_RANGE_2 = "101-150";
        const string ATTACK_RANGE_3 = "151-200";
        const string ATTACK_RANGE_4 = "201-300";
        const string ATTACK_RANGE_5 = "301-400";
        const string ATTACK_RANGE_6 = "401-500";
        const string ATTACK_RANGE_7 = "501-700";
        const string ATTACK_RANGE_8 = "701-1000";
        const string ATTACK_RANGE_9 = "1000+";

        static string GetAttackPowerRange(int teamAttackPower){
            string result = string.Empty;
            // Each test is an exclusive upper bound, so a value lands in the first range whose
            // bound it is below. For example, 250 fails <201 and passes <301, giving "201-300";
            // 1000 gives "701-1000" and 1001 gives "1000+".
            if(teamAttackPower<51){
                result = ATTACK_RANGE_0;
            }
            else if(teamAttackPower<101){
                result = ATTACK_RANGE_1;
            }
            else if(teamAttackPower<151){
                result = ATTACK_RANGE_2;
            }
            else if(teamAttackPower<201){
                result = ATTACK_RANGE_3;
            }
            else if(teamAttackPower<301){
                result = ATTACK_RANGE_4;
            }
            else if(teamAttackPower<401){
                result = ATTACK_RANGE_5;
            }
            else if(teamAttackPower<501){
                result = ATTACK_RANGE_6;
            }
            else if(teamAttackPower<701){
                result = ATTACK_RANGE_7;
            }
            else if(teamAttackPower<1001){
                result = ATTACK_RANGE_8;
            }
            else{
                result = ATTACK_RANGE_9;
            }
            return result;
        }

        public static Dictionary<string, string> GetParameterDictionary(int teamAttackPower,int level,int warriorAmount,bool fireUsed,bool windUsed,bool earthUsed,bool masterTeamUsed){
            // Bools are sent as bool.ToString() text, "True" or "False". Level and warrior count
            // are sent as raw numbers, not ranges.
            Dictionary<string, string> eventParameters = new Dictionary<string, string>()
                {
                    {"team_power",GetAttackPowerRange(teamAttackPower)},
                    {"level",level.ToString()},
                    {"number_warrior",warriorAmount.ToString()},
                    {"charm_fire",fireUsed.ToString()},
                    {"charm_air",windUsed.ToString()},
                    {"charm_shield",earthUsed.ToString()},
                    {"master_team",masterTeamUsed.ToString()}
                };
            return eventParameters;
        }
    }

    /// <summary>
    /// Parameters for a player death: the pattern ID as given, the time spent bucketed, and the
    /// reason's enum name.
    /// </summary>
    public struct DieEvent
    {
        /// <summary>
        /// Each member's name is sent as the reason value, so renaming a member changes the
        /// reported string.
        /// </summary>
        public enum DeathReason
        {
            Obstacle,
            Enemy,
            SummonedEnemy,
            Bullet,
            BossRushing,
            BossJump,
            Fireball,
            SummonedFireball,
            BackToMainMenu
        }

        const string PARAM_LOADING_TIME_BRACKET = "MAP_CLICK_STARTWORLD{0}";
        const string ATTACK_RANGE_0 = "0 - 30";
        const string ATTACK_RANGE_1 = "31-60";
        const string ATTACK_RANGE_2 = "61-120";
        const string ATTACK_RANGE_3 = "121-180";
        const string ATTACK_RANGE_4 = "181-300";
        const string ATTACK_RANGE_5 = "301-500";
        const string ATTACK_RANGE_6 = "500+";

        static string GetTimeSpentRange(int time){
            string result;
            // The last test is time<500, so 500 itself reports "500+" while 499 reports "301-500";
            // 45 reports "31-60".
            if(time<31){
                result = ATTACK_RANGE_0;
            }
            else if(time<61){
                result = ATTACK_RANGE_1;
            }
            else if(time<121){
                result = ATTACK_RANGE_2;
            }
            else if(time<181){
                result = ATTACK_RANGE_3;
            }
            else if(time<301){
                result = ATTACK_RANGE_4;
            }
            else if(time<500){
                result = ATTACK_RANGE_5;
            }
            else{
                result = ATTACK_RANGE_6;
            }
            return result;
        }

        public static Dictionary<string, string> GetParameterDictionary(string patternID,int timeSpent,DeathReason deathReason){
            // Keys are sent verbatim, including spaces, so changing any key string changes the
            // parameter name seen in the analytics data.
            Dictionary<string, string> eventParameters = new Dictionary<string, string>()
                {
                    {"pattern",patternID},
                    {"time_spent ",GetTimeSpentRange(timeSpent)},
                    {"reason",deathReason.ToString()}
                };
            return eventParameters;
        }
    }

    /// <summary>
    /// Parameters for a run result: score, combo and coins bucketed, and boss kills sent raw.
    /// </summary>
    public struct ResultEvent
    {
        const string SCORE_BRACKET_0 = "0 - 1000";
        const string SCORE_BRACKET_1 = "1001 - 5000";
        const string SCORE_BRACKET_2 = "5001 - 10000";
        const string SCORE_BRACKET_3 = "10001 - 40000";
        const string SCORE_BRACKET_4 = "40001 - 100000";
        const string SCORE_BRACKET_5 = "100001 - 200000";
        const string SCORE_BRACKET_6 = "200001 - 300000";
        const string SCORE_BRACKET_7 = "300001+";

        const string COMBO_BRACKET_0 = "0 - 9";
        const string COMBO_BRACKET_1 = "10 - 49";
        const string COMBO_BRACKET_2 = "50 - 99";
        const string COMBO_BRACKET_3 = "100 - 199";
        const string COMBO_BRACKET_4 = "200 - 499";
        const string COMBO_BRACKET_5 = "500+";

        const string COINS_BRACKET_0 = "0 - 250";
        const string COINS_BRACKET_1 = "251 - 500";
        const string COINS_BRACKET_2 = "501 - 1000";
        const string COINS_BRACKET_3 = "1001 - 1500";
        const string COINS_BRACKET_4 = "1501 - 2000";
        const string COINS_BRACKET_5 = "2001 - 3000";
        const string COINS_BRACKET_6 = "3001 - 4000";
        const string COINS_BRACKET_7 = "4001 - 5000";
        const string COINS_BRACKET_8 = "5001 - 10000";
        const string COINS_BRACKET_9 = "10000+";

        static string GetScoreBracket(int score){
            string result;
            // Score ranges end inclusively at 1000, 5000, 10000, 40000, 100000, 200000 and 300000:
            // 7500 is below 10001 and gives "5001 - 10000".
            if(score<1001){
                result = SCORE_BRACKET_0;
            }
            else if(score<5001){
                result = SCORE_BRACKET_1;
            }
            else if(score<10001){
                result = SCORE_BRACKET_2;
            }
            else if(score<40001){
                result = SCORE_BRACKET_3;
            }
            else if(score<100001){
                result = SCORE_BRACKET_4;
            }
            else if(score<200001){
                result = SCORE_BRACKET_5;
            }
            else if(score<300001){
                result = SCORE_BRACKET_6;
            }
            else{
                result = SCORE_BRACKET_7;
            }
            return result;
        }

        static string GetComboBracket(int combo){
            string result;
            // Combo bounds are exclusive at 10, 50, 100, 200 and 500, matching the labels: 120
            // gives "100 - 199" and 500 gives "500+".
            if(combo<10){
                result = COMBO_BRACKET_0;
            }
            else if(combo<50){
                result = COMBO_BRACKET_1;
            }
            else if(combo<100){
                result = COMBO_BRACKET_2;
            }
            else if(combo<200){
                result = COMBO_BRACKET_3;
            }
            else if(combo<500){
                result = COMBO_BRACKET_4;
            }
            else{
                result = COMBO_BRACKET_5;
            }
            return result;
        }

        static string GetCoinBracket(int coins){
            string result;
            // Coin bounds include each label's upper value: 1500 gives "1001 - 1500", 10000 gives
            // "5001 - 10000", and 10001 gives "10000+".
            if(coins<251){
                result = COINS_BRACKET_0;
            }
            else if(coins<501){
                result = COINS_BRACKET_1;
            }
            else if(coins<1001){
                result = COINS_BRACKET_2;
            }
            else if(coins<1501){
                result = COINS_BRACKET_3;
            }
            else if(coins<2001){
                result = COINS_BRACKET_4;
            }
            else if(coins<3001){
                result = COINS_BRACKET_5;
            }
            else if(coins<4001){
                result = COINS_BRACKET_6;
            }
            else if(coins<5001){
                result = COINS_BRACKET_7;
            }
            else if(coins<10001){
                result = COINS_BRACKET_8;
            }
            else{
                result = COINS_BRACKET_9;
            }
            return result;
        }

        public static Dictionary<string, string> GetParameterDictionary(int score,int combo,int bossKilled,int coins){
            // Boss kills are sent as the raw count; the other three values go through their range
            // functions.
            Dictionary<string, string> eventParameters = new Dictionary<string, string>()
                {
                    {"score",GetScoreBracket(score)},
                    {"combo ",GetComboBracket(combo)},
                    {"boss_killed",bossKilled.ToString()},
                    {"coins",GetCoinBracket(coins)} 
            };
            return eventParameters;
        }
    }

    /// <summary>
    /// Parameters for a summon click: the summon option and whether the player could afford it.
    /// </summary>
    public struct SummonEvent
    {
        /// <summary>
        /// Public event name that goes with these parameters.
        /// </summary>
        public const string EVENT_NAME = "SUMMON_CLICK_SUMMONWARRIOR";

        /// <summary>
        /// Member names such as gem_5_warrior are sent unchanged as the type value.
        /// </summary>
        public enum SummonType
        {
            coin_1_warrior,
            coin_5_warrior,
            gem_1_warrior,
            gem_5_warrior
        }

        public static Dictionary<string, string> GetParameterDictionary(SummonType type,bool enoughMoney){
            Dictionary<string, string> eventParameters = new Dictionary<string, string>()
                {
                    {"type",type.ToString()},
                    {"enough_money",enoughMoney.ToString()} 
                };
            return eventParameters;
        }
    }
}
