using System;

namespace Kingdoms
{
	/// <summary>
	/// One protection on a village (interdiction, peace time, excommunication, vacation) and when
	/// it ends.
	/// </summary>
	public class ProtectionEffects
	{
		public enum protectionType
		{
			NONE,
			INTERDICTED,
			PEACETIME,
			EXCOMMUNICATED,
			VACATION,
		}

		public protectionType Type;
		public DateTime expireTime;
		public bool isUserVillage;
	}
}
