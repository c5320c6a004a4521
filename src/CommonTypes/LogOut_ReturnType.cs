/*
 * Serializable logout result that adds no fields of its own to Common_ReturnData.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class LogOut_ReturnType : Common_ReturnData {

		public LogOut_ReturnType() {
		}
	}
}
