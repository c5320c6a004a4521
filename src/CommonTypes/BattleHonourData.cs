/*
 * Serializable bundle of five integers (two ranks, two village counts and an attack type), all
 * starting at zero.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class BattleHonourData {

		public int attackerRank;
		public int defenderRank;
		public int attackNumVillages;
		public int defenderNumVillages;
		public int attackType;


		public BattleHonourData() {
			attackerRank = 0;
			defenderRank = 0;
			attackNumVillages = 0;
			defenderNumVillages = 0;
			attackType = 0;
		}
	}
}
