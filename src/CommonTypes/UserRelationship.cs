/*
 * Serializable link to another user; friendly defaults to false and userID to -1.
 */
using System;

namespace CommonTypes {
	[Serializable]
	public class UserRelationship {

		public int userID;
		public string userName;
		public bool friendly;


		public UserRelationship() {
			userID = -1;
			userName = string.Empty;
			friendly = false;
		}
	}
}
