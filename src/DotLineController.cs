/*
 * Places a character model and a flag on a MotionPath and lays dot objects along it, turning a
 * stage index into a normalized path position. A stage index's tens digit picks the zone and its
 * units digit the node inside that zone. The position is the zone's start on the path plus the
 * fraction of the zone's summed level lengths reached by that node, times the zone's span.
 * DrawLineAndMoveRamaAnalog steps ramaLerpTarget along the path and sets isMovingRama, while
 * Update eases the model toward the target each frame. The same walk unlocks chests and scrolls
 * the map. DrawLine and SetRama/SetFlag place things either animated or at once, and Awake
 * publishes the static instance used by other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DotLineController : MonoBehaviour
{
	public delegate void NodePerStage();

    public static DotLineController instance;

	public NGUI_Node[] dots;

	public NodePerStage nodePerStage;

	public GameObject node;
	public MotionPath path;
	public Transform flagObject;
	public Transform ramaModel;

	public Animator ramaAnimatorController;

	public Transform ramaLerpTarget;
	private bool isMovingRama;

	private ClockGroup clockGroup = new ClockGroup();
	public int zoneToCall = 3;

	/// <summary>
	/// Each array is indexed by zone 0 to 2: the zone's start on the normalized path, the span
	/// SetRama scales by, the span lines and the flag scale by, and the fraction of that span up to
	/// which the map keeps scrolling.
	/// </summary>
	float[] zoneInitPositionOnPath 	= {0, 		 0.36f, 0.753f};
	float[] zonePathLenth 			= {0.35f, 	 0.383f, 0.267f};
	float[] zoneLastNode 			= {0.272f,	 0.317f, 0.237f	};
	float[] zoneUpperScrollLimit 	= {0.76f,	 0.82f, 0.75f	};

	float lerpspeed = 8.5f;

	/// <summary>
	/// Start shift for the analog walk; it is kept only when the walk runs in zone 2, and set to 0
	/// otherwise.
	/// </summary>
	float offset = -0.001f;



	/// <summary>
	/// Sums the level lengths of every level in the zone, using GlobalData.WORLD_LENGTH[zone] as
	/// the level count.
	/// </summary>
	int CalculateTotalDistance(int zone)
	{
		int distance = 0;
		int length = GlobalData.WORLD_LENGTH[zone] ;
		for(int i = 0 ; i < length ; i++)
			distance += BonSinglatonTemplate<Bon_LevelDataCenter>.instance.WorldLevelDatas[zone].length[i];

		return distance;
	}
	
	/// <summary>
	/// Sums the lengths of the levels before a node. Only the units digit is used and it is capped
	/// at the zone's level count; e.g. node 14 becomes 4, so lengths 0 to 3 are added.
	/// </summary>
	int CalculateCurrentDistance(int node, int zone)
	{
		int distance = 0 ;
		node %= 10;
		if(node > GlobalData.WORLD_LENGTH[zone])node = GlobalData.WORLD_LENGTH[zone];
		for(int i = 0 ; i < node ; i++)
			distance += BonSinglatonTemplate<Bon_LevelDataCenter>.instance.WorldLevelDatas[zone].length[i];	

		return distance;
	}

	//  ************ Analog version   **********
	public IEnumerator DrawLineAndMoveRamaAnalog(int firstNode, int lastNode, int previousBest, bool isImmediate,bool onlyMoveRama, System.Action callback)
	{
		int currentChestIndex 	= 0;	
		int currentZone 		= (int) SwitchWorld.instance.worldStage;	
		int counter = 0;

		if(currentZone != 2)this.offset = 0;
		
		float totalDistance 			= CalculateTotalDistance(currentZone);
		// Example: level lengths {2,3,5} give a total of 10, so lastNode 2 gives 5/10 = 0.5, and
		// in zone 0 the walk ends at 0 + 0.5 * 0.272 = 0.136.
		float currentPercentTotal 		= CalculateCurrentDistance(lastNode, currentZone) / totalDistance;

		float from 	= zoneInitPositionOnPath[currentZone];
		float to 	= zoneInitPositionOnPath[currentZone] + (currentPercentTotal * zoneLastNode[currentZone] );

		//Set to inistage position
		ramaModel.position =  path.PointOnNormalizedPath(from) ;

		//set pose
		yield return new WaitForSeconds(0.01f);

		if(!isImmediate){
			ramaAnimatorController.gameObject.transform.localEulerAngles = new Vector3(-30,0,0);
			ramaAnimatorController.SetTrigger("walk");
		}

		for(float i = from+offset; i < to ; i += 0.001f){

			isMovingRama = true;

			// A dot is spawned only on every fourth step, so the dots sit 0.004 apart along the
			// path.
			if(counter % 4 == 0 && !onlyMoveRama){
				GameObject go = Instantiate(node.gameObject, path.PointOnNormalizedPath(i), Quaternion.identity) as GameObject;
				go.transform.parent 		= transform;
				go.transform.position 		= path.PointOnNormalizedPath(i);
				go.transform.right 			= path.NormalOnNormalizedPath(i);
				go.transform.localScale 	= Vector3.one;
			}
			counter ++;

			ramaLerpTarget.position = path.PointOnNormalizedPath(i);
			
			// This is the path position of the next chest's node, rounded to three places. The
			// chest counts as reached once the walk is within 0.005 of it.
			float nextNodePosition = zoneInitPositionOnPath[currentZone] + (float)System.Math.Round( (CalculateCurrentDistance(currentChestIndex + 1, currentZone) / (float) CalculateTotalDistance(currentZone))*  zoneLastNode[currentZone], 3);
			if(nextNodePosition - 0.005f <= i){
				currentChestIndex ++;
				// Chest ids follow the stage numbering: the zone times 10 plus the node. The
				// second argument to CheckingChestCriteria is true only for the zone's last chest.
				int chest = currentChestIndex + (currentZone*10);
				if(MapSceneController.instance.CheckingChestCriteria(chest-1 ,GlobalData.WORLD_LENGTH[currentZone] + (currentZone*10) == chest) && BonSinglatonTemplate<PlayerData>.instance.GetStageStatus(chest-1) == Stage.EntityStatus.Complete ){
					MapSelectContent.instance.SetUnlockChest(chest-1);
					BonSinglatonTemplate<PlayerData>.instance.SetChestStatus(chest-1, Stage.ChestStatus.Unlock);
				}
				// When the zone's final node is reached, the chest on that node is also checked,
				// besides the one before it.
				if(currentChestIndex == GlobalData.WORLD_LENGTH[currentZone] 
				    && MapSceneController.instance.CheckingChestCriteria( chest ,GlobalData.WORLD_LENGTH[currentZone] + (currentZone*10) == chest) 
				   && BonSinglatonTemplate<PlayerData>.instance.GetStageStatus(chest) == Stage.EntityStatus.Complete){
					MapSelectContent.instance.SetUnlockChest(chest);
				}

			}

			// The map scrolls only between a tenth of zonePathLenth past the zone start and
			// zoneLastNode * zoneUpperScrollLimit past it; for zone 0 that is about 0.035 to
			// 0.207.
			if(i > zonePathLenth[currentZone]/10  + zoneInitPositionOnPath[currentZone] &&  i < zoneLastNode[currentZone]*zoneUpperScrollLimit[currentZone] + zoneInitPositionOnPath[currentZone]){
				CenteringMap.instance.MoveMapToNode(new Vector3(0,ramaModel.localPosition.y - 370 ), null);
			}



			if(isImmediate) continue;
			yield return new WaitForSeconds(0.033f);
		}

		isMovingRama = false;

		if(!isImmediate){
			ramaAnimatorController.SetTrigger("idle");
			
			ramaAnimatorController.gameObject.transform.localEulerAngles = new Vector3(30,180,0);

		}

		// callback is invoked directly, so callers must pass a non-null action.
		callback();


	}


	public IEnumerator  DrawLine(int firstNode, int lastNode, bool isImmediate, bool onlyMoveRama){

		// The zone comes from the tens digit. The dots start at path position 0, so in later zones
		// they also cover the earlier zones' stretch.
		int currentZone = Mathf.FloorToInt(lastNode / 10);

		int projectedLastNode = lastNode % 10;

		float currentDistance			= CalculateCurrentDistance(projectedLastNode, currentZone);
		float totalDistance 			= CalculateTotalDistance(currentZone);
		float currentPercentTotal 		= currentDistance / totalDistance;
		
		float from 	= 0;
		float to 	= zoneInitPositionOnPath[currentZone] + (currentPercentTotal * zoneLastNode[currentZone] );
		
		
		//set pose
		yield return new WaitForSeconds(0.01f);

		if(!isImmediate){
			ramaAnimatorController.SetTrigger("walk");
		}

		float step = (to-from)/20;


		// First all dots are laid at 0.004 spacing, and only then does the second loop move the
		// model over the same range at 0.001 steps.
		for(float i = from ; i < to ; i+=0.004f){
			
			if(!onlyMoveRama){
				GameObject go = Instantiate(node.gameObject, path.PointOnNormalizedPath(i), Quaternion.identity) as GameObject;
				go.transform.parent 		= transform;
				go.transform.position 		= path.PointOnNormalizedPath(i);
				go.transform.right 			= path.NormalOnNormalizedPath(i);
				go.transform.localScale 	= Vector3.one;
			}
			
			if(isImmediate) continue;
			yield return new WaitForSeconds(0.033f);
		}
		
		
		for(float i = from ; i < to ; i+=0.001f){
			
			ramaModel.position 	= path.PointOnNormalizedPath(i);
			
			if(isImmediate) continue;
			yield return new WaitForSeconds(0.033f);
		}
		
		
		
		if(!isImmediate){
			ramaAnimatorController.SetTrigger("idle");
		}else{
			
			// On first play, the model goes to the start of the last played world saved in
			// PlayerPrefs. The flag goes to lastNode, capped at that world's index 9, 19 or 29.
			if(MapSwitch.instance.firstPlay){
				MapSwitch.instance.firstPlay = false;
				
				int ramaNodeOnMap = PlayerPrefs.GetInt("LastPlayedWorld",0) * 10;
				
				SetRama(ramaNodeOnMap);
				
				
				int flagNode =0;
				if(PlayerPrefs.GetInt("LastPlayedWorld",0) == 0){
					if(lastNode < 9)
						flagNode = lastNode;
					else
						flagNode = 9;
				}else if(PlayerPrefs.GetInt("LastPlayedWorld",0) == 1){
					if(lastNode < 19)
						flagNode = lastNode;
					else
						flagNode = 19;
				}else{
					if(lastNode < 29)
						flagNode = lastNode;
					else
						flagNode = 29;
				}
				
				SetFlag(flagNode);
			}else{
				// Otherwise the model stands at the start of lastNode's zone and the flag at
				// lastNode itself.
				SetRama(Mathf.FloorToInt(lastNode / 10) * 10 );
				SetFlag(lastNode);
			}
		}
	}

	/// <summary>
	/// Rounds the last reached stage index down to the first index of its zone, e.g. 27 becomes 20.
	/// </summary>
	int GetCurrentMapIndex(int index){
		return Mathf.FloorToInt(BonSinglatonTemplate<PlayerData>.instance.GetLastReachStageIndex() / 10 ) * 10;
	}

	public void SetFlag(int lastNode){

		// A node whose units digit is 0 is a zone start, so the flag is neither shown nor moved.
		if(lastNode % 10 == 0)
			return;
		
		int currentZone = Mathf.FloorToInt(lastNode / 10);
		lastNode 		= lastNode % 10;
		float currentDistance			= CalculateCurrentDistance(lastNode, currentZone);
		float totalDistance 			= CalculateTotalDistance(currentZone);
		float currentPercentTotal 		= currentDistance / totalDistance;

		float to 						= zoneInitPositionOnPath[currentZone] + (currentPercentTotal * zoneLastNode[currentZone] );

		flagObject.gameObject.SetActive(true);

		flagObject.position				= path.PointOnNormalizedPath(to);

	}

	/// <summary>
	/// Unlike SetFlag, this scales by zonePathLenth. For multiples of 10, as DrawLine passes, the
	/// distance is 0 and the model lands on the zone start.
	/// </summary>
	public void SetRama(int lastNode)
	{

		int currentZone = Mathf.FloorToInt(lastNode / 10);
		
		lastNode 		= lastNode % 10;
		
		float currentDistance			= CalculateCurrentDistance(lastNode, currentZone);
		float totalDistance 			= CalculateTotalDistance(currentZone);
		float currentPercentTotal 		= currentDistance / totalDistance;
		float from 						= zoneInitPositionOnPath[currentZone] + (currentPercentTotal * zonePathLenth[currentZone]);

		ramaAnimatorController.gameObject.transform.localEulerAngles = new Vector3(30,180,0);
		ramaModel.gameObject.SetActive(true);
		ramaModel.position 	= path.PointOnNormalizedPath(from);

	}


	/// <summary>
	/// Only starts DrawLine; duration and callback are not passed on.
	/// </summary>
	public void SetDotPerLevel(int firstNode, int lastNode,  float duration, TimerObj.FinishTimerDelegate callback, bool isImmediately = false, bool onlyMoveRama = false)
	{
		StartCoroutine(DrawLine(firstNode, lastNode, isImmediately, onlyMoveRama));
	}

	public void SetDotbyLevel(int levelIndex, bool isImmediately = false){
		StartCoroutine(DrawLine(0, levelIndex, isImmediately, false));
	}




	// Use this for initialization
	void Awake () {
		instance = this;
	}

	void Start(){

		zoneToCall = 3;
	}

	// Update is called once per frame
	void Update () {

        //############# Analog #################
        if (isMovingRama) {
			// The model closes 8.5 * deltaTime of its remaining gap to the target each frame, so
			// it trails the stepped target smoothly.
			ramaModel.position 	= Vector3.Lerp(ramaModel.position, ramaLerpTarget.position, lerpspeed * Time.deltaTime);
			
		}
	}

}
