using UnityEngine;

/// <summary>
/// Moves a minion down at speed in the boss workshop scenes, where Enemy does not move itself
/// (Enemy sets speed: 0.75 static, 1 normal, 2 backwards, 0 stopped, -2 reversed).
/// </summary>
public class WorkshopObstacleMover : MonoBehaviour {

	public float speed = 1f;

	private bool _isOnWorkshop;

	void Start() {
		_isOnWorkshop = Application.loadedLevelName.Contains("Workshop");
	}

	void Update() {
		if (!_isOnWorkshop || GamePlayMapManager.GAME_PAUSED) {
			return;
		}
		transform.localPosition += Vector3.down * speed * Time.deltaTime;
	}
}
