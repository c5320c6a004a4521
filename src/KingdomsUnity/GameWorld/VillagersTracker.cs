/*
 * Computes spare villagers as spare workers minus everyone being made locally across six unit
 * kinds. For example, 20 spare workers with 2 peasants and 3 archers in production leaves 15.
 * Housing capacity is stored alongside.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class VillagersTracker : ResourceTracker
	{
		public VillagersTracker ()
		{
		}
		
		double capacity = 0;
		
		public override void Update ()
		{
			// With no village loaded, dr and capacity keep their previous values.
			if (GameEngine.Instance.Village != null)
			{
				VillageMap villageMap = GameEngine.Instance.Village;
				
				int numInProduction_PeasantMakers = (int)villageMap.LocallyMade_Peasants;
				int numInProduction_BowMakers = (int)villageMap.LocallyMade_Archers;
				int numInProduction_PikeMakers = (int)villageMap.LocallyMade_Pikemen;
				int numInProduction_SwordMakers = (int)villageMap.LocallyMade_Swordsmen;
				int numInProduction_CatapultMakers = (int)villageMap.LocallyMade_Catapults;
				int numInProduction_CaptainMakers = (int)villageMap.LocallyMade_Captains;
				
				int numInProduction = numInProduction_SwordMakers + numInProduction_PikeMakers + numInProduction_PeasantMakers + numInProduction_CatapultMakers + numInProduction_BowMakers + numInProduction_CaptainMakers;
				
				dr = villageMap.m_spareWorkers - numInProduction;
				
				capacity = villageMap.m_housingCapacity;
			}
		}
		
		/// <summary>
		/// Only TOTAL_VILLAGERS shows the count against capacity, such as "15/40"; other resources
		/// use the base formatting.
		/// </summary>
		public override string GetString ()
		{
			if (m_resource == GameResource.TOTAL_VILLAGERS)
			{
				return dr + "/" + capacity;
			}
			return base.GetString ();
		}
	}
}
