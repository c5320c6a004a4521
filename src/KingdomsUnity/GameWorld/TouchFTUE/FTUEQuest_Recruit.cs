/*
 * Builds a one-step recruitment quest titled with the unit name and amount; troop 4 with amount 3
 * gets the analytics id "recruit_4x3".
 */
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
	/// <summary>
	/// The quest for requiring recruitment of correct unit
	/// </summary>
	class FTUEQuest_Recruit : FTUEQuest
	{
		public FTUEQuest_Recruit(int troop_id, int amount, int reward_id)
		{
			rewardID = reward_id;

			title = SK.Text("TOUCH_Y_TrainUnit","Train unit");
			title += ": " + getName(troop_id) + " (" + amount + ")";
			// Analytics
			analyticsID = "recruit_" + troop_id + "x" + amount;

			steps = new IFTUEQuestStep[1];
			steps[0] = new FTUEQuestStep_Recruit(troop_id, amount);
		}

		/// <summary>
		/// Ids 1, 2 and 4 get their own localized names; any other id is named by
		/// CastlesCommon.getPieceName, the same as in the step's naming.
		/// </summary>
		private string getName(int unit_id)
		{
			if(unit_id == 1)
				return SK.Text("PersonInfoPanel_Monk","Monk");
			if(unit_id == 4)
				return SK.Text("GENERIC_Scout","Scout");
			if(unit_id == 2)
				return SK.Text("TOOLTIP_CARD_EFFECT_EXPLANATION_CARDTYPE_MERCENARIES_MERCHANTS_SMALL","Merchant");
			return CastlesCommon.getPieceName(unit_id);
		}
	}
}
