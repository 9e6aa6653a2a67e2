using UnityEngine;

/// <summary>
/// Debug overlay: frames per second and the zone's run speed (set by GamePlayMapManager).
/// </summary>
public class Bon_FPS : MonoBehaviour {

	public static string currentZoneSpeed = string.Empty;

	public TextMesh label;

	private float _smoothDeltaTime = 1f / 60f;

	void Update() {
		_smoothDeltaTime = Mathf.Lerp(_smoothDeltaTime, Time.deltaTime, 0.1f);
		if (label != null && _smoothDeltaTime > 0f) {
			label.text = string.Format("{0:0} fps  speed {1}", 1f / _smoothDeltaTime, currentZoneSpeed);
		}
	}
}
