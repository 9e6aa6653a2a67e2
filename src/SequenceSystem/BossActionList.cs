using UnityEngine;
using System.Collections.Generic;

namespace SequenceSystem
{
	
	/*
	 * The list of Boss Actions
	 */
	public class BossActionList : MonoBehaviour {

		/// <summary>
		/// Ordered actions that a Sequence chains, each one starting when the previous one ends.
		/// </summary>
		public List<BossAction> BossActions = new List<BossAction>();
	}	
}
