/*
 * Sets the sorting layer and order of this object's particle renderer on Start, so its particles
 * draw on the given layer, and by default at order 10.
 */
using UnityEngine;

public class ParticleLayerSorter : GarnoviaMonoBehaviour {

    public string sortingLayerName = "Default";
    public int sortingOrder = 10;

    [ExecuteInEditMode]
    void Start () {
        particleSystem.renderer.sortingLayerName = sortingLayerName;
        particleSystem.renderer.sortingOrder = sortingOrder;
    }
}
