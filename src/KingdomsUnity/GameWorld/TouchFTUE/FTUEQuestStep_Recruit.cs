/*
 * Quest step for recruiting a number of units of one type. It completes when the Barracks count
 * for that type reaches the required number. It is never complete with no village or while a
 * capital is selected.
 */
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
	class FTUEQuestStep_Recruit : IFTUEQuestStep
	{
		int m_troop_type;
		int m_numRequired;
		Barracks barracks = new Barracks();

		public FTUEQuestStep_Recruit(int troop_type, int numRequired)
		{
			m_troop_type = troop_type;
			m_numRequired = numRequired;
		}

		public string getText()
		{
			string unit_name = getName(m_troop_type);
			return SK.Text("TOUCH_Y_UseVillageRecruitment","Recruit from village menu") + ": " + m_numRequired + " " + unit_name;
		}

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

		public bool isComplete()
		{
			if(GameEngine.Instance.Village == null || InterfaceMgr.Instance.isSelectedVillageACapital())
				return false;
			// The same Barracks instance is initialised again before each count, not once at
			// construction.
			barracks.init();
			return barracks.GetCount(m_troop_type) >= m_numRequired;
		}
	}

}
