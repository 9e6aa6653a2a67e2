/*
 * When a collider tagged ADJUST_LAYER enters, its z is set to GlobalData.LAYER_ORDER[order],
 * keeping x and y.
 */
using UnityEngine;

public class SimpleLayer : MonoBehaviour {
    public int order;

    void OnTriggerEnter(Collider _object)
    {
        if (_object.tag == "ADJUST_LAYER")
        {
            _object.transform.position = new Vector3(_object.transform.position.x, _object.transform.position.y, GlobalData.LAYER_ORDER[order]);
        }

    }
}
