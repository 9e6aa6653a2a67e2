/*
 * Moves a pooled fireball straight down. StartMove sets its horizontal position and starts a
 * coroutine that moves it down on every frame the game is not paused. While it moves, the fireball
 * is listed with the animator freezer, and Hide takes it off that list and turns its animator,
 * collider and renderer off. Show turns them back on and stops any earlier movement, so StartMove
 * has to be called after Show.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Animator))]
[RequireComponent (typeof(Collider))]
[RequireComponent (typeof(SpriteRenderer))]
public class FireballMover : PoolObject {

    public const float PARAM_FIREBALL_START_POSITION_Y = 10f;
    public const float PARAM_FIREBALL_WORKSHOP_START_POSITION_Y = 19f;

    private const float PARAM_GAMEPLAY_METEOR_END_POSITION_Y = -7f;
    private const float PARAM_METEOR_END_POSITION_Y = -34f;
    private const float PARAM_METEOR_WORKSHOP_END_POSITION_Y = -26f;

    private const float PARAM_METEOR_SPEED_ADJUST = 0.22222222f;

    public float fireballSpeed;

    Animator _animator;
    Collider _collider;
    SpriteRenderer _spriteRenderer;


    void Start() {
        _animator = GetComponent<Animator>();
        _collider = GetComponent<Collider>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public override void Hide() {
        // The components are fetched here in case the pool hides the object before Start has run.
        if(_animator == null) {
            _animator = GetComponent<Animator>();
        }

        if(_collider == null) {
            _collider = GetComponent<Collider>();
        }

        if(_spriteRenderer == null) {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if(AnimatorFreezer.controller != null) {
            AnimatorFreezer.controller.freezeAbleObject.Remove(gameObject);
        }

        _animator.enabled = false;
        _collider.enabled = false;
        _spriteRenderer.enabled = false;
    }

    public override void Show() {
        _animator.enabled = true;
        _collider.enabled = true;
        _spriteRenderer.enabled = true;
        // The fireball stays still until StartMove is called.
        StopCoroutine("MoveSingleFireball");
    }

    public void StartMove(float horizontalPosition) {
        // Only x changes; y and z are kept, so the drop starts from the current height.
        CachedTransform.localPosition = new Vector3(horizontalPosition, CachedTransform.localPosition.y, CachedTransform.localPosition.z);
        StartCoroutine("MoveSingleFireball");
    }

    IEnumerator MoveSingleFireball() {
        if(AnimatorFreezer.controller != null) {
            AnimatorFreezer.controller.freezeAbleObject.Add(gameObject);
        }
        
        while(true) {
            if(!GamePlayMapManager.GAME_PAUSED) {
                // Lerping from p toward p + down by speed*deltaTime moves the fireball down
                // speed*deltaTime units. With speed 4 and a 0.02 s frame that is 0.08 units. Lerp
                // clamps its factor at 1, so it never moves more than 1 unit in a frame.
                CachedTransform.localPosition = Vector3.Lerp(CachedTransform.localPosition, CachedTransform.localPosition + Vector3.down, fireballSpeed * Time.deltaTime);
            }
            // The loop never ends by itself and runs until Show or StopCoroutine stops it.
            yield return new WaitForEndOfFrame();
        }
    }

}
