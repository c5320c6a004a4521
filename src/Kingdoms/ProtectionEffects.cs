using System;
using CommonTypes;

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

		/// <summary>
		/// The protection's name, as the village description lists it.
		/// </summary>
		public override string ToString()
		{
			switch (Type)
			{
				case protectionType.INTERDICTED:
					return SK.Text("TOUCH_Y_Interdicted", "Interdicted");
				case protectionType.PEACETIME:
					return SK.Text("TOUCH_Y_PeaceTime", "Peace Time");
				case protectionType.EXCOMMUNICATED:
					return SK.Text("TOUCH_Y_Excommunicated", "Excommunicated");
				case protectionType.VACATION:
					return SK.Text("TOUCH_Y_Vacation", "Vacation Mode");
				default:
					return SK.Text("TOUCH_Y_NoProtection", "No Protection");
			}
		}
	}
}
