/*
 * Serializable settings for an effect spawned on a last hit, edited in the Inspector.
 */
using System;

using UnityEngine;

[Serializable]
public class LastHitData
{
	public PoolObject lastEffect;
	public float DespawnDelay;
	public bool IsEffectImmediate;
	public bool IsEffectFollowingPlayer;
	public Vector3 offset;
	public bool isSpawnGhostEffect;
}
