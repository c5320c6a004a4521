/*
 * Reports how much of one armoury item is free: the stored level minus the locally made units that
 * use that item, read fresh from the village on each Update. With no village loaded, or for an
 * unlisted resource, dr keeps its previous value.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class ArmouryResourceTracker : ResourceTracker
	{
		public ArmouryResourceTracker ()
		{
		}
		
		public override void Update ()
		{
			VillageMap villageMap = GameEngine.Instance.Village;
			if (villageMap != null)
			{
				VillageMap.ArmouryLevels levels = new VillageMap.ArmouryLevels();
				villageMap.getArmouryLevels(levels);
				
				// The locally made counts are truncated to whole numbers before they are
				// subtracted.
				int numInProduction_BowMakers = (int)villageMap.LocallyMade_Archers;
				int numInProduction_PikeMakers = (int)villageMap.LocallyMade_Pikemen;
				int numInProduction_SwordMakers = (int)villageMap.LocallyMade_Swordsmen;
				int numInProduction_CatapultMakers = (int)villageMap.LocallyMade_Catapults;
				
				switch (m_resource)
				{
				case GameResource.BOWS:
					dr = levels.bowsLevel - numInProduction_BowMakers;
					break;
					
				case GameResource.ARMOUR:
					// Armour is used by both pikemen and swordsmen, so both counts come off: a
					// level of 10 with 2 pikemen and 3 swordsmen gives 5.
					dr = levels.armourLevel - numInProduction_PikeMakers - numInProduction_SwordMakers;
					break;
					
				case GameResource.PIKES:
					dr = levels.pikesLevel - numInProduction_PikeMakers;
					break;
					
				case GameResource.SWORDS:
					dr = levels.swordsLevel - numInProduction_SwordMakers;
					break;
					
				case GameResource.CATAPULTS:
					dr = levels.catapultsLevel - numInProduction_CatapultMakers;
					break;
				}
			}
		}
	}
}
