/*
 * Builds a one-step quest whose title names the castle piece and whose analytics id holds piece
 * and amount, e.g. building 12 with amount 2 gives "place_castle_building_12x2".
 */
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
	/// <summary>
	/// The quest for requiring placing castle building
	/// </summary>
	class FTUEQuest_PlaceCastleBuilding : FTUEQuest
	{
		public FTUEQuest_PlaceCastleBuilding(int building_id, int amount, int reward_id)
		{
			rewardID = reward_id;
			title = SK.Text("TOUCH_Y_PlaceInCastle","Place in castle");
			title += ": " + CastlesCommon.getPieceName(building_id);
			// Analytics
			analyticsID = "place_castle_building_" + building_id + "x" + amount;

			steps = new IFTUEQuestStep[1];
			steps[0] = new FTUEQuestStep_PlaceCastleBuilding(building_id, amount);
		}
	}
}
