/*
 * Shows pickup text, lifts it one unit along a Hermite curve, then destroys the object; Init must
 * run after Awake.
 */
using UnityEngine;
using System.Collections;

public class pickupFx : MonoBehaviour {

	TextMesh _textMesh;

	public string text = string.Empty;

	void Awake ()
	{
		_textMesh = GetComponent<TextMesh>();
	}

	public void Init (string text)
	{
		_textMesh.text= text;
		StartCoroutine(MoveTo());
	}

	IEnumerator MoveTo()
	{
		Vector3 start = transform.localPosition;
		Vector3 end = transform.localPosition + Vector3.up;

		float t = 0;

		while(t<1)
		{
			yield return null;
			// t reaches 1 after about 0.6 seconds of smoothed frame time.
			t+= (Time.smoothDeltaTime/0.6f);
			transform.localPosition = new Vector3(Mathfx.Hermite(start.x,end.x,t),Mathfx.Hermite(start.y,end.y,t),end.z);
		}
		transform.localPosition = end;

		Destroy(gameObject);
	}
}
