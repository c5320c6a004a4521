/*
 * Serializable result holding one message string, which is empty rather than null by default.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class GetIngameMessage_ReturnType : Common_ReturnData {

		public string message;


		public GetIngameMessage_ReturnType() {
			message = string.Empty;
		}
	}
}
