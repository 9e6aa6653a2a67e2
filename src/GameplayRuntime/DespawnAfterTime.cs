using System.Collections;
using UnityEngine;

/// <summary>
/// Returns a pooled effect to the pool despawnTime seconds after StartCountdown.
/// </summary>
public class DespawnAfterTime : MonoBehaviour {

	public float despawnTime = 1f;

	public void StartCountdown() {
		StopCoroutine("Countdown");
		StartCoroutine("Countdown");
	}

	IEnumerator Countdown() {
		yield return new WaitForSeconds(despawnTime);
		PoolManager.GetInstance().DespawnObject(GetComponent<PoolObject>());
	}
}
