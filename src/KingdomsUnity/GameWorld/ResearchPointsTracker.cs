/*
 * Reports the research points still free: stored points minus the number of queue entries, so 10
 * points with 3 queued gives 7. A missing World or research data leaves dr unchanged, and a null
 * queue subtracts nothing.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class ResearchPointsTracker : ResourceTracker
	{
		public ResearchPointsTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.World != null)
			{
				if (GameEngine.Instance.World.userResearchData != null)
				{
					dr = GameEngine.Instance.World.userResearchData.research_points;
					if (GameEngine.Instance.World.userResearchData.research_queueEntries != null)
					{
						dr -= GameEngine.Instance.World.userResearchData.research_queueEntries.Length;
					}
				}
			}
		}
	}
}
