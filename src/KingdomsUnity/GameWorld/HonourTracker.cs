/*
 * Copies the World's current honour into dr on each Update.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class HonourTracker : ResourceTracker
	{
		public HonourTracker ()
		{
		}
		
		public override void Update ()
		{
			dr = GameEngine.Instance.World.getCurrentHonour();
		}
		
		public override string ToString ()
		{
			// Values above long.MaxValue are shown as long.MaxValue; anything else prints as it
			// is.
			if (dr > long.MaxValue)
			{
				return long.MaxValue.ToString();
			}
			return dr.ToString();
		}
	}
}
