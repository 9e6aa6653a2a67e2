/*
 * At Start, parses a JSON array of fever-mode settings into a static three-entry table that
 * GetFeverModeData reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpData : MonoBehaviour {

	public struct FeverModeData {
		public int spawnChance;
		public int requiredItems;
		public int lengthSegments;

		public FeverModeData(int _spawnChance, int _requiredItems, int _LengthSegments)
		{
			spawnChance = _spawnChance;
			requiredItems = _requiredItems;
			lengthSegments = _LengthSegments;
		}

	}
	public TextAsset feverDataJson;
	
	/// <summary>
	/// Fixed at three entries, so the JSON must hold no more than three objects; if it holds fewer,
	/// the remaining entries stay all zero.
	/// </summary>
	public static PowerUpData.FeverModeData[] feverModeData = new PowerUpData.FeverModeData[3];
	
	/// <summary>
	/// id must be between 0 and 2, and the values are filled only after a PowerUpData has run
	/// Start.
	/// </summary>
	public static PowerUpData.FeverModeData GetFeverModeData(int id)
	{
		return feverModeData[id];
	
	}
	void Start () {
	
		var dict = MiniJSON.Json.Deserialize(feverDataJson.text) as List<System.Object>;
		
		for(int i = 0; i < dict.Count; i++)
		{
			var data = dict[i] as Dictionary<string, System.Object>;
			// Each object needs spawnchance, itemsrequired and length keys whose values parse as
			// integers.
			feverModeData[i] = new FeverModeData(int.Parse (data["spawnchance"].ToString()),int.Parse (data["itemsrequired"].ToString()), int.Parse (data["length"].ToString()));
		}
		
	}
	
	
}
