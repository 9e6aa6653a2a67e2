/*
 * Scrolls one material's texture offset each frame; the offset keeps growing while paused but is
 * applied only when visible and unpaused.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {
	public int materialIndex;
	public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
	public string textureName = "_MainTex";

	Vector2 uvOffset = Vector2.zero;

	void LateUpdate() 
	{
		uvOffset += (uvAnimationRate * Time.smoothDeltaTime);
		if (renderer.enabled && !GamePlayMapManager.GAME_PAUSED) {
			renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
}
