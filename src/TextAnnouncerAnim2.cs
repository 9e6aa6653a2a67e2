/*
 * Floats a "+amount" coin label up from a given position while fading it, and each Show restarts
 * the motion from the new spot.
 */
using UnityEngine;
using System.Collections;

public class TextAnnouncerAnim2 : MonoBehaviour 
{
	public UILabel label;
	
	float height = 70;
	float damping = 2;
	
	public TextAnnouncerAnim2()
	{
	}
	
	public void Show (int coinAmount, Vector3 pos)
	{
		// 바이킹은 UI가 잘리지만 UI 갯수를 늘리기 귀찮으니
		// 그냥 무시하는게 나을듯. 시간낭비
		pos.x = Mathf.Clamp(pos.x, -135, 135);
		this.label.text = "+" + Bon_Utility.GetCommaTextFromNumber(coinAmount);
		this.label.transform.localPosition = pos;
		
		StopAllCoroutines();
		StartCoroutine(Animate());
	}
	
	IEnumerator Animate() {
		Vector3 targetPos = this.label.transform.localPosition + Vector3.up * height;
		Color color = Color.white;
		
		// Each frame closes a fixed share (damping × deltaTime) of the remaining gap, so 70 units
		// shrink below 1 in about ln(70)/2 ≈ 2.1 s. Alpha drops 0.75 per second, so it already
		// reaches zero near 1.3 s.
		while(Mathf.Abs(targetPos.y - this.label.transform.localPosition.y) > 1) {
			this.label.transform.localPosition = Vector3.Lerp(this.label.transform.localPosition, targetPos, damping * Time.deltaTime);
			
			this.label.color = color;
			
			color.a -= Time.deltaTime * 0.75f;
			yield return null;
		}

		color.a = 0;
		this.label.color = color;
	}
}
