/*
 * Bundles one hit's damage amount with its element and debuff so they can travel together as a
 * single value.
 */
using UnityEngine;

public struct DamageData
{
	public float damage;
	public Element element;
	public Debuff debuff;
	
	public DamageData(float _damage, Element _element, Debuff _debuff)
	{
		this.damage = _damage;
		this.element = _element;
		this.debuff = _debuff;
	}
}
