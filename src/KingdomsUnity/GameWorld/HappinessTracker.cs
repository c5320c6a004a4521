/*
 * Turns the village's popularity into one of several readouts, each with its own text kept in
 * displayString for GetString. One popularity read per Update feeds the popularity and population
 * change cases. The time and honour cases query the village directly.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class HappinessTracker : ResourceTracker
	{
		/// <summary>
		/// Empty until an Update handles the tracked resource, so GetString returns "" before then
		/// or while no village is loaded.
		/// </summary>
		string displayString = "";
		
		public HappinessTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.Village != null)
			{
				double popularity = GameEngine.Instance.Village.getPopularity();
				
				switch (m_resource)
				{
					case GameResource.POPULARITY:
					{
						dr = popularity;
						// Sign prefix: 5 shows "+5", 0 shows "+0", and -3 shows "-3" from the
						// number's own minus sign.
						if (popularity < 0)
						{
							displayString = popularity.ToString();
						}
						else
						{
							displayString = "+"+popularity;
						}
						break;
					}
					
					case GameResource.POPULATION_CHANGE:
					{
						// At the cap, dr is not written, so it keeps its previous value while the
						// text reads MAX.
						if (GameEngine.Instance.Village.isPopulationMaxedOut())
						{
							displayString = "MAX";
						}
						else if (popularity < 0)
						{
							// Popularity is truncated toward zero before the lookup, so -3.7 is
							// passed as -3.
							int leaving = VillageBuildingsData.getImmigrationNumberOfPeasantsLeaving((int)popularity);
							dr = leaving;
							displayString = leaving + " leaving";
						}
						else
						{
							int arriving = VillageBuildingsData.getImmigrationNumberOfPeasants((int)popularity);
							dr = arriving;
							displayString = arriving + " arriving";
						}
						break;
					}
					
					case GameResource.TIME:
					{
						dr = GameEngine.Instance.Village.getMigrationSecondsLeft();
						displayString = VillageMap.createBuildTimeString ((int)dr);
						break;
					}
					
					case GameResource.HONOUR_MULTIPLIER:
					{
						dr = GameEngine.Instance.Village.getHonourMultiplier();
						displayString = "x"+dr;
						break;
					}
				}
			}
		}
		
		public override string GetString ()
		{
			return displayString;
		}
	}
}
