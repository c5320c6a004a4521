/*
 * Shows villages owned against villages allowed, refreshed on each Update, so 3 owned of 5 allowed
 * reads "3/5".
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class VillageCountTracker : ResourceTracker
	{
		int max;
		
		public VillageCountTracker ()
		{
		}
		
		public override void Update ()
		{
			dr = GameEngine.Instance.World.numVillagesOwned();
			max = GameEngine.Instance.World.numVillagesAllowed();
		}
		
		public override string GetString ()
		{
			return dr + "/" + max;
		}
	}
}
