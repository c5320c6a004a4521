/*
 * Serializable attack result whose single army data field starts out null.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class ArmyAttack_ReturnType : Common_ReturnData {
	
		public ArmyReturnData armyData;


		public ArmyAttack_ReturnType() : base() {
			armyData = null;
		}
	}
}
