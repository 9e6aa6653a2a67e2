/*
 * Runs the listed snow particle systems only while this object's renderer is visible to a camera,
 * stopping emission otherwise.
 */
using UnityEngine;

public class SetSnowParticle : MonoBehaviour {
    public ParticleSystem[] snowParticle;

    void OnBecameVisible()
    {
        for (int i = 0; i < snowParticle.Length; i++)
        {
            snowParticle[i].Play();
            snowParticle[i].enableEmission = true;
        }
    }

    void OnBecameInvisible()
    {
        for (int i = 0; i < snowParticle.Length; i++)
        {
            snowParticle[i].enableEmission = false;
            snowParticle[i].Stop();
        }
    }
}
