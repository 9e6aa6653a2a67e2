/*
 * Loads fusion tables from JSON text assets when the component wakes and exposes them through a
 * static instance. Awake stores the component in a static field and then runs Init, which parses
 * each evo-stage asset into a DataEvol and the soulforce asset into a SoulForceData. Each JSON
 * file must be an array of objects, and entry i of that array fills index i of every parallel
 * array. ParseObject converts each raw JSON value to float or int, picking the type from the
 * default passed in.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using MiniJSON;

public class FusionDataLoader : MonoBehaviour {
    public TextAsset[] dataEvoStage;
    public TextAsset dataSoulforce;
    private const string PARAM_XPIN = "xpin";
    private const string PARAM_XPOUT = "xpout";
    private const string PARAM_FUSIONCOST = "fusioncost";
    private const string PARAM_SELLCOST = "sellcost";
    private const string PARAM_EVOCOST = "evocost";
    private const string PARAM_EVO_MATERIAL_AMOUNT = "evomaterialamount";
    private const string PARAM_MATERIAL = "materialstarlevel";

    /// <summary>
    /// Set in Awake, so GetInstance returns null until a loader has woken, and each later loader
    /// that wakes replaces the stored one.
    /// </summary>
    private static FusionDataLoader Instance = null;
    public static FusionDataLoader GetInstance() {
        return Instance;
    }

    public DataEvol[] dataFusion;
    public SoulForceData soulForceDataFusion;

    void Awake() {
        Instance = this;
        Init();
    }

    void Start() {

    }

    void Init() {
        // Results keep the order of dataEvoStage, so dataFusion[k] comes from dataEvoStage[k].
        dataFusion = new DataEvol[dataEvoStage.Length];
        for(int i = 0; i < dataEvoStage.Length; i++) {
            dataFusion[i] = PhasingFusionData(dataEvoStage[i]);
        }

        soulForceDataFusion = new SoulForceData();
        soulForceDataFusion = PhasingSoulForceFusionData(dataSoulforce);
    }

    public DataEvol PhasingFusionData(TextAsset _textData) {
        // If the text does not parse to a list, _listObject is null and reading Count throws. A
        // missing key in any entry makes the dictionary indexer throw KeyNotFoundException.
        List<object> _listObject = Json.Deserialize(_textData.text) as List<object>;
        DataEvol _dataEvol = new DataEvol(_listObject.Count);

        for(int i = 0; i <  _listObject.Count; i++) {
            object _dataObject = _listObject[i];
            Dictionary<string, object> _dictObject = _dataObject as Dictionary<string, object>;

            // T is float here, so xp values keep their fractional part.
            _dataEvol.xpIn[i] = ParseObject(_dictObject[PARAM_XPIN], 0f);
            _dataEvol.xpOut[i] = ParseObject(_dictObject[PARAM_XPOUT], 0f);
            // Converting to int rounds fractional JSON numbers to the nearest even integer: 2.5
            // gives 2 and 3.5 gives 4. Values outside the int range throw OverflowException.
            _dataEvol.fusionCost[i] = ParseObject(_dictObject[PARAM_FUSIONCOST], 0);
            _dataEvol.sellCost[i] = ParseObject(_dictObject[PARAM_SELLCOST], 0);
            _dataEvol.evoCost[i] = ParseObject(_dictObject[PARAM_EVOCOST], 0);
            _dataEvol.evoMatterialAmount[i] = ParseObject(_dictObject[PARAM_EVO_MATERIAL_AMOUNT], 0);
            _dataEvol.matterialStarLevel[i] = ParseObject(_dictObject[PARAM_MATERIAL], 0);
        }

        return _dataEvol;
    }

    private const string PARAM_BASE_XP = "basexp";
    private const string PARAM_SELL_PRICE = "sellprice";

    public const string PARAM_SOUL_FORCE = "Soulforce";

    public SoulForceData PhasingSoulForceFusionData(TextAsset _textAsset) {
        List<object> _listObject = Json.Deserialize(_textAsset.text) as List<object>;
        SoulForceData _soulforceData = new SoulForceData(_listObject.Count);

        for(int i = 0; i <  _listObject.Count; i++) {
            object _dataObject = _listObject[i];
            Dictionary<string, object> _dictObject = _dataObject as Dictionary<string, object>;

            _soulforceData.baseXp[i] = ParseObject(_dictObject[PARAM_BASE_XP], 0f);
            _soulforceData.sellPrice[i] = ParseObject(_dictObject[PARAM_SELL_PRICE], 0);
        }

        return _soulforceData;
    }

    /// <summary>
    /// For a T other than float or int, _default comes back unchanged. A null _obj cannot be
    /// converted to either value type and throws InvalidCastException.
    /// </summary>
    private T ParseObject<T>(object _obj, T _default) {
        T _result = _default;

        if (_default is float) {
            _result = (T)Convert.ChangeType(_obj, typeof(float));
        } else if (_default is int) {
            _result = (T)Convert.ChangeType(_obj, typeof(int));
        }

        return _result;
    }

    /// <summary>
    /// Every array has the same length, one slot per JSON entry.
    /// </summary>
    public struct DataEvol {
        public float[] xpIn;
        public float[] xpOut;
        public int[] fusionCost;
        public int[] sellCost;
        public int[] evoCost;
        public int[] evoMatterialAmount;
        public int[] matterialStarLevel;

        public DataEvol(int amount) {
            xpIn = new float[amount];
            xpOut = new float[amount];
            fusionCost = new int[amount];
            sellCost = new int[amount];
            evoCost = new int[amount];
            evoMatterialAmount = new int[amount];
            matterialStarLevel = new int[amount];
        }
    }

    /// <summary>
    /// Uses the same parallel layout for soulforce entries: baseXp[i] and sellPrice[i] come from
    /// the same object.
    /// </summary>
    public struct SoulForceData {
        public float[] baseXp;
        public int[] sellPrice;

        public SoulForceData (int amount) {
            baseXp = new float[amount];
            sellPrice = new int[amount];
        }
    }
}
