/*
 * Reads granary and inn levels from the village on each Update and copies the one named by
 * m_resource into dr. Both level sets are fetched every time, though only ALE uses the inn. With
 * no village, or for an unlisted resource, dr is left unchanged.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class GranaryResourceTracker : ResourceTracker
	{
		public GranaryResourceTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Village != null)
			{
				VillageMap.GranaryLevels levels = new VillageMap.GranaryLevels();
				GameEngine.Instance.Village.getGranaryLevels(levels);
				VillageMap.InnLevels innLevels = new VillageMap.InnLevels();
				GameEngine.Instance.Village.getInnLevels(innLevels);
				
				switch (m_resource)
				{
				case GameResource.APPLES:
					dr = levels.applesLevel;
					break;
					
				case GameResource.CHEESE:
					dr = levels.cheeseLevel;
					break;
					
				case GameResource.MEAT:
					dr = levels.meatLevel;
					break;
					
				case GameResource.VEGETABLES:
					dr = levels.vegLevel;
					break;
					
				case GameResource.BREAD:
					dr = levels.breadLevel;
					break;
					
				case GameResource.FISH:
					dr = levels.fishLevel;
					break;
					
				case GameResource.ALE:
					dr = innLevels.aleLevel;
					break;
					
				// TOTAL_FOOD takes the granary's own total field rather than summing the items
				// here.
				case GameResource.TOTAL_FOOD:
					dr = levels.total;
					break;
				}
			}
		}
	}
}
