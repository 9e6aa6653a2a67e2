/*
 * On click, moves the map one world right or left of SwitchWorld's current worldStage and shows
 * the buttons afterwards.
 */
using UnityEngine;

public class MapSwitchButton : MonoBehaviour
{
	public bool isRightButton;
	
	// Use this for initialization
	
	void Start ()
	{
		
	}
	
	private void OnClick ()
	{
		
		MapSwitch.instance.MoveToAnotherWorld ((isRightButton) ? (int)SwitchWorld.instance.worldStage + 1 : (int)SwitchWorld.instance.worldStage - 1, null, true);
	}
}
