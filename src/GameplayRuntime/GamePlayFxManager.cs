using UnityEngine;

/// <summary>
/// Pickup effects of the run: sparkles at the hero for coins, fever marbles and star-line items,
/// and the floating "+n" text (pickupFx) at a pickup.
/// </summary>
public class GamePlayFxManager : MonoBehaviour {

	public static GamePlayFxManager instance;

	/// <summary>
	/// Pooled effects (self-despawning, e.g. FxBullet).
	/// </summary>
	public PoolObject coinFx;
	public PoolObject feverItemFx;
	public PoolObject starLineItemFx;
	public pickupFx pickupTextFx;

	void Awake() {
		instance = this;
	}

	public void SpawnCoinFx() {
		SpawnAtHero(coinFx);
	}

	public void SpawnFeverItemFx() {
		SpawnAtHero(feverItemFx);
	}

	public void SpawnStarLineItemFx(Transform item) {
		if (starLineItemFx == null) {
			return;
		}
		PoolManager.GetInstance().SpawnObject(starLineItemFx, item.position, Quaternion.identity).transform.parent = null;
	}

	public void SpawnPickupTextFx(string text, Vector3 position) {
		if (pickupTextFx == null) {
			return;
		}
		GameObject fx = Instantiate(pickupTextFx.gameObject, position, Quaternion.identity) as GameObject;
		fx.GetComponent<pickupFx>().Init(text);
	}

	/// <summary>
	/// The effect is parented to the hero so it runs along with him.
	/// </summary>
	void SpawnAtHero(PoolObject fx) {
		if (fx == null || PlayerController.instance == null) {
			return;
		}
		Transform hero = PlayerController.instance.transform;
		PoolManager.GetInstance().SpawnObject(fx, hero.position, Quaternion.identity).transform.parent = hero;
	}
}
