using UnityEngine;
using System;

public class GUIPrefabHolder : MonoBehaviour {
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null before Start runs and after
	/// destruction.
	/// </summary>
	public static GUIPrefabHolder action;
	// Array GUI prefabs
	public UnityEngine.Object[] guis;
	// Chartboost holder
	public Transform chartboostHolder;
	// Use this for initialization
	private void Start () {
		action = this;
	}
	
	private void OnDestroy () {
		action = null;
	}
}
