/*
 * Trigger zone that either wakes up or removes pooled objects, depending on its enable flag and on
 * the entering object's name and tag. Objects without a PoolObject are ignored. An enabling zone
 * turns on the object's Animator, Animation or collider. A disabling zone mostly returns the
 * object to the pool. Enemy clones are handled differently by tag: boss clones only toggle their
 * child Animator, and meteor-tagged clones are despawned in a disabling zone.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour{
	public bool enable;
	
	private PoolManager _poolManager;
	private PoolObject poolObject;
	private Enemy enemy;
	private Animation animation;
	private string type;
	
	void Start(){
		_poolManager = PoolManager.GetInstance();
	}
	
	void OnTriggerEnter( Collider _object ){
		poolObject = _object.GetComponent<PoolObject>();
		if( poolObject == null ) return;
		
		type = _object.name;
		
		// Names are matched exactly, so pooled instances arrive as the "(Clone)" variants; a plain
		// "enemy" object is ignored.
		switch( type ) {
		case "enemy":
			break;
		case "enemy(Clone)":
			if(_object.CompareTag("boss")){
				if( enable ) 
					_object.transform.GetComponentInChildren<Animator>().enabled = true;
				else
					_object.transform.GetComponentInChildren<Animator>().enabled = false;
				
				break;
			}else if(_object.CompareTag("Meteror")){
				if(!enable) _poolManager.DespawnObject(_object.GetComponent<PoolObject>());
				break;
			}
			
			if( enable ) {
				if(_object.GetComponent<Animator>())
					_object.GetComponent<Animator>().enabled = true;
				_object.GetComponent<BoxCollider>().enabled = enable;
			} else {
				// Bullets passing a disabling zone keep their animator and collider.
				if(_object.tag == "bullet") {
					break;
				}
				if(_object.GetComponent<Animator>())
					_object.GetComponent<Animator>().enabled = false;
				
				if(_object.tag == "ADJUST_LAYER") {
					// Leaving an ADJUST_LAYER enemy behind breaks the combo and star bonus, unless
					// fever, boost or combo immunity is active.
					if( !PowerUpManager.instance.isFeverMode && !GamePlayMapManager.IS_IN_BOOST_MODE && !PowerUpManager.instance.isComboImmunity){
					    ComboFx.instance.ResetCombo();
                        GamePlayPlayerData.instance.addStarForEnemies = false;
					}
                    enemy = _object.GetComponent<Enemy>();
                    // Here enable is false, so an object with no Enemy component just has its
                    // collider switched off; a real enemy is stopped and pooled.
                    if (enemy == null) _object.GetComponent<BoxCollider>().enabled = enable;
                    else{
                        enemy.moveSpeed = 0;
                        _poolManager.DespawnObject(enemy);
                    }
				}
			}
			break;

		case "companion":
		case "companion(Clone)":
			if( enable ) {
				_object.transform.GetComponentInChildren<Animation>().enabled = true;
			} else {
				_poolManager.DespawnObject(poolObject);
			}
			break;

		case "obstacle(Clone)":
			if( enable ) {
				animation = _object.transform.GetComponentInChildren<Animation>();
				if ( animation != null ){
					animation.enabled = true;
				}
			} else {
				_poolManager.DespawnObject(poolObject);
			}
			break;

		case "ground_fx(Clone)":
		case "pickup_clone(Clone)":
			if( enable ) {

			} else {
				_poolManager.DespawnObject(poolObject);
			}
			break;

		case "coinPivot(Clone)":
			if( enable ) {
				_object.transform.GetComponentInChildren<Animator>().enabled = true;
			} else {
				_poolManager.DespawnObject(poolObject);
			}
			break;
		case "FeverMode_pickUP(Clone)":
			if( enable ) {
				
			} else {
				_poolManager.DespawnObject(poolObject);
			}
			break;
		
		}
	}
}
