/*
 * Per-stage progress record; the constructor starts a stage locked, with no stars, no boss kill
 * and no chest state.
 */
using System.Xml.Serialization;
using UnityEngine;
using RestAPI.Module;

namespace Stage
{
	public struct ProgressData
	{
		public int starsAmount;
		public int stageIndex;
		public bool isBossKilled;
		public EntityStatus stageStatus;
		public ChestStatus chestStatus;
		

		public ProgressData (int stage)
		{
			this.starsAmount = 0;
			this.stageIndex = stage;
			this.isBossKilled = false;
			this.stageStatus = EntityStatus.Locked;
			this.chestStatus = ChestStatus.None;
		}

	}
}
