/*
 * Pairs a placed count in dr with a capacity in maxTroops and shows them as "placed/capacity".
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class DefenceCapacityTracker : ResourceTracker
	{
		int maxTroops = 0;
		
		public DefenceCapacityTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Castle != null)
			{
				// For SMELTER_CAPACITY, capacity is oil per smelter times completed smelters: 5
				// per smelter and 2 smelters give 10, shown with 3 pots placed as "3/10". Other
				// resources use placed troops against guard house capacity.
				if (m_resource == GameResource.SMELTER_CAPACITY)
				{
					dr = GameEngine.Instance.Castle.countPlacedOilPots();
					maxTroops = GameEngine.Instance.LocalWorldData.castle_oilPerSmelter * GameEngine.Instance.Castle.countCompletedSmelters();
				}
				else
				{
					dr = GameEngine.Instance.Castle.countPlacedTroops();
					maxTroops = GameEngine.Instance.Castle.getGuardHouseCapacity();
				}
			}
		}
		
		public override string GetString ()
		{
			return dr + "/" + maxTroops;
		}
	}
}
