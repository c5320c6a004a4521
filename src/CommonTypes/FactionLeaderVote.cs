/*
 * Serializable vote record; votedID starts at -1 while voterID starts at 0.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class FactionLeaderVote {

		public int voterID;
		public int votedID;


		public FactionLeaderVote() {
			voterID = 0;
			votedID = -1;
		}
	}
}
