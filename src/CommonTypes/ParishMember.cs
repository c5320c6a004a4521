/*
 * Serializable parish member record holding identity, area, vote counts, rank, points and
 * eligibility.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class ParishMember {

		public int userID;
		public string userName;
		public int numVillages;
		public int factionID;
		public int areaID;
		public int numSpareVotes;
		public int numVotesReceived;
		public int origVotesReceived;
		public int newVotesReceived;
		public int rank;
		public int points;
		public bool eligible;


		public ParishMember() {
			userID = -1;
			userName = string.Empty;
			// numVillages starts at 1 rather than 0 and eligible at true, while the ids start at
			// -1 and the vote counters at 0.
			numVillages = 1;
			factionID = -1;
			areaID = -1;
			numSpareVotes = 0;
			numVotesReceived = 0;
			origVotesReceived = 0;
			newVotesReceived = 0;
			rank = 0;
			points = 0;
			eligible = true;
		}
	}
}
