/*
 * Serializable result with no fields beyond those of Common_ReturnData.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class SetAdminMessage_ReturnType : Common_ReturnData {

		public SetAdminMessage_ReturnType() {
		}
	}
}
