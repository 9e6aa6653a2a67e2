/*
 * Keeps a static reference to the latest instance, which shows Rama's dying effect. Activating
 * spawns the particle prefab under particleOBJ and schedules deactivation just after the particle
 * system's duration.
 */
using UnityEngine;

public class RamaDyingParticle : MonoBehaviour {

	public static RamaDyingParticle instance;
	public GameObject particleOBJ;
	public GameObject particlePrefab;

	const float delayOffest = 0.1f;

	GameObject cacheParticleObject;
	void Awake()
	{
		instance = this;
		particleOBJ.SetActive (false);
	}
	public void SetParticleActive(bool _isActive)
	{
		particleOBJ.SetActive (_isActive);

		if (_isActive == true) 
		{
			GameObject _particleInstance = (GameObject)Instantiate(particlePrefab,particleOBJ.transform.position,  Quaternion.identity);
			cacheParticleObject = _particleInstance;
			// Whichever comes first removes the instance: this 2.5 s destroy, or
			// DeActivateAfterFinish at duration plus 0.1 s.
			Destroy (_particleInstance, 2.5f);
			_particleInstance.transform.parent = particleOBJ.transform;
			float _particleDuration = _particleInstance.GetComponent<ParticleSystem>().duration;

			this.Invoke ("DeActivateAfterFinish", _particleDuration + delayOffest);
		}
	}

	public void DeActivateAfterFinish()
	{
		Destroy (cacheParticleObject);
		SetParticleActive (false);
	}
}
