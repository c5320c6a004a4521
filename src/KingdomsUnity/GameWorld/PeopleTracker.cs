/*
 * Tracks monks, scouts and merchants as an at-home value against a total. Update returns early,
 * keeping every field from the last call, when the engine, World or Village is missing. For idle
 * scouts and merchants it also stores World timing data, and GetString passes value, total and
 * times to WorldMap.getPeopleStatusString. Every other case shows value alone.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class PeopleTracker : ResourceTracker
	{
		int		value;
		int		total;
		/// <summary>
		/// Null until the first idle scout or merchant update.
		/// </summary>
		double[]	times;
		
		public PeopleTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance == null)
				return;
			
			if (GameEngine.Instance.World == null)
				return;
			
			if (GameEngine.Instance.Village == null)
				return;
			
			switch (m_resource)
			{
			case GameResource.IDLE_MONKS:
				// Monks have no separate at-home count here, so value and total are the same
				// number.
				value = total = (int)GameEngine.Instance.Village.calcTotalMonks ();
				break;
				
			case GameResource.IDLE_SCOUTS:
				value = (int)GameEngine.Instance.Village.calcTotalScoutsAtHome ();
				total = (int)GameEngine.Instance.Village.calcTotalScouts ();
				
				times = GameEngine.Instance.World.getScoutTimes ();
				break;
				
			// Only value is set here, and GetString shows value for the TOTAL cases.
			case GameResource.TOTAL_SCOUTS:
				value = (int)GameEngine.Instance.Village.calcTotalScouts ();
				break;
				
			case GameResource.IDLE_MERCHANTS:
				value = (int)GameEngine.Instance.Village.calcTotalTradersAtHome ();
				total = (int)GameEngine.Instance.Village.calcTotalTraders ();
				
				times = GameEngine.Instance.World.getTraderTimes ();
				break;
				
			case GameResource.TOTAL_MERCHANTS:
				value = (int)GameEngine.Instance.Village.calcTotalTraders ();
				break;
			}
		}
		
		public override string GetString ()
		{
			switch (m_resource)
			{
			case GameResource.IDLE_SCOUTS:
			case GameResource.IDLE_MERCHANTS:
				return Kingdoms.WorldMap.getPeopleStatusString (value, total, times);
				
			case GameResource.TOTAL_SCOUTS:
			case GameResource.TOTAL_MERCHANTS:
				return value+"";
			}
			// IDLE_MONKS also ends up here, so its total is never displayed.
			return value+"";
		}
	}
}
