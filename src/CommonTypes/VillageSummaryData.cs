/*
 * Serializable snapshot of one village. It holds troop counts split into local, placed, attacking
 * and reinforcing groups, plus merchant and monk counts, and ration, ale and tax settings. It also
 * holds popularity and housing figures, three protection end times, a building count and two
 * flags.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class VillageSummaryData {

		public int villageID;
		public int numLocalPeasants;
		public int numLocalArchers;
		public int numLocalPikemen;
		public int numLocalSwordsmen;
		public int numLocalCatapults;
		public int numLocalCaptains;
		public int numLocalScouts;
		/// <summary>
		/// The placed group has five counters, with no catapults or scouts, and the reinforcing
		/// group has six, with no scouts, so the four groups do not line up field for field.
		/// </summary>
		public int numPlacedPeasants;
		public int numPlacedArchers;
		public int numPlacedPikemen;
		public int numPlacedSwordsmen;
		public int numPlacedCaptains;
		public int numAttackingPeasants;
		public int numAttackingArchers;
		public int numAttackingPikemen;
		public int numAttackingSwordsmen;
		public int numAttackingCatapults;
		public int numAttackingCaptains;
		public int numAttackingScouts;
		public int numReinforcingPeasants;
		public int numReinforcingArchers;
		public int numReinforcingPikemen;
		public int numReinforcingSwordsmen;
		public int numReinforcingCatapults;
		public int numReinforcingCaptains;
		public int numTravellingMerchants;
		public int numMonks;
		public int numTravellingMonks;
		public int numMerchantsAtHome;
		/// <summary>
		/// Rations and ale each have an int set level and a double current level, so the current
		/// value can be fractional while the setting stays a whole number.
		/// </summary>
		public int setRationsLevel;
		public double currentRationsLevel;
		public int setAleLevel;
		public double currentAleLevel;
		public int setTaxLevel;
		public int popularityLevel;
		public int sparePeople;
		public int housingCapacity;
		public int totalPeople;
		/// <summary>
		/// All three end times start at DateTime.MinValue, which is earlier than any real time.
		/// </summary>
		public DateTime interdictProtectionEndTime;
		public bool enclosedKeep;
		public DateTime excommunicationEndTime;
		public DateTime peaceTimeEndTime;
		public int numBuildings;
		/// <summary>
		/// fake and expanded both start false, and villageID starts at -1.
		/// </summary>
		public bool fake;
		public bool expanded;


		public VillageSummaryData() {
			villageID = -1;
			numLocalPeasants = 0;
			numLocalArchers = 0;
			numLocalPikemen = 0;
			numLocalSwordsmen = 0;
			numLocalCatapults = 0;
			numLocalCaptains = 0;
			numLocalScouts = 0;
			numPlacedPeasants = 0;
			numPlacedArchers = 0;
			numPlacedPikemen = 0;
			numPlacedSwordsmen = 0;
			numPlacedCaptains = 0;
			numAttackingPeasants = 0;
			numAttackingArchers = 0;
			numAttackingPikemen = 0;
			numAttackingSwordsmen = 0;
			numAttackingCatapults = 0;
			numAttackingCaptains = 0;
			numAttackingScouts = 0;
			numReinforcingPeasants = 0;
			numReinforcingArchers = 0;
			numReinforcingPikemen = 0;
			numReinforcingSwordsmen = 0;
			numReinforcingCatapults = 0;
			numReinforcingCaptains = 0;
			numTravellingMerchants = 0;
			numMonks = 0;
			numTravellingMonks = 0;
			numMerchantsAtHome = 0;
			setRationsLevel = 0;
			currentRationsLevel = 0;
			setAleLevel = 0;
			currentAleLevel = 0;
			setTaxLevel = 0;
			popularityLevel = 0;
			sparePeople = 0;
			housingCapacity = 0;
			totalPeople = 0;
			interdictProtectionEndTime = DateTime.MinValue;
			enclosedKeep = false;
			excommunicationEndTime = DateTime.MinValue;
			peaceTimeEndTime = DateTime.MinValue;
			numBuildings = 0;
			fake = false;
			expanded = false;
		}
	}
}
