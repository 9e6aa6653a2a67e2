/*
 * Turns a list of GameObjects active or inactive as the pool shows or hides this object. OnEnable
 * calls Show, so re-enabling the object also reactivates them.
 */
using UnityEngine;

public class PoolObjectDisableType : PoolObject {
	
    public GameObject[] gameObjects;
    public PoolObjectDisableType() : base() {      

    }

    void OnEnable(){
        Show();
    }

	public override void Hide ( ) {
		foreach(GameObject entity in gameObjects)
			entity.SetActive(false);
	}

	public override void Show ( ) {
		foreach(GameObject entity in gameObjects)
			entity.SetActive(true);
	}
}
