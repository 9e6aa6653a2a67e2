/*
 * Stretches and rotates its own transform into a segment between two locator transforms, using
 * their local positions. It runs at Start and also in edit mode, and UpdateLine can be called
 * again after a locator moves.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NG_LineController : MonoBehaviour {

	public bool				reposition;
	public Transform		startLocator;
	public Transform		endLocator;
	
	Transform				line;
		
	protected void Awake () {
		line		= transform;
	}
	
	protected void Start () {
		UpdateLine();
	}
	
	public void UpdateLine(){
		if(startLocator == null)
			return;
		
		if(endLocator == null)
			return;

		if(line == null)
			return;
			
		// Atan only gives -90 to 90 degrees, which is enough because a segment looks the same
		// turned by 180 degrees. Equal x values give an infinite slope, so Atan returns ±90.
		float angle 		= Mathf.Atan((endLocator.localPosition.y - startLocator.localPosition.y)/(endLocator.localPosition.x - startLocator.localPosition.x)) *180/Mathf.PI;
		
		// The midpoint becomes the centre, so the object's sprite or mesh is expected to be
		// centred on its pivot.
		Vector3 newPos 		= new Vector3((endLocator.localPosition.x + startLocator.localPosition.x)*0.5f, 
		                                  (endLocator.localPosition.y + startLocator.localPosition.y)*0.5f,
		                                  line.transform.localPosition.z);
		
		Vector3 newScale	= line.transform.localScale;
		
		// The x scale is set to the locator distance, so the object's unscaled width should be one
		// unit for the line to reach both ends.
		newScale.x 			= Vector3.Distance(endLocator.localPosition, startLocator.localPosition);
		
		line.transform.localPosition	= newPos;
		
		line.transform.localEulerAngles	= Vector3.forward * angle;
		
		line.transform.localScale	= newScale;
	}

}
