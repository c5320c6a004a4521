/*
 * Holds one leaderboard row: rank, display name, score, user ID and house ID, all set together by
 * its only constructor.
 */
namespace CommonTypes
{
	using System;
	
	
	[Serializable]
	public class ContestEntry
	{
		public int     Rank;
		public string  Name = "Test Name";
		public int     Score;
        public int     UserID;
		public int     HouseID;
		
		
		public ContestEntry(int rank, string name, int score, int userID, int house)
		{
			Rank = rank;
			Name = name;
			Score = score;
            UserID = userID;
			HouseID = house;
		}
	}
}
