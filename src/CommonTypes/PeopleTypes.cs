/*
 * Integer codes for kinds of people. RAT stands apart at 100.
 */
namespace CommonTypes
{
	public class PeopleTypes
	{
		public const int SPY = 1;
		public const int CAPTAIN = 2;
		public const int COURTIER = 3;
		public const int PRIEST = 4;
		public const int RAT = 100;
		
	}
}
