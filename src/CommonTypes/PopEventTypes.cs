/*
 * Integer codes for population events, kept in ranges: 1 for a village event, the 10000s for
 * parish weather, blessing and inquisition events, the 11000s for camps, AI castles, plague and a
 * castle enclosure case, and 20001 on its own.
 */
namespace CommonTypes
{
	public class PopEventTypes
	{
		public const int VILLAGE_BEGINNER_POP_BOOST = 1;
		
		/// <summary>
		/// One below the first parish event code, 10001.
		/// </summary>
		public const int PARISH_POP_EVENT_START = 10000;
		public const int PARISH_POP_EVENT_BAD_WEATHER = 10001;
		public const int PARISH_POP_EVENT_GOOD_WEATHER = 10002;
		public const int PARISH_POP_EVENT_DROUGHT = 10003;
		/// <summary>
		/// The eleven weather steps run from 10011 to 10021 in order, with NEUTRAL at 10016. A step
		/// n away from neutral is 10016 plus or minus n: GOOD_3 is 10019 and BAD_3 is 10013.
		/// </summary>
		public const int PARISH_POP_EVENT_WEATHER_BAD_5 = 10011;
		public const int PARISH_POP_EVENT_WEATHER_BAD_4 = 10012;
		public const int PARISH_POP_EVENT_WEATHER_BAD_3 = 10013;
		public const int PARISH_POP_EVENT_WEATHER_BAD_2 = 10014;
		public const int PARISH_POP_EVENT_WEATHER_BAD_1 = 10015;
		public const int PARISH_POP_EVENT_WEATHER_NEUTRAL = 10016;
		public const int PARISH_POP_EVENT_WEATHER_GOOD_1 = 10017;
		public const int PARISH_POP_EVENT_WEATHER_GOOD_2 = 10018;
		public const int PARISH_POP_EVENT_WEATHER_GOOD_3 = 10019;
		public const int PARISH_POP_EVENT_WEATHER_GOOD_4 = 10020;
		public const int PARISH_POP_EVENT_WEATHER_GOOD_5 = 10021;
		
		public const int PARISH_POP_EVENT_BLESSING = 10101;
		public const int PARISH_POP_EVENT_INQUISITION = 10102;
		
		/// <summary>
		/// The camp and castle codes start at 11001, clear of the weather and blessing codes.
		/// </summary>
		public const int PARISH_POP_BANDITCAMP = 11001;
		public const int PARISH_POP_WOLFCAMP = 11002;

		public const int PARISH_POP_AICASTLE = 11003;

		public const int PARISH_POP_PLAGUE = 11010;

		public const int VILLAGE_CASTLE_NOT_ENCLOSED = 11020;
		
		public const int FAKE_CARD_FESTIVAL = 20001;
	}
}
