/*
 * Moves a group of summoned enemies down the local y axis once EnabledColliderEnemy gives them
 * health. It puts them back at the start position when its trigger meets a collider tagged
 * resetterTag or when HideMinion runs. Start records the origin and leaves the mover stopped with
 * its collider off.
 */
using System.Collections.Generic;

using UnityEngine;


[RequireComponent (typeof(Collider2D))]
public class SummonObjectMover : GarnoviaMonoBehaviour {
	public List<SummonedEnemy> listSummonEnemy = new List<SummonedEnemy>();
	public bool isStopMoving;
	public string resetterTag;
	public float moveSpeed = 0.85f;
	Vector3 originPosMover;

	Collider2D boxCollider2D;

	void Start () {
		originPosMover = transform.localPosition;
		isStopMoving = true;
		boxCollider2D = GetComponent<Collider2D>();
		boxCollider2D.enabled = false;
	}

	public void AnimateMinion()
	{
		foreach (SummonedEnemy s in listSummonEnemy) {
			s.Spawn();
			s.StartAnimate();
		}
	}

	public void Reset()
	{
		transform.localPosition = originPosMover;
		isStopMoving = true;	
		boxCollider2D.enabled = false;
	}

	void Update () {
		if (isStopMoving || GamePlayMapManager.GAME_PAUSED) return;
		// A lerp toward one unit lower with t = 0.85 × smoothDeltaTime moves about 0.85 × dt per
		// frame, for example 0.017 units at 50 fps.
		transform.localPosition = Vector3.Lerp(transform.localPosition,transform.localPosition+Vector3.down,0.85f*Time.smoothDeltaTime);
	}

	void OnTriggerEnter2D(Collider2D _collider){
		if(_collider.tag.Equals(resetterTag)) {
			Reset();
		}
	}
	public void EnabledColliderEnemy(int healthPoint){
		boxCollider2D.enabled = true;
		isStopMoving = false;
		foreach(SummonedEnemy _enemy in listSummonEnemy){
			_enemy.hp = healthPoint;
			_enemy._base_hp = healthPoint;
			_enemy.EnabledComponent();
		}
	}

	public void HideMinion(Transform _father)
	{
		for (int i = 0; i < listSummonEnemy.Count; i++) {
			// Only minions with hp above zero are hidden, and Reset then stops the mover and
			// disables its collider.
			if (listSummonEnemy[i].hp > 0)
			{
				listSummonEnemy[i].HideMinion(_father);
			}
		}
		Reset();
	}


}
