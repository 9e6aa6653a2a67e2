/*
 * Makes an object jump back and forth between its starting local position and a position shifted
 * by offset, switching every duration seconds with no motion in between.
 */
using UnityEngine;

public class NG_DugdigAnimation : MonoBehaviour {
	/// <summary>
	/// initPos is captured in Awake, so any later move of the object is overwritten at the next
	/// switch.
	/// </summary>
	Vector3 			initPos = Vector3.zero;		
	
	bool 				direction = true;
	
	public bool			isHorAxis;
	public bool			isVerAxis;
	
	public float		offset;
	
	public float		duration	= 1f;
	float 				timePos;
	
	public bool 		isPositive 	= true;
	
	
	// Use this for initialization
	protected void Awake () {
		
		initPos = transform.localPosition;
		
		
	}
	
	protected void Start () {
				
	}
	
	
	// Update is called once per frame
	protected void Update () {
		
		timePos += Time.deltaTime;
		
		if(timePos >= duration){
			
			timePos = 0f;
			
			// direction starts true, so the first switch after one duration moves to the offset
			// spot: with offset 10, isHorAxis set and isPositive false, x becomes initPos.x - 10,
			// then returns to initPos after the next duration.
			direction = !direction;
			
			if(direction){
				transform.localPosition	= initPos;
			}
			else{
				Vector3 targetPos = initPos;
				
				if(isHorAxis)
					targetPos.x	+= isPositive ? offset : -offset;

				
				if(isVerAxis)
					targetPos.y	+= isPositive ? offset : -offset;
				
				transform.localPosition	= targetPos;
			}				
		} 
	}
	
	
}
