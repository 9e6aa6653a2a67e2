/*
 * Moves a boss projectile each unpaused frame against its direction vector in local space, scaled
 * by speed and the global boost multiplier. Start sets a random sideways drift and delays the
 * collider by 0.15 s. GetHit destroys it with an effect unless it is indestructible.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour {

	public GameObject fx;
	public bool reflected;
	bool randomDirection = true;

	public float bullet_speed = 4.5f;
	public float horizontal_speed_min = 2.5f;
	public float horizontal_speed_max = 2.5f;
	public bool isDestructable = true;
	Vector3 direction = Vector3.up;

	void Disable() {
		Destroy(gameObject);
	}

	void Start() {
		if(randomDirection) {
			// With equal bounds (2.5 by default) Range returns exactly that value; spawns left of
			// x = -1 get a negative x, and all others get a positive one.
			if(transform.position.x < -1f) direction += new Vector3(Random.Range(-horizontal_speed_max, -horizontal_speed_min), 0, 0);
			else if(transform.position.x > 1f) direction += new Vector3(Random.Range(horizontal_speed_min, horizontal_speed_max), 0, 0);
			else direction += new Vector3(Random.Range(horizontal_speed_min, horizontal_speed_max), 0, 0);
		}
		collider.enabled = false;
		Invoke("EnableCollider", 0.15f);
	}

	void EnableCollider() {
		collider.enabled = true;
	}

	void Update () {
		if(!GamePlayMapManager.GAME_PAUSED) {
			// Bounce with left wall.
			if(transform.position.x < -2f && !reflected) {
				// Flips x only when the motion, which runs opposite to direction times speed,
				// still heads past the wall; reflected limits this to one bounce per bullet.
				if(direction.x >= 0f && bullet_speed > 0) {
					direction = new Vector3(-1f * direction.x, direction.y, direction.z);
					reflected = true;
				}
				else if(direction.x <= 0f && bullet_speed < 0) {
					direction = new Vector3(-1f * direction.x, direction.y, direction.z);
					reflected = true;
				}
			}

			// Bounce with right wall.
			if(transform.position.x > 2f && !reflected) {
				if(direction.x <= 0f && bullet_speed > 0) {
					direction = new Vector3(-1f * direction.x, direction.y, direction.z);
					reflected = true;
				}
				else if(direction.x >= 0f && bullet_speed < 0) {
					direction = new Vector3(-1f * direction.x, direction.y, direction.z);
					reflected = true;
				}
			}

			transform.Translate(-direction * (bullet_speed * GlobalData.BOOST_BULLETS_SPEED_MULTIPLER) * Time.deltaTime, Space.Self);
		}
	}

	public void GetHit() {
		if(!isDestructable) return;
		Instantiate(fx, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
