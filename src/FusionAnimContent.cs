/*
 * Plays the fusion animation on a pooled UI content. The call order is: Show resets the pool and
 * effects, AddBaseWarrior and AddIngredientWarrior take sprites from spritePool's children, and
 * then MoveWarriorToSacrificeSlots starts the sequence. The ingredients ease to the locators and
 * the base warrior to baseLocator. When the base warrior arrives, a 0.5 s timer runs
 * DoAnimateFusion, which flies each ingredient as a drone into the base locator. After the last
 * one lands, a fanfare plays, the screen flashes white, the content hides and
 * finishFusionAnimDelegate runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class FusionAnimContent : UIContent {

	public Transform locatorGroup;
	Transform[] locators;

	public Transform baseLocator;

	public Transform ringParent;
	public GameObject particleObject;

	public Transform spritePool;

	private Transform baseWarriorTran;
	private List<Transform> ingredientWarriorTranList = new List<Transform>();

	List<Transform> spritePoolMemberList = new List<Transform>();

	public NGUI_Node[] bgs;

	public delegate void CallBackDelegate();
	public CallBackDelegate finishFusionAnimDelegate;


	public static FusionAnimContent Show(){

		FusionAnimContent content = GetContent("Fusion Anim Content", 85) as FusionAnimContent;
		content.Reset();
		content.gameObject.SetActive(true);

		return content;
	}

	public static void Hide(){
		
		FusionAnimContent content = GetContent("Fusion Anim Content", 85) as FusionAnimContent;
		content.gameObject.SetActive(false);
	}

	public void AddBaseWarrior(WarriorType type, int starLevel, Vector3 pos){
		// With no free pooled sprite left, the warrior is not shown.
		if(spritePoolMemberList.Count <= 0){
			return;

		}

		NGUI_Node node = spritePoolMemberList[0].GetOrAddComponent<NGUI_Node>();
		// At depth 22 the base warrior draws above the ingredients at depth 21.
		node.Depth = 22;
		spritePoolMemberList.RemoveAt(0);
		node.gameObject.SetActive(true);
		node.SpriteName = WarriorUISlotProperty.GetWarriorSpriteNameFromElement(type, starLevel);
		node.transform.position = pos;



		baseWarriorTran = node.transform;
	}

	public void AddIngredientWarrior(WarriorType type, int starLevel, Vector3 pos){

		if(spritePoolMemberList.Count <= 0){
			return;
			
		}

		NGUI_Node node = spritePoolMemberList[0].GetOrAddComponent<NGUI_Node>();
		node.Depth = 21;
		spritePoolMemberList.RemoveAt(0);
		node.gameObject.SetActive(true);
		node.SpriteName = WarriorUISlotProperty.GetWarriorSpriteNameFromElement(type, starLevel);
		node.transform.position = pos;


		ingredientWarriorTranList.Add(node.transform);

	}

	void InitializePool(){

		spritePoolMemberList.Clear();

		for(int i = 0; i < spritePool.childCount ;i++)
		{
			spritePoolMemberList.Add(spritePool.GetChild(i));
			spritePoolMemberList[i].ResetTransformation();
			spritePoolMemberList[i].gameObject.SetActive(false);
		}
	}

	public void DoAnimateFusion(){

		//ingredientWarriorTranList อาจจะน้อยกว่า locator พอ
		for(int i = 0; i < locators.Length && i < ingredientWarriorTranList.Count; i++){

			AddScaleingEffect(ingredientWarriorTranList[i]);

			DroneMoverManager.DroneObject  drone = new DroneMoverManager.DroneObject(ingredientWarriorTranList[i],baseLocator, Random.Range(250f, 350f) , 0, null, false);
			drone.GenerateSeed(0.1f, 0.8f);
			drone.reachTargetDelegate = (tag) => {
				ingredientWarriorTranList.Remove(drone.tran);
				drone.tran.gameObject.SetActive(false);

				StopScaleingEffect(drone.tran);

				if(ingredientWarriorTranList.Count == 0){
					MapSceneSoundController.instance.PlayFanfare("fusion");
					FadeScreenUIContent.Show(95).Flash(Color.white, 0.2f,()=>{

						Hide();
						
						if(finishFusionAnimDelegate != null)
							finishFusionAnimDelegate();
					});
				}

			};
		}

	}

	/// <summary>
	/// The finish delegate toggles the x scale between 0 and 1 every 0.1 s: x 1 eases to 0, then 0
	/// eases back to 1. Keeping the delegate makes the flip repeat, and calling it once starts the
	/// loop.
	/// </summary>
	void AddScaleingEffect(Transform tran){
		NGUI_Node node = tran.GetOrAddComponent<NGUI_Node>();


		node.scaleAction.isClearDelegateAfterFinish = false;
		node.scaleAction.finishEasingDelegate = () => {
			Vector3 scale = Vector3.one;
			if(tran.localScale.x > 0.5f){
				scale.x = 0;
			}
			node.scaleAction.Easing(scale, 0.1f);
		};
		node.scaleAction.finishEasingDelegate();
	}

	void StopScaleingEffect(Transform tran){
		NGUI_Node node = tran.GetOrAddComponent<NGUI_Node>();

		node.scaleAction.StopEasing();

	}

	/// <summary>
	/// The ring starts at rest and damps toward -400 about z.
	/// </summary>
	void AddRotateEffect(Transform tran){
		Jalratra_RotateForever rotateForever = tran.GetOrAddComponent<Jalratra_RotateForever>();
		
		rotateForever.rotateSpeed 	= Vector3.zero;
		rotateForever.damping 		= 0.5f;
		rotateForever.targetSpeed 	= Vector3.forward * -400;
	}

	void StopRotateEffect(Transform tran){
		Jalratra_RotateForever rotateForever = tran.GetOrAddComponent<Jalratra_RotateForever>();

		rotateForever.damping 		= 0;
		rotateForever.rotateSpeed 	= Vector3.zero;
	}

	public void MoveWarriorToSacrificeSlots(){

		AddRotateEffect(ringParent);
		particleObject.SetActive(true);

		// The two backgrounds fade in over 0.5 s and 1 s.
		bgs[0].alphaAction.Easing(0f,1f, 0.5f);
		bgs[1].alphaAction.Easing(0f,1f, 1f);

		for(int i = 0; i < locators.Length && i < ingredientWarriorTranList.Count; i++){
			
			PositionEasing positionEasing 	= ingredientWarriorTranList[i].GetOrAddComponent<PositionEasing>();
			
			positionEasing.Easing(locators[i].localPosition, 1f, EasingType.EaseOutQuad);
		}
		
		// Without a base warrior, the ingredients stop at their slots and DoAnimateFusion is never
		// started.
		if(baseWarriorTran == null)
			return;
		PositionEasing positionEasing2 	= baseWarriorTran.GetOrAddComponent<PositionEasing>();
		
		positionEasing2.Easing(baseLocator.localPosition, 1f, EasingType.EaseOutQuad);

		positionEasing2.finishEasingDelegate = () => {
			TimerAlarm.LazyTimer(0.5f, ()=>{
				DoAnimateFusion();
			});
		};

	}

	/// <summary>
	/// Returns every pooled sprite to inactive and clears both warrior references, so each Show
	/// starts with an empty scene.
	/// </summary>
	void Reset(){

		bgs[0].Alpha = 0;
		bgs[1].Alpha = 0;

		baseWarriorTran = null;
		ingredientWarriorTranList.Clear();
		InitializePool();

		StopRotateEffect(ringParent);
		particleObject.SetActive(false);
	}

	void Initialize(){
		locators = locatorGroup.GetSortedChildsTransformArray();
	}

	void Awake(){
		Initialize();
		Reset();
	}

	void Start () {

	}

}
