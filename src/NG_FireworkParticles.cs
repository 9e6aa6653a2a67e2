/*
 * Firework and fairy effects drawn from a fixed pool of star-dust children. Each burst takes
 * inactive dusts, gives each a random colour, lifetime and end point, and eases alpha to zero,
 * scale to zero and position outward; the alpha easing's end hides the dust again. A fairy child
 * crosses the screen and sheds two dusts every 0.1 s while active. Each Update hides the whole
 * object once no dust and no fairy is active, and every Emit call first activates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NG_FireworkParticles : MonoBehaviour {

	public static NG_FireworkParticles controller;
	
	Vector3 	initScale;
	
	NGUI_Node 	fairly;
	List<NGUI_Node> starDusts_;
	
	float 		timePos;
	
	/// <summary>
	/// Interval in seconds between the fairy's dust emissions.
	/// </summary>
	float		duration 	=	0.1f;
		
	
	Vector3		beginFairlyPos 	= 	new Vector3(-795, 40);
	Vector3		endFairlyPos 	= 	new Vector3(795, 40);
	Vector3[]	fireworkPos		=	new Vector3[]{
		new Vector3(-425,155),
		new Vector3(7,-120),
		new Vector3(427,36),
	};
	
	// ========= PUBLIC VOIDS ========
	public void EmitHugeFirework(Vector3 position){
		gameObject.SetActive(true);
		// A huge burst asks for 20 dusts spread over 1600 units; when the pool runs out the extra
		// requests are skipped.
		for(int i=0;i<20;i++)
			EmitRadiate(position, 1600f);
	}
	
	public void EmitFirework(Vector3 position){
		gameObject.SetActive(true);
		for(int i=0;i<7;i++)
			EmitRadiate(position);
	}
	
	public void EmitSeqFirework(){
		gameObject.SetActive(true);
		float delayEmit	= 0.3f;
		
		for(int i=0;i<fireworkPos.Length;i++){
			// The loop index is copied so each delayed call uses its own position: the three
			// fireworks fire at 0, 0.3 and 0.6 seconds.
			int index	= i;
			
			TimerAlarm.LazyTimer(index*delayEmit, delegate{
				EmitFirework(fireworkPos[index]);
			}, false);
		}		
	}
	
	public void EmitFairly(){
		gameObject.SetActive(true);
		
		fairly.gameObject.SetActive(true);
		fairly.moveAction.Easing(beginFairlyPos, endFairlyPos, 1f, EasingType.LinearTween);
		// The fairy hides itself when its one-second crossing from x=-795 to x=795 ends, which
		// stops its emissions in FairlyUpdate.
		fairly.moveAction.finishEasingDelegate	= () => {
			fairly.gameObject.SetActive(false);
		};		
	}
	
	public void DeactivateAllStarDust(){
		for(int i=0;i<starDusts.Count;i++){
			// Alpha is reset to one because dusts are hidden at alpha zero after fading out.
			starDusts[i].Alpha = 1f;
			starDusts[i].gameObject.SetActive(false);
		}
	}
	
	// ========= PROPERTY =========
	List<NGUI_Node> starDusts {
		get {
			// The pool is built once from direct children: the child named "Fairly" becomes the
			// fairy and every other child is a star dust. Children added later are never picked
			// up.
			if(starDusts_ == null){	
				starDusts_	= new List<NGUI_Node>();
				
				foreach(Transform child_ in transform){
					NGUI_Node node_	= child_.GetComponent<NGUI_Node>();
					
					if(child_.name == "Fairly"){
						fairly = node_;
					}
					else{
						starDusts_.Add(node_);	
					}
				}
			}
			return starDusts_;
		}
	}
	
	// ========= PRIVATE VOIDS =============
	
	void Emit(Vector3 position){
		
		int i = -1;
		
		for(int index = 0 ; index < starDusts.Count ; index++){
			if (!starDusts[index].gameObject.activeSelf){
				i = index;
				break;
			}
		}
		
		// With no inactive dust available the call does nothing, so bursts shrink quietly under
		// heavy use.
		if(i == -1) return;
		
		NGUI_Node starDust = starDusts[i];
		
		starDust.gameObject.SetActive(true);
		starDust.color	= RandomColor();
		

		float totalTime			= Random.Range(0.1f, 2f);
		float allowRadiusRange	= 250f;
		
		// Random.Range(0, r) - r/2 spreads each axis over [-r/2, r/2]; with r = 250 the dust lands
		// up to 125 units from the start on x and y.
		Vector3 finalPosition	= position + new Vector3(Random.Range(0, allowRadiusRange) - allowRadiusRange * 0.5f, Random.Range(0, allowRadiusRange) - allowRadiusRange * 0.5f);
		
		starDust.alphaAction.Easing(1f, 0f, totalTime, EasingType.LinearTween);
		
		starDust.scaleAction.Easing(initScale, Vector3.zero, totalTime, EasingType.LinearTween);
		starDust.moveAction.Easing(position, finalPosition, totalTime, EasingType.EaseOutQuad);
		
		// Hiding the dust when the alpha easing ends returns it to the pool for the next
		// inactive-slot search.
		starDust.alphaAction.finishEasingDelegate = () => {
			starDust.gameObject.SetActive(false);
		};
	}
	
	void EmitRadiate(Vector3 position, float randRange){
		
		int i = -1;
		
		for(int index = 0 ; index < starDusts.Count ; index++){
			if (!starDusts[index].gameObject.activeSelf){
				i = index;
				break;
			}
		}
		
		if(i == -1) return;
		
		NGUI_Node starDust = starDusts[i];
		
		starDust.gameObject.SetActive(true);
		starDust.color	= RandomColor();
		

		// Radiating dusts live 0.5 to 2 s, longer at the low end than fairy dusts (0.1 to 2 s).
		float totalTime			= Random.Range(0.5f, 2f);
		float allowRadiusRange	= randRange;
		
		Vector3 finalPosition	= position + new Vector3(Random.Range(0, allowRadiusRange) - allowRadiusRange * 0.5f, Random.Range(0, allowRadiusRange) - allowRadiusRange * 0.5f);
		
		starDust.alphaAction.Easing(1f, 0f, totalTime, EasingType.LinearTween);
		
		starDust.scaleAction.Easing(initScale, Vector3.zero, totalTime, EasingType.LinearTween);
		starDust.moveAction.Easing(position, finalPosition, totalTime, EasingType.EaseOutQuad);
		
		starDust.alphaAction.finishEasingDelegate = () => {
			starDust.gameObject.SetActive(false);
		};
	}
	
	void EmitRadiate(Vector3 position){
		// Standard bursts spread over 800 units, so each dust ends at most 400 units from the
		// centre on each axis.
		EmitRadiate(position, 800f);
	}
	
	Color RandomColor(){
		return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
	}
	
	void FairlyUpdate(){
		if(fairly.gameObject.activeSelf){
			timePos += Time.deltaTime;
			
			if(timePos >= duration){
				timePos = 0f;
				
				for(int i=0;i<2;i++){
					Emit(fairly.transform.localPosition);	
				}
			}
		}
	}
	
	void UpdateHideSelf(){
		
		for(int i=0;i<starDusts.Count;i++){
			if(starDusts[i].gameObject.activeSelf){
				return;
			}
		}
		
		// The fairy counts as activity even when no dust is alive, so the object stays on while it
		// crosses.
		if(fairly.gameObject.activeSelf) return;
		
		// Reached only when no star dust and no fairy is active.
		gameObject.SetActive(false);
	}

	protected void Awake(){
		controller	= this;
	}
	
	protected void Start () {
		// This call builds the pool through the starDusts getter, which also sets fairly; the next
		// line depends on that order.
		DeactivateAllStarDust();
		
		fairly.gameObject.SetActive(false);
		
		// Burst dusts start at twice the first dust's scale and shrink to zero, so the pool needs
		// at least one dust child.
		initScale = starDusts[0].transform.localScale * 2f;
		
		gameObject.SetActive(false);
	}
	
	protected void Update () {
		FairlyUpdate();
		UpdateHideSelf();
	}

}
