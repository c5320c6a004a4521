/*
 * Copies the World's profile card points into dr on every Update.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class CardPointsTracker : ResourceTracker
	{
		public CardPointsTracker ()
		{
		}
		
		public override void Update ()
		{
			dr = GameEngine.Instance.World.ProfileCardpoints;
		}
	}
}
