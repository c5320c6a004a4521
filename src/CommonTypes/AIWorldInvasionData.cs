/*
 * Holds a village id and an invasion time, defaulting to -1 and DateTime.MinValue; serializable.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class AIWorldInvasionData
	{
		public int villageID = -1;
		public DateTime invasionTime = DateTime.MinValue;
	}
}
