/*
 * Counts the village's parish flags.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class FlagsTracker : ResourceTracker
	{
		public FlagsTracker ()
		{
		}
		
		public override void Update ()
		{
			// Reset first, so with no village loaded the tracker reads 0 rather than a stale
			// count.
			dr = 0;
			VillageMap villageMap = GameEngine.Instance.Village;
			if (villageMap != null)
			{
				dr = villageMap.m_numParishFlags;
			}
		}
	}
}
