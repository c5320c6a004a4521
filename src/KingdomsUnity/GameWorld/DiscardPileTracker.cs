/*
 * Copies the discard pile count into dr; ToString shows it against a fixed 40, so 12 cards give
 * "12/40".
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	public class DiscardPileTracker : ResourceTracker
	{
		public DiscardPileTracker ()
		{
		}
		
		public override void Update ()
		{
			dr = GameEngine.Instance.cardsManager.numCardsInDiscardPile();
		}
		
		public override string ToString ()
		{
			return dr + "/40";
		}
	}
}
