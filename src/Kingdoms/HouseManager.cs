/*
 * Sends house votes, leave requests and join applications to the server, and on a successful reply
 * copies the returned factions, the player's faction, house data and house vote data into the
 * world map. Each request first registers its reply handler with RemoteServices and then sends the
 * call. houseVote, houseVoteHouseLeader and LeaveHouse keep the caller's callback in one shared
 * field, which done() invokes after the reply whether or not it succeeded. A second such request
 * sent before the first reply replaces that callback. selfJoinHouse instead captures its callback
 * in a closure and hands it the raw reply.
 */
using System.Collections.Generic;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Joining, leaving and voting in houses; each reply brings the factions and houses up to date
	/// on the world map.
	/// </summary>
	public class HouseManager
	{
		public delegate void HouseInfoUpdatedCallback();

		/// <summary>
		/// Holds the callback of the latest request that finishes through done(); it may be null.
		/// </summary>
		private HouseInfoUpdatedCallback updatedCallback;

		/// <summary>
		/// Votes on another faction's application to the house (application) or on its membership.
		/// </summary>
		public void houseVote(int factionID, bool application, bool vote, HouseInfoUpdatedCallback callback)
		{
			updatedCallback = callback;
			RemoteServices.Instance.set_HouseVote_UserCallBack(houseVoteCallback);
			RemoteServices.Instance.HouseVote(factionID, application, vote, -1);
		}

		private void houseVoteCallback(HouseVote_ReturnType returnData)
		{
			// A failed reply leaves the world unchanged, but done() still runs so the caller hears
			// back either way.
			if (returnData.Success)
			{
				updateWorld(returnData.factionsList, returnData.currentFactionChangePos, returnData.yourFaction, returnData.m_houseData, returnData.m_houseVoteData);
			}
			done();
		}

		/// <summary>
		/// Votes for the faction to lead the player's house.
		/// </summary>
		public void houseVoteHouseLeader(int votedFactionID, HouseInfoUpdatedCallback callback)
		{
			FactionData faction = GameEngine.Instance.World.YourFaction;
			if (faction == null)
			{
				// With no faction loaded there is no house ID to send, so nothing is sent and the
				// callback is never called.
				return;
			}
			updatedCallback = callback;
			RemoteServices.Instance.set_HouseVoteHouseLeader_UserCallBack(houseVoteHouseLeaderCallback);
			RemoteServices.Instance.HouseVoteHouseLeader(faction.factionID, faction.houseID, votedFactionID, -1);
		}

		private void houseVoteHouseLeaderCallback(HouseVoteHouseLeader_ReturnType returnData)
		{
			if (returnData.Success)
			{
				updateWorld(returnData.factionsList, returnData.currentFactionChangePos, returnData.yourFaction, returnData.m_houseData, returnData.m_houseVoteData);
			}
			done();
		}

		public void LeaveHouse(int houseID, HouseInfoUpdatedCallback callback)
		{
			updatedCallback = callback;
			RemoteServices.Instance.set_LeaveHouse_UserCallBack(leaveHouseCallback);
			RemoteServices.Instance.LeaveHouse(RemoteServices.Instance.UserFactionID, houseID, -1);
		}

		private void leaveHouseCallback(LeaveHouse_ReturnType returnData)
		{
			if (returnData.Success)
			{
				updateWorld(returnData.factionsList, returnData.currentFactionChangePos, returnData.yourFaction, returnData.m_houseData, returnData.m_houseVoteData);
			}
			done();
		}

		/// <summary>
		/// The player's faction applies to the house; house -1 withdraws the application.
		/// </summary>
		public void selfJoinHouse(RemoteServices.SelfJoinHouse_UserCallBack callback, int houseID)
		{
			RemoteServices.Instance.set_SelfJoinHouse_UserCallBack(delegate(SelfJoinHouse_ReturnType returnData)
			{
				if (returnData.Success)
				{
					updateWorld(returnData.factionsList, returnData.currentFactionChangePos, returnData.yourFaction, returnData.m_houseData, returnData.m_houseVoteData);
				}
				callback(returnData);
			});
			RemoteServices.Instance.SelfJoinHouse(RemoteServices.Instance.UserFactionID, houseID, -1);
		}

		/// <summary>
		/// The faction list, house data and vote data are applied only when not null, so a reply
		/// without them keeps the map's current values; yourFaction is passed on even when null.
		/// </summary>
		private void updateWorld(List<FactionData> factionsList, long factionChangePos, FactionData yourFaction, HouseData[] houseData, HouseVoteData houseVoteData)
		{
			WorldMap world = GameEngine.Instance.World;
			if (factionsList != null)
			{
				world.processFactionsList(factionsList, factionChangePos);
			}
			world.setFactionData(yourFaction);
			if (houseData != null)
			{
				world.HouseInfo = houseData;
			}
			if (houseVoteData != null)
			{
				world.HouseVoteInfo = houseVoteData;
			}
		}

		/// <summary>
		/// Does nothing when the request was given no callback.
		/// </summary>
		private void done()
		{
			if (updatedCallback != null)
			{
				updatedCallback();
			}
		}
	}
}
