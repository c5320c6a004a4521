/*
 * Sends the player's faction requests to the server and writes each reply into the world map and
 * RemoteServices. Each public action stores the caller's callback in one shared field, registers
 * the matching reply handler, then sends the request. When the reply comes, its handler copies the
 * returned faction, members, invites or relations into the world only on success, then done passes
 * the Success flag to the stored callback, whether or not the request succeeded. Because one field
 * holds the callback for every request, a request sent before the previous reply arrives takes
 * over that field, and the earlier reply then reports to the newer caller. getFactionData works
 * apart from this: it stores no callback and reports to no one.
 */
using System;
using System.Collections.Generic;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The player's faction: applying, joining, leaving, running its members and its relations to
	/// other factions. Each reply brings the faction data on the world map up to date, and the
	/// caller learns whether it succeeded.
	/// </summary>
	public class FactionManager
	{
		/// <summary>
		/// Set by every public request except getFactionData and read only by done; it is never
		/// cleared, so it keeps the last caller's delegate.
		/// </summary>
		private Action<bool> resultCallback;

		public bool IsPlayerInFaction(int factionID)
		{
			// Negative ids never match, so after leaving, when UserFactionID is -1, passing -1
			// still returns false.
			return factionID >= 0 && RemoteServices.Instance.UserFactionID == factionID;
		}

		public void ApplyToFaction(int factionID, Action<bool> callback)
		{
			resultCallback = callback;
			// The handler is registered before the request is sent so that the reply is routed to
			// it.
			RemoteServices.Instance.set_FactionApplication_UserCallBack(factionApplicationCallback);
			RemoteServices.Instance.FactionApplication(factionID);
		}

		private void factionApplicationCallback(FactionApplication_ReturnType returnData)
		{
			if (returnData.Success)
			{
				// A successful application only refreshes the invites and applications lists; the
				// player's faction id is left unchanged.
				setInvites(returnData.invites, returnData.applications);
			}
			done(returnData);
		}

		/// <summary>
		/// Answers an invitation to join the faction.
		/// </summary>
		public void acceptClicked(int factionID, Action<bool> callback)
		{
			replyToInvite(factionID, true, callback);
		}

		public void declineClicked(int factionID, Action<bool> callback)
		{
			replyToInvite(factionID, false, callback);
		}

		/// <summary>
		/// Accepting and declining share this request and reply; on success both refresh the
		/// faction, members, invites and all four relation lists.
		/// </summary>
		private void replyToInvite(int factionID, bool accept, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionReplyToInvite_UserCallBack(replyToInviteCallback);
			RemoteServices.Instance.FactionReplyToInvite(factionID, accept);
		}

		private void replyToInviteCallback(FactionReplyToInvite_ReturnType returnData)
		{
			if (returnData.Success)
			{
				setYourFaction(returnData.yourFaction, returnData.members);
				setInvites(returnData.invites, returnData.applications);
				setRelations(returnData.yourAllies, returnData.yourEnemies, returnData.yourHouseAllies, returnData.yourHouseEnemies);
			}
			done(returnData);
		}

		public void leaveFaction(Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionLeave_UserCallBack(factionLeaveCallback);
			RemoteServices.Instance.FactionLeave();
		}

		private void factionLeaveCallback(FactionLeave_ReturnType returnData)
		{
			if (returnData.Success)
			{
				// -1 marks that the player belongs to no faction; IsPlayerInFaction then returns
				// false for every id.
				RemoteServices.Instance.UserFactionID = -1;
				setInvites(returnData.invites, returnData.applications);
				// When the reply carries no house data, the house information already held is
				// kept.
				if (returnData.m_houseData != null)
				{
					GameEngine.Instance.World.HouseInfo = returnData.m_houseData;
				}
			}
			done(returnData);
		}

		public void createFaction(string name, string shortName, string motto, int flagData, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_CreateFaction_UserCallBack(createFactionCallback);
			RemoteServices.Instance.CreateFaction(name, shortName, motto, flagData);
		}

		private void createFactionCallback(CreateFaction_ReturnType returnData)
		{
			if (returnData.Success)
			{
				setYourFaction(returnData.yourFaction, returnData.members);
			}
			done(returnData);
		}

		public void AcceptApplication(int userID, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionApplicationProcessing_UserCallBack(applicationProcessingCallback);
			RemoteServices.Instance.FactionApplicationAccept(userID);
		}

		public void RejectApplication(int userID, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionApplicationProcessing_UserCallBack(applicationProcessingCallback);
			RemoteServices.Instance.FactionApplicationReject(userID);
		}

		private void applicationProcessingCallback(FactionApplicationProcessing_ReturnType returnData)
		{
			if (returnData.Success)
			{
				setYourFaction(returnData.yourFaction, returnData.members);
			}
			done(returnData);
		}

		public void WithdrawInvite(int userID, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionWithdrawInvite_UserCallBack(withdrawInviteCallback);
			RemoteServices.Instance.FactionWithdrawInvite(userID);
		}

		private void withdrawInviteCallback(FactionWithdrawInvite_ReturnType returnData)
		{
			if (returnData.Success)
			{
				// The new member list is stored under the player's current faction id; the faction
				// record itself is not refreshed.
				GameEngine.Instance.World.setFactionMemberData(RemoteServices.Instance.UserFactionID, returnData.members);
			}
			done(returnData);
		}

		/// <summary>
		/// A member becomes an officer; an officer goes back to being a member.
		/// </summary>
		public void Promote(FactionMemberData member, Action<bool> callback)
		{
			changeMemberStatus(member.userID, FactionMemberData.STATUS_LEADER, callback);
		}

		public void Demote(FactionMemberData member, Action<bool> callback)
		{
			changeMemberStatus(member.userID, FactionMemberData.STATUS_MEMBER, callback);
		}

		/// <summary>
		/// Status -1 takes the player out of the faction.
		/// </summary>
		public void dismissMember(int userID, Action<bool> callback)
		{
			changeMemberStatus(userID, -1, callback);
		}

		/// <summary>
		/// Promote, Demote and dismissMember all go through here, so they share one reply handler
		/// and replace the same stored callback.
		/// </summary>
		private void changeMemberStatus(int userID, int status, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionChangeMemberStatus_UserCallBack(changeMemberStatusCallback);
			RemoteServices.Instance.FactionChangeMemberStatus(userID, status);
		}

		private void changeMemberStatusCallback(FactionChangeMemberStatus_ReturnType returnData)
		{
			if (returnData.Success)
			{
				setYourFaction(returnData.yourFaction, returnData.members);
			}
			done(returnData);
		}

		public void voteLeaderChange(int userID, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_FactionLeadershipVote_UserCallBack(leadershipVoteCallback);
			// The vote is always sent for the player's own faction, taken from UserFactionID when
			// the request is made.
			RemoteServices.Instance.FactionLeadershipVote(RemoteServices.Instance.UserFactionID, userID);
		}

		private void leadershipVoteCallback(FactionLeadershipVote_ReturnType returnData)
		{
			if (returnData.Success)
			{
				setYourFaction(returnData.yourFaction, returnData.members);
				setInvites(returnData.invites, returnData.applications);
				GameEngine.Instance.World.YourFactionVote = returnData.yourLeaderVote;
			}
			done(returnData);
		}

		/// <summary>
		/// Relations of the player's faction to another: 1 ally, -1 enemy, 0 neutral.
		/// </summary>
		public void MakeAlly(int factionID, Action<bool> callback)
		{
			setRelationship(factionID, 1, callback);
		}

		public void MakeEnemy(int factionID, Action<bool> callback)
		{
			setRelationship(factionID, -1, callback);
		}

		public void BreakAlliance(int factionID, Action<bool> callback)
		{
			setRelationship(factionID, 0, callback);
		}

		private void setRelationship(int factionID, int relationship, Action<bool> callback)
		{
			resultCallback = callback;
			RemoteServices.Instance.set_CreateFactionRelationship_UserCallBack(relationshipCallback);
			RemoteServices.Instance.CreateFactionRelationship(factionID, relationship);
		}

		private void relationshipCallback(CreateFactionRelationship_ReturnType returnData)
		{
			if (returnData.Success)
			{
				// Only the faction ally and enemy lists are replaced; the house relations are left
				// as they were.
				GameEngine.Instance.World.FactionAllies = returnData.yourAllies;
				GameEngine.Instance.World.FactionEnemies = returnData.yourEnemies;
			}
			done(returnData);
		}

		/// <summary>
		/// The factions, the player's own with its members, invites and relations, and the houses,
		/// fetched as the world map downloads.
		/// </summary>
		public void getFactionData()
		{
			// No callback is stored here, so a callback left in resultCallback by an earlier
			// request is neither replaced nor called when this reply comes.
			RemoteServices.Instance.set_GetFactionData_UserCallBack(factionDataCallback);
			RemoteServices.Instance.GetFactionData(RemoteServices.Instance.UserFactionID, -1);
		}

		private void factionDataCallback(GetFactionData_ReturnType returnData)
		{
			if (returnData.Success)
			{
				WorldMap world = GameEngine.Instance.World;
				if (returnData.factionsList != null)
				{
					world.processFactionsList(returnData.factionsList, returnData.currentFactionChangePos);
				}
				// The faction list is processed first, then the player's own faction is written
				// over it, invites and houses following.
				setYourFaction(returnData.yourFaction, returnData.members);
				setInvites(returnData.invites, returnData.applications);
				if (returnData.m_houseData != null)
				{
					world.HouseInfo = returnData.m_houseData;
				}
				// The house vote data is assigned even when null, while HouseInfo above is
				// replaced only when the reply carries it.
				world.HouseVoteInfo = returnData.m_houseVoteData;
				setRelations(returnData.yourAllies, returnData.yourEnemies, returnData.yourHouseAllies, returnData.yourHouseEnemies);
				world.YourFactionVote = returnData.yourLeaderVote;
			}
		}

		private void setYourFaction(FactionData faction, FactionMemberData[] members)
		{
			// A null faction leaves UserFactionID and the world data as they were, so a reply
			// without a faction never clears the player's membership.
			if (faction == null)
			{
				return;
			}
			// The faction id from the reply becomes the player's faction, for example after a
			// create or an accepted invite.
			RemoteServices.Instance.UserFactionID = faction.factionID;
			GameEngine.Instance.World.setFactionData(faction);
			// The faction record is stored even when the member list is missing, in which case the
			// old member list is kept.
			if (members != null)
			{
				GameEngine.Instance.World.setFactionMemberData(faction.factionID, members);
			}
		}

		private void setRelations(int[] factionAllies, int[] factionEnemies, int[] houseAllies, int[] houseEnemies)
		{
			WorldMap world = GameEngine.Instance.World;
			// All four lists are assigned as given, null included, with no merge with the lists
			// already held.
			world.FactionAllies = factionAllies;
			world.FactionEnemies = factionEnemies;
			world.HouseAllies = houseAllies;
			world.HouseEnemies = houseEnemies;
		}

		private void setInvites(FactionInviteData[] invites, List<FactionInviteData> applications)
		{
			GameEngine.Instance.World.FactionInvites = invites;
			GameEngine.Instance.World.FactionApplications = applications;
		}

		private void done(Common_ReturnData returnData)
		{
			// Every reply handler calls this once, after its updates, so the callback sees the
			// world already changed; with no callback stored, the reply only updates the world.
			if (resultCallback != null)
			{
				resultCallback(returnData.Success);
			}
		}
	}
}
