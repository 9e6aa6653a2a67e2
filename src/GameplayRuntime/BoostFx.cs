using System;
using UnityEngine;

/// <summary>
/// The smash zone in front of the hero during boost and fever: enemies it touches die, obstacles
/// are cleared. When the boost ends the remaining enemies around it are removed.
/// </summary>
public class BoostFx : MonoBehaviour {

	private const float PARAM_CLEAR_RADIUS = 7f;

	private Collider _collider;

	void Awake() {
		_collider = GetComponent<Collider>();
	}

	void OnEnable() {
		if (_collider != null) {
			_collider.enabled = true;
		}
	}

	void OnTriggerEnter(Collider other) {
		switch (other.name) {
			case "enemy":
			case "enemy(Clone)":
				other.SendMessage("GetHit", new DamageData(9999999f, Element.None, Debuff.None), SendMessageOptions.DontRequireReceiver);
				break;
			case "obstacle":
			case "obstacle(Clone)":
				PoolObject obstacle = other.GetComponent<PoolObject>();
				if (obstacle != null) {
					PoolManager.GetInstance().DespawnObject(obstacle);
				}
				break;
		}
	}

	public void DisableCollider() {
		if (_collider != null) {
			_collider.enabled = false;
		}
	}

	public void DestroyEnemyUponBoostEnd(Action onDone) {
		Collider[] nearby = Physics.OverlapSphere(transform.position, PARAM_CLEAR_RADIUS);
		foreach (Collider other in nearby) {
			if (other.name == "enemy(Clone)") {
				other.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (onDone != null) {
			onDone();
		}
	}
}
