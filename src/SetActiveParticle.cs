/*
 * Plays and emits the listed particle systems only while this object's renderer is visible to a
 * camera, and stops them otherwise.
 */
using UnityEngine;

public class SetActiveParticle : MonoBehaviour {

	public ParticleSystem[] particle;

	void OnBecameVisible() {
		for(int i=0;i<particle.Length;i++){
			particle[i].Play ();
			particle[i].enableEmission = true;
		}
	}

	void OnBecameInvisible() {
		for(int i=0;i<particle.Length;i++){
			particle[i].enableEmission = false;
			particle[i].Stop ();
		}
	}
}
