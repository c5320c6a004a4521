/*
 * Copies the town hall level of the banqueting good named by m_resource into dr on each Update.
 * With no village loaded, or for a resource not listed, dr keeps its previous value.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class BanquetingGoodTracker : ResourceTracker
	{
		public BanquetingGoodTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Village != null)
			{
				VillageMap.TownHallLevels levels = new VillageMap.TownHallLevels();
				GameEngine.Instance.Village.getTownHallLevels(levels);
				
				switch (m_resource)
				{
				case GameResource.VENISON:
					dr = levels.venisonLevel;
					break;
					
				case GameResource.FURNITURE:
					dr = levels.furnitureLevel;
					break;
					
				case GameResource.METALWARE:
					dr = levels.metalwareLevel;
					break;
					
				// CLOTHING reads the field named clothesLevel.
				case GameResource.CLOTHING:
					dr = levels.clothesLevel;
					break;
					
				case GameResource.WINE:
					dr = levels.wineLevel;
					break;
					
				case GameResource.SALT:
					dr = levels.saltLevel;
					break;
					
				case GameResource.SPICES:
					dr = levels.spicesLevel;
					break;
					
				case GameResource.SILK:
					dr = levels.silkLevel;
					break;
				}
			}
		}
	}
}
