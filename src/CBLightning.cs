/*
 * Pooled lightning beam that stretches a LineRenderer from a spawn transform to a target, flickers
 * it and then deals damage. Init(spawn, to, damage) stores the endpoints and starts the Fx
 * coroutine. FixedUpdate keeps both line points on the moving transforms, and it despawns the beam
 * early if the target's Enemy is inactive or the target sits more than 10 units above the spawn.
 * Fx toggles visibility in 0.05 s steps, spawns hitFX on the target at the second step, and about
 * 0.25 s in calls GetHit with the Wind element.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CBLightning : PoolObject
{
	private LineRenderer line;
	public WarriorType bulletType;
	
	private Transform _spawn;
	private Transform _target;
	private float _damage;

	public PoolObject hitFX;
	
	public override void Init() {
		base.Init();
		line = GetComponent<LineRenderer>();
	}
	
	public override void Hide()
	{
		// Hide can run before Init has cached the LineRenderer, so it is fetched here on demand.
		if (line == null) {
			line = GetComponent<LineRenderer>();
		}
		line.renderer.enabled = false;
		enabled = false;
	}
	
	public override void Show()
	{
	}

	protected virtual void SpawnFX(Vector3 position, Quaternion rotation, bool isNoParent)
	{
		GameObject tmp = PoolManager.SpawnObject(hitFX, position, rotation);
		if (isNoParent) {
			tmp.transform.parent = null;
		}
	}

	/// <summary>
	/// Relies on the parameterless Init having cached line; pooled instances reuse this to
	/// retarget.
	/// </summary>
	public void Init(Transform spawn, Transform to, float damage){
		
		_spawn = spawn;
		_target = to;
		_damage = damage;
		
		line.renderer.enabled = true;
		enabled = true;
		
		// Points are set at once so the first frame does not draw the positions left over from a
		// previous use.
		if(_spawn && _target){
			line.SetPosition(0, _spawn.position);
			line.SetPosition(1, _target.position);
		}
		
		StartCoroutine("Fx");
	}
	
	private void FixedUpdate() {
		if(_target == null || _spawn == null) return;
		
		var enemyScript = _target.gameObject.GetComponent<Enemy>();
		if(enemyScript != null && !enemyScript.isActive && enabled)
		{
			StopCoroutine("Fx");
			line.renderer.enabled = false;
			Hide();
			PoolManager.DespawnObject(this);
			return;
		}
		
		float y_pos = _target.position.y;
		
		// Example: spawn at y 0 and target at y 10.5 gives 0.5 > 0, so the beam is dropped without
		// dealing damage.
		if(y_pos - 10 > _spawn.position.y)
		{
			StopCoroutine("Fx");
			line.renderer.enabled = false;
			Hide();
			PoolManager.DespawnObject(this);
			return;
		}
		
		if(!IsSpawned) return;
		
		if(_spawn && _target){
			line.SetPosition(0, _spawn.position);
			line.SetPosition(1, _target.position);
		}
	}
	
	IEnumerator Fx()
	{
		line.renderer.enabled = true;
		yield return new WaitForSeconds(.05f);
		line.renderer.enabled = false;
		yield return new WaitForSeconds(.05f);
		line.renderer.enabled = true;
		SpawnFX(_target.position, _target.rotation, false);
		yield return new WaitForSeconds(.05f);
		line.renderer.enabled = false;
		yield return new WaitForSeconds(.05f);
		line.renderer.enabled = true;
		yield return new WaitForSeconds(.05f);
		
		// The beam is despawned here only when the target carries an IGetHitHandler.
		IGetHitHandler _getHitHandler = _target.GetComponent(typeof(IGetHitHandler)) as IGetHitHandler;
		if (_getHitHandler != null) {
			_getHitHandler.GetHit(_damage, Element.Wind, Debuff.None, (AttackerType)bulletType);
			
			if(!GamePlayMapManager.IS_IN_BOOST_MODE)
				MasterAudio.PlaySound("Lightning"); 
			
			PoolManager.DespawnObject(this);	
		}
	}
}
