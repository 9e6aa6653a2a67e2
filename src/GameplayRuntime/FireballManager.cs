using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SequenceSystem;

/// <summary>
/// Meteors of the run and the boss's fireball volleys. A meteor is announced by the blinking
/// meteor icon of GamePlayEventsUI, which follows the hero for the warning time; the meteor then
/// falls (FireballMover) in the icon's lane. Fireballs are despawned once they are below the hero.
/// </summary>
public class FireballManager : MonoBehaviour {

	/// <summary>
	/// Length of the icon's blink (GamePlayEventsUI.BlinkingMeteorIcon).
	/// </summary>
	private const float PARAM_WARNING_TIME = 1.6f;
	private const float PARAM_END_POSITION_Y = -7f;

	public static FireballManager instance;

	/// <summary>
	/// Pooled fireball prefab (FireballMover, tagged "Meteror").
	/// </summary>
	public PoolObject fireballPrefab;

	private List<FireballMover> _fireballs = new List<FireballMover>();

	void Awake() {
		instance = this;
	}

	void Update() {
		if (PlayerController.instance == null) {
			return;
		}
		float bottom = PlayerController.instance.transform.position.y + PARAM_END_POSITION_Y;
		for (int i = _fireballs.Count - 1; i >= 0; i--) {
			FireballMover fireball = _fireballs[i];
			if (!fireball.IsSpawned) {
				_fireballs.RemoveAt(i);
			} else if (fireball.transform.position.y < bottom) {
				_fireballs.RemoveAt(i);
				PoolManager.GetInstance().DespawnObject(fireball);
			}
		}
	}

	/// <summary>
	/// Despawns the fireball once it has fallen below the hero.
	/// </summary>
	public void Track(FireballMover fireball) {
		if (!_fireballs.Contains(fireball)) {
			_fireballs.Add(fireball);
		}
	}

	public void SpawnMeteor() {
		if (!GlobalData.IS_FIREBALL_ACTIVATED || GamePlayMapManager.IS_IN_BOOST_MODE) {
			return;
		}
		StopCoroutine("MeteorWarning");
		StartCoroutine("MeteorWarning");
	}

	IEnumerator MeteorWarning() {
		GamePlayEventsUI ui = GamePlayEventsUI.instance;
		Transform hero = PlayerController.instance.transform;
		ui.ShowMeteorPositonIcon(hero.position.x);

		float timer = 0f;
		while (timer < PARAM_WARNING_TIME) {
			if (!GamePlayMapManager.GAME_PAUSED) {
				timer += Time.deltaTime;
				ui.UpdateMeteorPositonIcon(hero.position.x);
			}
			yield return null;
		}

		GamePlayMapManager map = GamePlayMapManager.instance;
		FireballDataLoader.Fireball data = FireballDataLoader.Instance.fireball[map.CurrentWorld.fireball[map.CurrentZone]];
		FireballMover fireball = Spawn(new Vector3(ui.GetMeteorPositonIcon().x, hero.position.y + FireballMover.PARAM_FIREBALL_START_POSITION_Y, 0f));
		// Crosses from the top of the screen to below the hero in the table's vertical duration.
		fireball.fireballSpeed = (FireballMover.PARAM_FIREBALL_START_POSITION_Y - PARAM_END_POSITION_Y) / Mathf.Max(0.1f, data.moveDuration);
		fireball.StartMove(fireball.transform.position.x);
	}

	/// <summary>
	/// The boss's volley: after the delay (and the optional blinking warning) every fireball of
	/// the list starts at once, each from a random x in its spawn range towards a random x in its
	/// target range, crossing the screen in travelTime. Returns at once.
	/// </summary>
	public void SpawnBossFireball(SpawnFireball action) {
		StartCoroutine(BossVolley(action));
	}

	IEnumerator BossVolley(SpawnFireball action) {
		int count = action.fireballProperties.Length;
		float[] from = new float[count];
		float[] to = new float[count];
		for (int i = 0; i < count; i++) {
			from[i] = Random.Range(action.fireballProperties[i].minSpawningPosition, action.fireballProperties[i].maxSpawningPosition);
			to[i] = Random.Range(action.fireballProperties[i].minTargetPosition, action.fireballProperties[i].maxTargetPosition);
		}

		yield return new WaitForSeconds(action.delayBeforeSpawn);
		if (action.isShowWarning && count > 0) {
			yield return new WaitForSeconds(action.warningDelay);
			SpriteRenderer icon = GamePlayEventsUI.instance.meteorIcon;
			icon.transform.position = new Vector3(to[0], icon.transform.position.y, icon.transform.position.z);
			float interval = Mathf.Max(0.05f, action.blinkingInterval);
			for (float t = 0f; t < action.warningTime; t += interval) {
				icon.enabled = !icon.enabled;
				yield return new WaitForSeconds(interval);
			}
			icon.enabled = false;
		}

		for (int i = 0; i < count; i++) {
			StartCoroutine(MoveBossFireball(from[i], to[i], action.travelTime));
		}
	}

	IEnumerator MoveBossFireball(float fromX, float toX, float travelTime) {
		Transform hero = PlayerController.instance.transform;
		FireballMover fireball = Spawn(new Vector3(fromX, hero.position.y + FireballMover.PARAM_FIREBALL_START_POSITION_Y, 0f));
		float timer = 0f;
		while (timer < 1f && fireball.IsSpawned) {
			if (!GamePlayMapManager.GAME_PAUSED) {
				timer += Time.deltaTime / Mathf.Max(0.1f, travelTime);
				float y = Mathf.Lerp(FireballMover.PARAM_FIREBALL_START_POSITION_Y, PARAM_END_POSITION_Y, timer);
				fireball.transform.position = new Vector3(Mathf.Lerp(fromX, toX, timer), hero.position.y + y, 0f);
			}
			yield return null;
		}
		if (fireball.IsSpawned) {
			PoolManager.GetInstance().DespawnObject(fireball);
		}
	}

	FireballMover Spawn(Vector3 position) {
		GameObject spawned = PoolManager.GetInstance().SpawnObject(fireballPrefab, position, Quaternion.identity);
		spawned.transform.parent = null;
		FireballMover fireball = spawned.GetComponent<FireballMover>();
		Track(fireball);
		return fireball;
	}

	/// <summary>
	/// Death, boost and fever: pending meteors are cancelled, the icon hidden and every fireball
	/// removed.
	/// </summary>
	public void DisableFireball() {
		StopAllCoroutines();
		if (GamePlayEventsUI.instance != null) {
			GamePlayEventsUI.instance.HideMeteorIcon();
		}
		for (int i = _fireballs.Count - 1; i >= 0; i--) {
			if (_fireballs[i].IsSpawned) {
				PoolManager.GetInstance().DespawnObject(_fireballs[i]);
			}
		}
		_fireballs.Clear();
	}
}
