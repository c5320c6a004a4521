/*
 * Reads the World's current faith points into dr only when LocalWorldData is present; otherwise dr
 * keeps its last value.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class FaithpointTracker : ResourceTracker
	{
		public FaithpointTracker ()
		{
		}
		
		public override void Update ()
		{
			if (GameEngine.Instance.LocalWorldData != null)
			{
				dr = GameEngine.Instance.World.getCurrentFaithPoints();
			}
		}
	}
}
