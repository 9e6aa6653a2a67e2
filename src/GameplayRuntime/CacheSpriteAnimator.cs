using UnityEngine;

/// <summary>
/// Scene object holding the minion skins (one texture per Enemy.EnemyColour, in that order); its
/// scale is the scale every minion spawns with.
/// </summary>
public class CacheSpriteAnimator : MonoBehaviour {

	public static CacheSpriteAnimator instance;

	public Texture[] textures;

	void Awake() {
		instance = this;
	}
}
