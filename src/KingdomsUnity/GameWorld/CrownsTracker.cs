/*
 * Copies the World's profile crowns into dr on every Update.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class CrownsTracker : ResourceTracker
	{
		public CrownsTracker ()
		{
		}
		
		public override void Update ()
		{
			dr = GameEngine.Instance.World.ProfileCrowns;
		}
	}
}
