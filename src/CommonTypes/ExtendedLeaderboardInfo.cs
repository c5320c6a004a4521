/*
 * Holds one user's scores across nineteen named leaderboard categories, with userID at -1 and
 * every score at 0 until filled.
 */
namespace CommonTypes {
	/// <summary>
	/// Unlike most types here it has no [Serializable] attribute, so runtime serializers that
	/// require that attribute will not accept it.
	/// </summary>
	public class ExtendedLeaderboardInfo {

		public int userID;
		public int pillager;
		public int defender;
		public int ransacker;
		public int wolfsbane;
		public int banditkiller;
		public int AIkiller;
		public int trader;
		public int forager;
		public int stockpile;
		public int farmer;
		public int brewer;
		public int weaponsmith;
		public int banquetter;
		public int achiever;
		public int donater;
		public int capture;
		public int raze;
		public int glory;
		public int killstreak;


		public ExtendedLeaderboardInfo() {
			userID = -1;
			pillager = 0;
			defender = 0;
			ransacker = 0;
			wolfsbane = 0;
			banditkiller = 0;
			AIkiller = 0;
			trader = 0;
			forager = 0;
			stockpile = 0;
			farmer = 0;
			brewer = 0;
			weaponsmith = 0;
			banquetter = 0;
			achiever = 0;
			donater = 0;
			capture = 0;
			raze = 0;
			glory = 0;
			killstreak = 0;
		}
	}
}
