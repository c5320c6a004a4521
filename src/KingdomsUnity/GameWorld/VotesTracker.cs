/*
 * Copies the static votes count, shared by every instance, into dr and sets full whenever it is
 * above zero.
 */
using UnityEngine;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class VotesTracker : ResourceTracker
	{
		public VotesTracker ()
		{
		}
		public static int votes = 0;
		
		public override void Update ()
		{
			dr = votes;
			full = dr > 0;
		}
	}
}
