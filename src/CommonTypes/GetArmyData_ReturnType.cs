/*
 * Serializable army result with three lists of army data, a list of existing army ids, a
 * highest-seen marker, quest data and a server downtime.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetArmyData_ReturnType : Common_ReturnData {

		public List<ArmyReturnData> armyData;
		public List<ArmyReturnData> armyDataNew;
		public List<ArmyReturnData> reinforcementData;
		public List<long> existingArmies;
		public long armyHighestSeen;
		public NewQuestsData m_newQuestsData;
		public DateTime serverDowntime;


		public GetArmyData_ReturnType() {
			armyData = null;
			armyDataNew = null;
			reinforcementData = null;
			existingArmies = null;
			// armyHighestSeen starts at -1; the other fields start null or at DateTime.MinValue.
			armyHighestSeen = -1;
			m_newQuestsData = null;
			serverDowntime = DateTime.MinValue;
		}
	}
}
