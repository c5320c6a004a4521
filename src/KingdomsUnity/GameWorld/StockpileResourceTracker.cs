/*
 * Copies the stockpile level of wood, stone, iron or pitch, chosen by m_resource, into dr on each
 * Update. With no village loaded, or for any other resource, dr keeps its last value.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class StockpileResourceTracker : ResourceTracker
	{
		public StockpileResourceTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Village != null)
			{
				VillageMap.StockpileLevels levels = new VillageMap.StockpileLevels();
				GameEngine.Instance.Village.getStockpileLevels(levels);
				
				switch (m_resource)
				{
				case GameResource.WOOD:
					dr = levels.woodLevel;
					break;
					
				case GameResource.STONE:
					dr = levels.stoneLevel;
					break;
					
				case GameResource.IRON:
					dr = levels.ironLevel;
					break;
					
				case GameResource.PITCH:
					dr = levels.pitchLevel;
					break;
				}
			}
		}
	}
}
