/*
 * Loads fireball tuning rows from a JSON text asset into a public array, and other scripts reach
 * that array through the static Instance. Awake publishes the instance first and Start then parses
 * the data, so the fireball array stays null until this object's Start has run. ParseObject
 * converts each row's fields according to the type of the default value it is given.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class FireballDataLoader : MonoBehaviour {

    public const string PARAM_FIREBALL_ID			= "id";
    public const string PARAM_FIREBALL_XSPEED		= "xspeed";
    public const string PARAM_FIREBALL_DURATION		= "verticalduration";

    public static FireballDataLoader Instance;
    public TextAsset fireballTextAsset;
    public Fireball[] fireball;

    /// <summary>
    /// One parsed row. LoadFireballData fills the fields of the default-initialized array slots in
    /// place.
    /// </summary>
    public struct Fireball
    {
        public int id;
        public float xSpeed;
        public float moveDuration;

        public Fireball(int id, float xSpeed, float moveDuration)
        {
            this.id = id;
            this.xSpeed = xSpeed;
            this.moveDuration = moveDuration;
        }
    }

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        LoadFireballData(fireballTextAsset);
	}

    //*****************************************************************************
    //  Purpose : 파이어볼 데이터를 읽는다
    //  Parma	:        
    //  Return	: 
    //*****************************************************************************
    public void LoadFireballData(TextAsset _textAsset)
    {

        List<object> rows = new List<object>();
        // The asset text must be a top-level JSON array of objects. Each object needs the id,
        // xspeed and verticalduration keys, because a missing key makes the dictionary indexer
        // throw KeyNotFoundException.
        rows = Json.Deserialize(fireballTextAsset.text) as List<object>;

        fireball = new Fireball[rows.Count];

        for (int i = 0; i < rows.Count; i++)
        {
            Dictionary<string, object> itemObject = rows[i] as Dictionary<string, object>;
            fireball[i].id = ParseObject<int>(itemObject[PARAM_FIREBALL_ID], 0);
            fireball[i].xSpeed = ParseObject<float>(itemObject[PARAM_FIREBALL_XSPEED], 0);
            fireball[i].moveDuration = ParseObject<float>(itemObject[PARAM_FIREBALL_DURATION], 0);
        }
    }

    //*****************************************************************************
    //  Purpose : object 를 파싱한다
    //  Parma	: obj : 오브젝트, _defualt : 디폴트 값 : 지정된 폼이 없는 경우 이 값으로 적용
    //  Return	: 조회된 해당 오브젝트
    //*****************************************************************************
    private T ParseObject<T>(object obj, T _default)
    {
        // The runtime type of _default picks the conversion. For example, ParseObject<float>(x, 0)
        // receives 0 as a float and converts x to float. Any type other than float, int or string
        // returns _default unchanged.
        T result = _default;

        if (_default is float)
        {
            result = (T)System.Convert.ChangeType(obj, typeof(float));
        }
        else if (_default is int)
        {
            result = (T)System.Convert.ChangeType(obj, typeof(int));
        }
        else if (_default is string)
        {
            result = (T)System.Convert.ChangeType(obj, typeof(string));
        }



        return result;

    }
}
