/*
 * Shows and hides dot sprites, the child nodes of this object sorted by
 * GetSortedChildsTransformArray, grouped by level. numberOfNodePerLevel holds cumulative dot
 * counts, so the dots from level a up to level b are the indices table[a] to table[b], end
 * excluded. ShowDot either sets them to full alpha at once or runs AnimateNodeFade, which fades
 * them in one after another. Every public call stops running coroutines first, so a fade in
 * progress can't overwrite the new state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DotLineController2 : MonoBehaviour
{
	NGUI_Node[] dots;

	const float fadeSpeed = 2.0f;

	/// <summary>
	/// Example: ShowDot(1, 3) covers indices 4 to 10.
	/// </summary>
	int[] numberOfNodePerLevel = new int[]{0, 4, 7, 11, 16, 21, 28, 33, 38, 44, 49, 54, 59, 65, 70, 75, 82, 87, 93, 100, 105, 110, 117, 121, 125, 129, 133, 137, 141, 145, 149, 152, 156};


	void Initialize(){
		Transform[] childs = BonExtensionMethods.GetSortedChildsTransformArray(transform);
		dots = new NGUI_Node[childs.Length];

		for(int i = 0; i < childs.Length ; i ++){
			dots[i] = BonExtensionMethods.GetOrAddComponent<NGUI_Node>(childs[i]);
			dots[i].Alpha = 0f;
		}
	}

	void Awake(){
		Initialize();
		HideAllDot();
	}

	// Use this for initialization
	void Start () {
	
	}

	#region -function
	public void ShowDot(int beginLevel, int endLevel, bool animateFade = false, float speed = 10.0f)
	{

		// This stops an earlier fade so that it can't keep changing the alpha values set here.
		StopAllCoroutines();

		if(!animateFade){

			int beginNodeIndex = numberOfNodePerLevel[beginLevel];
			int endNodeIndex = numberOfNodePerLevel[endLevel];
			for(int i = beginNodeIndex ; i < endNodeIndex ; i ++){
				dots[i].Alpha = 1;
			}

		}else{
			StartCoroutine(AnimateNodeFade(beginLevel, endLevel, speed));
		}
	
	}

	/// <summary>
	/// A new dot joins the fade list each time tickPos reaches 1, which happens about speed times a
	/// second. Each listed dot gains fadeSpeed alpha per second, fully visible after about 0.5 s.
	/// The dot at table[beginLevel] is always faded, even when both levels are equal.
	/// </summary>
	IEnumerator AnimateNodeFade(int beginLevel, int endLevel, float speed = 10.0f){

		int beginNodeIndex = numberOfNodePerLevel[beginLevel];
		int endNodeIndex = numberOfNodePerLevel[endLevel];
		HideDot(beginLevel, endLevel, true);

		int runIndex = beginNodeIndex;
		float tickPos = 0f;

		var fillNodeList = new List<NGUI_Node>() { dots[runIndex++] }; 

		while(fillNodeList.Count > 0 || runIndex < endNodeIndex){

			if(runIndex < endNodeIndex){
				tickPos += Time.deltaTime * speed;
				if(tickPos  >= 1f){
					fillNodeList.Add(dots[runIndex++]);
					tickPos = 0;
				}
			}

			for(int i = 0 ; i < fillNodeList.Count; i++){
				fillNodeList[i].Alpha += Time.deltaTime * fadeSpeed;
				if(fillNodeList[i].Alpha >= 1f){
					fillNodeList.RemoveAt(i--);
				}
			}

			yield return null;
		}

		print (runIndex);

	}

	public void HideDot(int beginLevel, int endLevel, bool isRunInCoroutine = false){
		// AnimateNodeFade calls this with isRunInCoroutine set, so it does not stop its own
		// coroutine.
		if(!isRunInCoroutine)StopAllCoroutines();
		int beginNodeIndex = numberOfNodePerLevel[beginLevel];
		// The end is exclusive, as in ShowDot.
		int endNodeIndex = numberOfNodePerLevel[endLevel];

		for(int i = beginNodeIndex ; i < endNodeIndex ; i ++){
			dots[i].Alpha = 0;
		}
	}

	public void HideAllDot(){
		StopAllCoroutines();
		for(int i = 0; i < dots.Length; i++){
			dots[i].Alpha = 0;
		}
	}

	public void ShowAllDot(){
		StopAllCoroutines();
		for(int i = 0; i < dots.Length; i++){
			dots[i].Alpha = 1;
		}
	}

	#endregion



}
