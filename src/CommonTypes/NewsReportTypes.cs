/*
 * Integer codes for kinds of news report, numbered 1 to 4.
 */
namespace CommonTypes
{
	public class NewsReportTypes
	{	
		public const int RANK_UP = 1;
		public const int VILLAGE_CAPTURED = 2;
		public const int VASSAL_CHANGE = 3;
		public const int NUM_BANDITCAMP_DESTROYED = 4;
		
	}
}
