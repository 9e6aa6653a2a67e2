/*
 * Hides and shows a pooled object by switching its listed animators, sprite renderers, particle
 * systems and child objects on or off, and can despawn it on a timer. Show runs on every OnEnable
 * and restarts the CheckIfAlive timer, and Hide stops that timer before switching everything off.
 * A DespawnDelay of zero or less turns the timer off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// - PoolObject advance ver.1.1 -
/// Add enable toggle for scripts / spriteRenderers / particle/ gameobjects
/// </summary>
public class AdvancePoolObject : PoolObject {

    public Animator[] animators;
    public SpriteRenderer[] spriteRenderers;
    public ParticleSystem[] particleSystems;
    public GameObject[] gameObjects;
    public float DespawnDelay;

    void OnEnable(){
        Show();
    }

    /// <summary>
    /// IsSpawned and DespawnDelay are read once when the coroutine starts. For example, a delay of
    /// 2 returns the object to the pool 2 seconds after Show.
    /// </summary>
    IEnumerator CheckIfAlive(){
        if(IsSpawned && DespawnDelay > 0f){
            yield return new WaitForSeconds(DespawnDelay);

            PoolManager.DespawnObject(this);
        }
        
    }

    public override void Hide() {
        // Stopping the timer first means a hidden object cannot despawn itself later from an
        // earlier Show.
        StopCoroutine("CheckIfAlive");

        foreach(var animator in animators)
            animator.enabled = false;

        foreach(var spriteRenderer in spriteRenderers)
            spriteRenderer.enabled = false;
            
        foreach(var particleSystem in particleSystems){            
            // Clear comes before Stop so that live particles vanish at once instead of playing
            // out.
            particleSystem.Clear();
            particleSystem.Stop();
        }
            
        foreach(var gameObject in gameObjects)
            gameObject.SetActive(false);
    }

    public override void Show() {
        foreach(var animator in animators)
            animator.enabled = true;

        foreach(var spriteRenderer in spriteRenderers)
            spriteRenderer.enabled = true;
            
        foreach(var particleSystem in particleSystems){            
            // Only stopped systems are played, so a system that is already running is not
            // restarted.
            if(particleSystem.isStopped)
                particleSystem.Play();
        }
            
        foreach(var gameObject in gameObjects)
            gameObject.SetActive(true);

        // The timer is stopped and then started so that only one is ever running. Both calls use
        // the string form, which matches how the timer is started.
        StopCoroutine("CheckIfAlive");
        StartCoroutine("CheckIfAlive");
    }    
}
