/*
 * Debug panel that pushes its inspector-editable speed and sensitivity into GlobalData on every
 * physics step and draws the map's distance progress on screen.
 */
using UnityEngine;

public class ExternalDebug : MonoBehaviour {
	
	// map to debug
	public GamePlayMapManager _map;
	public float player_speed = 5.0f;
	public float controls_sensitiveness;

	void Start () {
		// Seeds the field from the global value, so the first FixedUpdate writes back the same
		// sensitivity instead of overwriting it.
		controls_sensitiveness = GlobalData.SENSITIVITY_MULTIPLIER;
	}
	
	void FixedUpdate () {
		
		GlobalData.SENSITIVITY_MULTIPLIER = controls_sensitiveness;
		GlobalData.PLAYER_CONTROLLS_FORWARD_SPEED_MULTIPLER = player_speed;
		
	}

	void OnGUI()
	{
		// Debug mode
		GUI.Box (new Rect (0,0,200,200), "DEBUG");
		
		GUI.Box (new Rect (10,20,180, 25), "Distance : " + _map.currentDistance.ToString() + "/" + _map.level_Total_distance.ToString());
	}
		
}
