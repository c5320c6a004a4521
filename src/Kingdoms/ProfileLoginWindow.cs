/*
 * Copies a world login reply into the game's shared state: the game engine, the world map, the
 * village map's server time and building data, the remote-services session and the admin popup. It
 * reads nothing back and returns nothing. It must run before anything that depends on the world or
 * the card data for that session.
 */
using CommonTypes;
using Kingdoms.Unity.Game;

namespace Kingdoms
{
	/// <summary>
	/// The login to a world: puts what the game server sends at login into the game.
	/// </summary>
	public class ProfileLoginWindow
	{
		/// <summary>
		/// Installs the world, the player's standing in it and the session settings from the login
		/// reply, before the world map is downloaded.
		/// </summary>
		public static void installLoginInfo(LoginUserGuid_ReturnType returnData)
		{
			GameEngine engine = GameEngine.Instance;
			WorldMap world = engine.World;

			// The whole reply is kept, so other code can read fields that are not copied here.
			GameState.getInstance().LastLoginReturnType = returnData;
			// A reply without world data leaves the engine's earlier LocalWorldData in place; the
			// village building data below is handled the same way.
			if (returnData.m_worldData != null)
			{
				engine.LocalWorldData = returnData.m_worldData;
			}
			// A null word list becomes an empty array, so censoring code can loop over it without
			// a null check.
			engine.censoredWords = returnData.words ?? new string[0];
			engine.setServerDownTime(returnData.serverDownTime);
			// PremiumTokenManager reads this card data together with the server time set next, for
			// example to decide whether premium time is still running.
			engine.cardsManager.UserCardData = returnData.m_cardData;
			VillageMap.setServerTime(returnData.m_currentTime);
			if (returnData.m_villageBuildingData != null)
			{
				VillageMap.villageBuildingData = returnData.m_villageBuildingData;
			}

			world.initWorldMap(returnData.m_worldMapType);
			world.setWorldStartDate(returnData.m_gameStartDate);
			world.setResearchData(returnData.m_researchData);
			world.setNumMadeCaptains(returnData.m_numMadeCaptains);
			world.setNewQuestData(returnData.m_newQuestsData);
			world.setLastTreasureCastleAttackTime(returnData.lastTreasureCastleAttackTime);
			world.SecondAgeWorld = returnData.m_secondAgeWorld;
			world.ThirdAgeWorld = returnData.m_thirdAgeWorld;
			world.FourthAgeWorld = returnData.m_fourthAgeWorld;
			world.FifthAgeWorld = returnData.m_fifthAgeWorld;
			world.HouseInfo = returnData.m_houseData;
			world.HouseVoteInfo = returnData.m_houseVoteData;
			world.HouseGloryPoints = returnData.m_gloryPoints;
			world.HouseGloryRoundData = returnData.gloryRoundData;
			world.lastAttacker = returnData.m_lastAttacker;
			// Ticket slot -1 holds the quest tickets, and slots 0 to 4 hold the five wheel
			// treasure tiers.
			world.setTickets(-1, returnData.m_numQuestTickets);
			world.setTickets(0, returnData.wheel_Treasure1Tickets);
			world.setTickets(1, returnData.wheel_Treasure2Tickets);
			world.setTickets(2, returnData.wheel_Treasure3Tickets);
			world.setTickets(3, returnData.wheel_Treasure4Tickets);
			world.setTickets(4, returnData.wheel_Treasure5Tickets);
			if (returnData.m_userRelationships != null)
			{
				foreach (UserRelationship relation in returnData.m_userRelationships)
				{
					// Each relationship is stored as 1 when friendly and -1 otherwise, together
					// with the user's name.
					world.setUserRelationship(relation.userID, relation.friendly ? 1 : -1, relation.userName);
				}
			}

			RemoteServices.Instance.UserFactionID = returnData.m_userFactionID;
			RemoteServices.Instance.UserOptions = returnData.m_gameOptions;
			RemoteServices.Instance.ShowAdminMessage = returnData.m_showAdminMessage;
			AdminInfoPopup.message = returnData.m_adminMessage;
		}
	}
}
