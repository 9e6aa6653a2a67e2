/*
 * Every LateUpdate, measures the dummy point against the desert and tundra border transforms to
 * decide which world map is in view, and stores the result in worldStage. Separately,
 * TweeningPlayButton reads the player data for a given stage. It raises the lobby play button for
 * Forest, or for Desert and Tundra only when that world is unlocked and a specific stage is
 * complete. Otherwise it lowers the button.
 */
using UnityEngine;

public class SwitchWorld : MonoBehaviour {
    public static SwitchWorld instance = null;

	private float diffYDesert;
	private float diffYTundra;
	public Transform dummyPoint;
	public Transform desertBorder;
	public Transform tundraBorder;
	
	private WorldStage cacheWorldStage;
	private WorldStage mWorldStage;
	
	public bool isDesertUnlock;
	public bool isTundraUnlock;
	public bool isClearDesert;
	public bool isClearTundra;
	
	public enum WorldStage{
		None = -1,
		Forest,
		Desert,
		Tundra
	}
	
	public void TweeningPlayButton(WorldStage _stage){
		if(_stage == WorldStage.Tundra){
			isTundraUnlock = PlayerData.instance.GetWorldUnlock(UnlockAbleWorld.Tundra);
			isClearTundra = PlayerData.instance.GetStageStatus(19).Equals(Stage.EntityStatus.Complete);
			if(isTundraUnlock && isClearTundra){
				LobbyUIContent.instance.TweenUp();
			}else{
				LobbyUIContent.instance.TweenDown();
			}
		}else if(_stage == WorldStage.Desert){
			isDesertUnlock = PlayerData.instance.GetWorldUnlock(UnlockAbleWorld.Desert);
			isClearDesert = PlayerData.instance.GetStageStatus(9).Equals(Stage.EntityStatus.Complete);
			if(isDesertUnlock && isClearDesert){
				LobbyUIContent.instance.TweenUp();
			}else{
				LobbyUIContent.instance.TweenDown();
			}
		}else if(_stage == WorldStage.Forest){
			LobbyUIContent.instance.TweenUp();
		}
	}
	
	/// <summary>
	/// Only SwitchWorldMap assigns this, and only with Forest, Desert or Tundra; None is never set
	/// here.
	/// </summary>
	public WorldStage worldStage{
		get{ return mWorldStage;}
		set{
			cacheWorldStage = value;
			if(mWorldStage != cacheWorldStage){
				mWorldStage = cacheWorldStage;
			}
		}
	}
	
	void Awake(){
		instance = this;
	}
	
	void LateUpdate(){
		SwitchWorldMap();
	}
		
	public void SwitchWorldMap(){
		// Get Y For Switching World Map --------->
		diffYDesert = dummyPoint.GetOtherTransformLocalPosition(desertBorder).y;
		diffYTundra = dummyPoint.GetOtherTransformLocalPosition(tundraBorder).y;
		// The checks run in order and a later match overwrites an earlier one: desert difference 0
		// with tundra difference 5 first gives Forest, then ends as Desert.
		if(diffYDesert >= 0f){
			worldStage = WorldStage.Forest;
		}
		if(diffYDesert <= 0f && diffYTundra >= 0f){
			worldStage = WorldStage.Desert;
		}
		
		if(diffYTundra <= 0f){
			worldStage = WorldStage.Tundra;
		}
	}
}
