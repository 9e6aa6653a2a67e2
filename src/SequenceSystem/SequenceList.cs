using UnityEngine;
using System.Collections.Generic;

namespace SequenceSystem
{
	/*
	 * This is used to contain all the SequenceController within the method SequenceManager.PlaySequence()
	 */
	public class SequenceList : MonoBehaviour {

		/// <summary>
		/// Ordered sequences that a SequenceController chains one after another.
		/// </summary>
		public List<Sequence> SequenceControllers = new List<Sequence>();
	}
}
