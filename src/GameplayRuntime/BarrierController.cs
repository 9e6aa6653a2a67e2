using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The boss shield. Its collider's GameObject is named "enemy": companion bullets pass through it
/// unless their element matches the shield's current element, and only those bullets wear it
/// down. The shield cycles through the elements it was given and disappears after its time, or
/// when a destructible shield runs out of HP.
/// </summary>
public class BarrierController : MonoBehaviour, IGetHitHandler {

	[Serializable]
	public struct ShieldElementData {
		public Element element;
		public float duration;
		public Color color;
	}

	public static BarrierController _instance;

	public Element element = Element.None;
	public SpriteRenderer shieldRenderer;
	public Collider shieldCollider;

	private ShieldElementData[] _elements;
	private float _hp;
	private bool _isDestructable;

	public static BarrierController GetInstance() {
		return _instance;
	}

	void Awake() {
		_instance = this;
	}

	void Start() {
		HideBarrier();
	}

	public void ShowBarrier(ShieldElementData[] data, int hp, float time, bool isDestructable) {
		_elements = data;
		_hp = hp;
		_isDestructable = isDestructable;
		shieldRenderer.enabled = true;
		shieldCollider.enabled = true;
		StopCoroutine("CycleElements");
		StartCoroutine("CycleElements", time);
	}

	public void HideBarrier() {
		StopCoroutine("CycleElements");
		element = Element.None;
		shieldRenderer.enabled = false;
		shieldCollider.enabled = false;
	}

	IEnumerator CycleElements(float time) {
		float endTime = Time.time + time;
		int index = 0;
		if (_elements == null || _elements.Length == 0) {
			yield return new WaitForSeconds(time);
		}
		while (_elements != null && _elements.Length > 0 && Time.time < endTime) {
			ShieldElementData data = _elements[index % _elements.Length];
			element = data.element;
			shieldRenderer.color = new Color(data.color.r, data.color.g, data.color.b, shieldRenderer.color.a);
			float wait = data.duration > 0f ? Mathf.Min(data.duration, endTime - Time.time) : endTime - Time.time;
			yield return new WaitForSeconds(wait);
			index++;
		}
		HideBarrier();
	}

	public Color GetBarrierColor() {
		return shieldRenderer.color;
	}

	public void ChangeSpriteColor(Color color) {
		shieldRenderer.color = color;
	}

	#region IGetHitHandler
	public void GetHit(float damage) {
		GetHit(damage, Element.None, Debuff.None, AttackerType.None);
	}

	public void GetHit(float damage, Element incomingElement) {
		GetHit(damage, incomingElement, Debuff.None, AttackerType.None);
	}

	public void GetHit(float damage, Element incomingElement, Debuff debuff) {
		GetHit(damage, incomingElement, debuff, AttackerType.None);
	}

	/// <summary>
	/// Only the matching element hurts a destructible shield; everything else is absorbed.
	/// </summary>
	public void GetHit(float damage, Element incomingElement, Debuff debuff, AttackerType bulletType) {
		if (!_isDestructable || incomingElement != element || element == Element.None) {
			return;
		}
		_hp -= damage;
		if (_hp <= 0f) {
			HideBarrier();
		}
	}

	public void GetHit(DamageData damageData) {
		GetHit(damageData.damage, damageData.element, damageData.debuff, AttackerType.None);
	}
	#endregion
}
