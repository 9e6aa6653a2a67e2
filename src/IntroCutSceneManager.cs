/*
 * Runs the intro cut scene. After a 3-second delay, if the map manager still flags a cut scene, it
 * plays a sound, allows cancelling and raises the content transform each frame until its local y
 * reaches 0. Once content passes y -2.3, the boss mesh is shown and its Init runs. A mouse press
 * while cancelling is allowed ends the cut scene, hides the boss and content, resumes shooting
 * and, half a second later, starts the team intro animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroCutSceneManager : MonoBehaviour {
	
	public static IntroCutSceneManager instance;
	public IntroCutSceneEventParse[] warriors;
	
	public bool isIntoMoving = false;
	
	public Animator[] warriorSpriteAnims;
	
	public IntroCutSceneBossBehaviour bossScript;
	public Transform content;
	
	public Transform bossMesh;
	
	
	float Delay = 3.0f;
	/// <summary>
	/// This is added to content's local y every frame, so the rise is counted in frames; starting
	/// from y = -5, for example, it takes 63 frames to reach 0.
	/// </summary>
	float speed = 0.08f;
	
	public bool canCancel = false;
	
	bool isBossInitialized;
	// Use this for initialization
	
	void Start () {
	
		isBossInitialized = false;
		bossMesh.gameObject.SetActive(false);
		instance = this;
		TimerAlarm.LazyTimer(Delay, delegate{
			
		if(GamePlayMapManager._isCutScene){
			canCancel = true;
			isIntoMoving = true;	
			MasterAudio.PlaySound("SFX-Shadow Clone FX");
	
		}
		
		
			                   }
		, false);
	
	}
	/// <summary>
	/// Coroutine that enables each warrior's animation in array order, waiting a random 0.2 to 0.3
	/// seconds before each one.
	/// </summary>
	public IEnumerator EnableWarriorAnimation(){
		
		for (int i =0;i<warriors.Length;i++)
		{
		    float randDelay = Random.Range(0.2f,0.3f);
		    yield return new WaitForSeconds(randDelay); 
			
			warriors[i].EnableAnimation();
		}
		
	}
		
	// Update is called once per frame
	void Update () {
		
		if(isIntoMoving){
			
			
			// isBossInitialized limits the boss activation to once, because this condition stays
			// true on later frames.
			if(content.localPosition.y>-2.3f && !isBossInitialized){
				
				isBossInitialized = true;
				bossMesh.gameObject.SetActive(true);
				bossScript.Init();	
			}
			
			
			if(content.localPosition.y <0.0f){
				
				content.localPosition = new Vector3(content.localPosition.x, content.localPosition.y + speed,content.localPosition.z);
			
			}else{
				
				isIntoMoving = false;

			}
		}
		
		// canCancel is cleared straight away so a second click does nothing; CancelCutScene also
		// does nothing once the cut-scene flag is off.
		if(Input.GetMouseButtonDown(0)&& canCancel){
			
			CancelCutScene();
			canCancel = false;
		}
	}
	
	void CancelCutScene(){
		
		if(GamePlayMapManager._isCutScene){	
			
			bossMesh.gameObject.SetActive(false);
		GamePlayMapManager._isCutScene = false;
		Rama_Base.isShooting = true;
		isIntoMoving = false;
		TimerAlarm.LazyTimer(0.5f, delegate{
			GamePlayMapManager.instance.EnableTeamIntroAnimation();
			
		                   }
		, false);
		
		DisableObjects();
		}
	}
	
	/// <summary>
	/// Turns off every warrior Animator component, which freezes their run animations.
	/// </summary>
	void DisableWarriorRunAnim(){
		
		for (int i =0;i<warriorSpriteAnims.Length;i++)
		{
		
			warriorSpriteAnims[i].enabled = false;
		}
	}
	
	public void DisableObjects(){
	
		content.gameObject.SetActive(false);
	}
}
