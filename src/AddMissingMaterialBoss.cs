/*
 * Assigns one material to every renderer in bossRenderer at start, if a material is set.
 */
using UnityEngine;

public class AddMissingMaterialBoss : MonoBehaviour {

	public Renderer[] bossRenderer;
	public Material materials;

	// Use this for initialization
	void Start () {
		if(materials != null){
			for (int i=0;i< bossRenderer.Length;i++) {
				bossRenderer[i].material = materials;
			}
		}
	}
}
