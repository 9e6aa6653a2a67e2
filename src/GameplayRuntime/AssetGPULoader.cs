using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Warms new objects before their first use (their renderers' materials and textures are touched
/// once), so the first frame an object shows does not stall. Each object is warmed once.
/// </summary>
public class AssetGPULoader : MonoBehaviour {

	private static AssetGPULoader _instance;

	private HashSet<GameObject> _loaded = new HashSet<GameObject>();

	public static AssetGPULoader GetInstance() {
		if (_instance == null) {
			_instance = new GameObject("AssetGPULoader").AddComponent<AssetGPULoader>();
		}
		return _instance;
	}

	void Awake() {
		_instance = this;
	}

	public void PreLoadObject(GameObject target) {
		if (target == null || !_loaded.Add(target)) {
			return;
		}
		foreach (Renderer item in target.GetComponentsInChildren<Renderer>()) {
			Material material = item.material;
		}
	}
}
