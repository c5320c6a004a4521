/*
 * Quest with no steps and no reward id set; it completes once the current castle holds at least
 * one of the player's own placed troops.
 */
using System;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE.Quests
{
	/// <summary>
	/// The quest for placing troops in the castle
	/// </summary>
	class FTUEQuest_PlaceDefensiveTroops : FTUEQuest
	{
		public Action<string> OnUseFeature;

		public FTUEQuest_PlaceDefensiveTroops()
		{
			title = SK.Text("TOUCH_Y_PlaceTroopsInCastle","Place some troops in your castle");
			// Analytics
			analyticsID = "place_defensive_troops";
		}

		public override bool isComplete ()
		{
			// A missing village or castle, or a selected capital, counts as not complete instead
			// of throwing.
			if(GameEngine.Instance.Village == null)
				return false;
			if(GameEngine.Instance.World.isCapital(GameEngine.Instance.Village.VillageID))
				return false;
			if(GameEngine.Instance.Castle == null)
				return false;
			
			return GameEngine.Instance.Castle.countOwnPlacedTroops() > 0;
		}
	}
}
