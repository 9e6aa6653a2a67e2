/*
 * Abstract base whose subclasses report validity through IsValid and accept untyped progression
 * arguments.
 */
using System;
using UnityEngine;

namespace SequenceSystem
{
	public abstract class SequenceCondition : GarnoviaMonoBehaviour
	{
		public abstract bool IsValid();
		public abstract void UpgradeProgression(params System.Object[] _objs);
	}
}
