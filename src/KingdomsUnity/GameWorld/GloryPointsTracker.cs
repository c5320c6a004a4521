/*
 * Sets dr to 0 on every Update, whatever resource it tracks.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class GloryPointsTracker : ResourceTracker
	{
		public GloryPointsTracker ()
		{
		}
		
		public override void Update ()
		{
			dr = 0;
		}
	}
}
