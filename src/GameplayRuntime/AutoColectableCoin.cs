using UnityEngine;

/// <summary>
/// Marker component of the coin magnet on the hero; the magnet itself is Coin.AutoCollectCoins.
/// </summary>
public class AutoColectableCoin : MonoBehaviour {
}
