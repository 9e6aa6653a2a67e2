using UnityEngine;

/// <summary>
/// The star row of a warrior node. RepositionStars shows the first amount stars and centres them
/// on the holder, spacing apart.
/// </summary>
public class WarriorNodeStarHolder : MonoBehaviour
{
	public NGUI_Node[] stars;
	public float spacing = 14f;

	public void RepositionStars(int amount)
	{
		if (stars == null) return;
		int shown = Mathf.Clamp(amount, 0, stars.Length);
		float left = -(shown - 1) * spacing * 0.5f;
		for (int i = 0; i < stars.Length; i++)
		{
			bool isShown = i < shown;
			stars[i].gameObject.SetActive(isShown);
			if (isShown)
			{
				Vector3 pos = stars[i].transform.localPosition;
				stars[i].transform.localPosition = new Vector3(left + i * spacing, pos.y, pos.z);
			}
		}
	}
}
