using UnityEngine;

public class EnergyBarUI : MonoBehaviour {

	public Bon_UIGrid grid;

	public GameObject dnaPrefab;

	public Bon_SimplePoolManager pool;

	public float length = 200;

	// Use this for initialization
	void Awake () {
		// The pool is built in Awake before the first SetBar, which despawns and respawns every
		// cell.
		pool = new Bon_SimplePoolManager(dnaPrefab, grid.transform, 0);

		dnaPrefab.SetActive(false);

		SetBar(0, 7);
	
	}

	public void SetBar(int amount, int max, System.Action<Vector3> setBarCallback = null){
		// Converts the count to the index of the last lit cell: amount 3 lights cells 0 to 2.
		amount --;

		pool.DespawnAll();

		float width = 4;//Border width
		// Example: length 200 and max 7 give cells 28.57 wide, drawn 24.57 wide to leave a 4-unit
		// gap.
		float eachWidth = length / max;
		float newWidth = eachWidth - width;

		for(int i = 0 ; i < max ; i ++){

			GameObject go = pool.Spawn();

			NGUI_Node node = go.transform.GetOrAddComponent<NGUI_Node>();
			node.uiWidget.width = Mathf.RoundToInt(newWidth);
			node.Alpha 	= ( i <= amount) ? 1 : 0.25f;

			// The callback gets the position of the last lit cell.
			if(i == amount && setBarCallback != null)
				setBarCallback(go.transform.position);
		}

		grid.cellWidth = eachWidth;
		grid.Reposition();
	}
	

}
