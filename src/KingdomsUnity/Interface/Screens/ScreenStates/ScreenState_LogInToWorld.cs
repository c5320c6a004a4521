/*
 * Signs the user into a chosen world in two profile-server steps, then hands off to the
 * game-server login. EnterState sends ChooseWorld for the world ID. If that reply succeeds and the
 * world is in the world list, the game web server URL is pointed at the world's host and the
 * beta-user login starts. That second reply loads the profile's crowns, cards, tokens, offers,
 * card packs and veteran data into the engine, sets the user and session GUIDs, and moves to
 * completing the world login. The cancel button only sets a flag, which is checked when each reply
 * arrives; a cancel or a failure returns to the world list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;
using KingdomsUnity.Interface.TouchUIComponents;
using Stronghold.AuthClient;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	internal class ScreenState_LogInToWorld : ScreenState
	{
		/// <summary>
		/// Sent to ChooseWorld as 1 when true and 0 when false.
		/// </summary>
		private bool m_playing;
		private int m_worldID;

		public ScreenState_LogInToWorld(int worldID, bool playing)
		{
			m_worldID = worldID;
			m_playing = playing;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.shkLogo.Visible = true;
			ignoreDXInput = true;
			beginChooseWorld(m_worldID, m_playing ? 1 : 0);
			m_selectedVillageOverlay = panel.selectedVillageOverlay;

			CommonTypes.WorldInfo info = WorldListProvider.GetWorld(m_worldID);

			if (info != null)
			{
				// If the world is not in the list, the overlay keeps whatever text it already had.
				m_selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_SigningIntoWORLD", "Signing in to") + " " + WorldListProvider.GetWorldShortDesc(info), SK.Text("TOUCH_X_PleaseWait", "Please wait"));
			}

			m_selectedVillageOverlay.Visible = true;

			panel.cancelLoginButton.setClickDelegate(cancelLogin);
			enableControl(panel.cancelLoginButton);

		}

		/// <summary>
		/// Cancelling does not stop the request in flight; the flag takes effect when the next
		/// reply arrives.
		/// </summary>
		private void cancelLogin()
		{
			InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RequestCancellation", "Request cancellation"));
			m_cancelLogin = true;
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.shkLogo.Visible = false;
			ignoreDXInput = false;
			panel.selectedVillageOverlay.Visible = false;
            panel.cancelLoginButton.Visible =false;
            panel.cancelLoginButton.setClickDelegate(null);
            
        }

		/// <summary>
		/// Stops beginChooseWorld from sending a second request on this instance; it is cleared
		/// only when ChooseWorld fails.
		/// </summary>
		bool clickedJoinWorld = false;
		private int lastworldid;
		private CommonTypes.WorldInfo chosenworld;
		private string enterWorldErrorMessage;
		private SelectedVillageOverlay m_selectedVillageOverlay;
		private bool m_cancelLogin;

		#region Choose world


		private void beginChooseWorld(int worldid, int playing)
		{
			if (clickedJoinWorld) return;

			clickedJoinWorld = true;

			RemoteServices.Instance.ProfileWorldID = worldid;

			// The world is saved as the last world before the request, because CompleteWorldLogin
			// and the one retry both read it back from settings.
			Program.mySettings.LastWorldID = worldid;
			Program.mySettings.Save();

			UniversalDebugLog.Log("logging into world " + worldid);

			// A world ID of 0 goes back to the world list without contacting the server.
			if (Program.mySettings.LastWorldID == 0)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
			}
			else
			{
				// Sent as the end-world argument, always 0 here.
				int endWorld = 0;

				var chooseWorldProvider = XmlRpcAuthProvider.CreateForEndpoint(
					URLs.ProfileProtocol,
					URLs.ProfileServerAddressLogin,
					URLs.ProfileServerPort,
					URLs.ProfilePath,
					RPCGlobals.XMLRPC
				);

				var chooseWorldRequest = new XmlRpcAuthRequest(RemoteServices.Instance.UserGuidProfileSite, string.Empty, string.Empty, string.Empty, RemoteServices.Instance.SessionGuidProfileSite, string.Empty, string.Empty, string.Empty, worldid, endWorld, playing);

				lastworldid = worldid;
				chooseWorldProvider.ChooseWorld(chooseWorldRequest, endChooseWorld, this);
			}
		}

		private void endChooseWorld(IAuthProvider sender, IAuthResponse response)
		{
			if (m_cancelLogin)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CancelledChooseWorld", "Cancelled Choose World"));
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
				return;
			}

			enterWorldErrorMessage = string.Empty;

			// Only a success code of exactly 1 counts; a missing code is a failure, and the guard
			// flag is cleared so that another world can be chosen.
			if (!response.SuccessCode.HasValue || response.SuccessCode.Value != 1)
			{
				clickedJoinWorld = false;
				enterWorldErrorMessage = response.Message;
				InterfaceMgr.Instance.showAlert(response.Message + ": " + response.SuccessCode);
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
				return;
			}

			// The world is matched on the profile world ID set in beginChooseWorld; if no entry
			// matches, no further login step is started.
			foreach (WorldInfo info in WorldListProvider.WorldList)
			{
				if (info.KingdomsWorldID == RemoteServices.Instance.ProfileWorldID)
				{
					string worldName = WorldListProvider.GetWorldShortDesc(info);
					InterfaceMgr.Instance.setWorldName(worldName);

					m_selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_SigningIntoWORLD", "Signing in to") + " " + worldName, SK.Text("TOUCH_X_PleaseWait", "Please wait"));

					chosenworld = info;
					// The login reply tells the ages up to the fifth; the world list tells the world's age.
					GameEngine.Instance.World.SeventhAgeWorld = info.ActiveAge == 7;
					// The game web server URL is built from the chosen world's host before the
					// beta login starts.
					RPCGlobals.URL_CURRENT_GAME_WEB_SERVER = "https://" + info.HostExt + "/KingdomsRPC/rpc.aspx";
					beginBetalogin();
					break;
				}
			}
		}


		#endregion

		#region Beta Login

		private void beginBetalogin()
		{
			GameEngine.Instance.World.isBigpointAccount = false;


			var betaLoginProvider = XmlRpcAuthProvider.CreateForEndpoint(
				URLs.ProfileProtocol,
				URLs.ProfileServerAddressLogin,
				URLs.ProfileServerPort,
				URLs.ProfilePath,
				RPCGlobals.XMLRPC
			);

			// Sends the device's unique identifier; the session ID, admin and world ID are set on
			// the request after it is built.
			var request = new XmlRpcAuthRequest(RemoteServices.Instance.UserGuidProfileSite, string.Empty, string.Empty, string.Empty, null, string.Empty, SystemInfo.deviceUniqueIdentifier, string.Empty);
			request.SessionID = RemoteServices.Instance.SessionGuidProfileSite;
			request.Admin = string.Empty;
			request.WorldID = this.m_worldID;
			betaLoginProvider.LoginBetaUser(request, this.endBetalogin, this);
		}


		private void endBetalogin(IAuthProvider sender, IAuthResponse response)
		{
			// Special-world info is read before the cancel and success checks, so it is updated
			// even when the login is cancelled or fails.
			processVacationModeInfo(((XmlRpcAuthResponse)response).WorldList);

			if (m_cancelLogin)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CancelledLogin", "Cancelled login"));
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
				return;
			}

			if (!response.SuccessCode.HasValue || response.SuccessCode.Value != 1)
			{
				// On vacation a specific alert is shown; the world list follows only while this
				// screen is still showing, so the vacation notice that replaced it stays.
				if (response.Message == "On Vacation.")
				{
					InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CurrentlyOnVacation", "Currently on vacation"));
					if (InterfaceMgr.Instance.GetTouchInterface().currentState == this)
					{
						InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
					}
				}
				else
				{
					InterfaceMgr.Instance.showAlert(response.SuccessCode + ": " + response.Message);
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_PickWorld());
				}

				return;
			}

			// Box user requires a value of exactly 1, and missing nullable counts default to 0.
			RemoteServices.Instance.BoxUser = response.PremiumBox.HasValue && response.PremiumBox.Value == 1;
			GameEngine.Instance.World.ProfileCrowns = response.Crowns.GetValueOrDefault();
			GameEngine.Instance.premiumTokenManager.ProfilePremiumCards = response.PremiumCards.GetValueOrDefault();
			GameEngine.Instance.World.ProfileCardpoints = response.Cardpoints.GetValueOrDefault();
			GameEngine.Instance.World.ProfileNumFriends = response.Friends.GetValueOrDefault();
			GameEngine.Instance.World.isBigpointAccount = response.isBigPoint;
			RemoteServices.Instance.MapEditor = false;
			GameEngine.Instance.World.MapEditing = false;

			// Each collection is cleared before it is refilled, so no entries from an earlier
			// login remain.
			GameEngine.Instance.premiumTokenManager.ProfilePremiumTokens.Clear();
			foreach (int key in response.Tokens.Keys)
			{
				GameEngine.Instance.premiumTokenManager.ProfilePremiumTokens.Add(key, response.Tokens[key]);
			}

			GameEngine.Instance.cardsManager.ProfileCards.Clear();
			foreach (int key in response.Cards.Keys)
			{
				GameEngine.Instance.cardsManager.addProfileCard(key, response.Cards[key]);
			}

			GameEngine.Instance.cardPackManager.ProfileCardOffers.Clear();

			foreach (int key in response.CardOffers.Keys)
			{
				GameEngine.Instance.cardPackManager.ProfileCardOffers.Add(key, response.CardOffers[key]);
			}
			GameEngine.Instance.cardPackManager.ProfileUserCardPacks.Clear();

			foreach (int cardPackID in response.UserCardPacks.Keys)
			{
				GameEngine.Instance.cardPackManager.ProfileUserCardPacks.Add(cardPackID, response.UserCardPacks[cardPackID]);
			}

			XmlRpcAuthResponse veteranResponse = (XmlRpcAuthResponse)response;
			// A veteran level counts as reached only when its value is exactly 1.
			bool[] veteranLevels = new bool[10]
							   {
								   veteranResponse.VeteranLevel1.HasValue && veteranResponse.VeteranLevel1.Value == 1,
								   veteranResponse.VeteranLevel2.HasValue && veteranResponse.VeteranLevel2.Value == 1,
								   veteranResponse.VeteranLevel3.HasValue && veteranResponse.VeteranLevel3.Value == 1,
								   veteranResponse.VeteranLevel4.HasValue && veteranResponse.VeteranLevel4.Value == 1,
								   veteranResponse.VeteranLevel5.HasValue && veteranResponse.VeteranLevel5.Value == 1,
								   veteranResponse.VeteranLevel6.HasValue && veteranResponse.VeteranLevel6.Value == 1,
								   veteranResponse.VeteranLevel7.HasValue && veteranResponse.VeteranLevel7.Value == 1,
								   veteranResponse.VeteranLevel8.HasValue && veteranResponse.VeteranLevel8.Value == 1,
								   veteranResponse.VeteranLevel9.HasValue && veteranResponse.VeteranLevel9.Value == 1,
								   veteranResponse.VeteranLevel10.HasValue && veteranResponse.VeteranLevel10.Value == 1,
							   };

			bool[] fixedVeteranLevels = veteranLevels;

			// A level-6 value of 2 instead sets the invite-system flag.
			if (veteranResponse.VeteranLevel6.HasValue && veteranResponse.VeteranLevel6.Value == 2)
			{
				GameEngine.Instance.World.InviteSystemNotImplemented = true;
			}
			else
			{
				GameEngine.Instance.World.InviteSystemNotImplemented = false;
			}


			// Free card data is imported only when both the current level and the seconds left are
			// present; its end time is now plus the seconds left, so 3600 gives one hour from now.
			if (veteranResponse.VeteranCurrentLevel.HasValue)
			{
				if (veteranResponse.VeteranSecondsLeft.HasValue)
				{
					GameEngine.Instance.World.importFreeCardData(veteranResponse.VeteranCurrentLevel.Value, fixedVeteranLevels, DateTime.Now.AddSeconds(veteranResponse.VeteranSecondsLeft.Value), DateTime.Now);
				}
			}
			// Runs after the profile cards and the veteran data have been loaded.
			GameEngine.Instance.cardsManager.calcAvailableCategories();

			FreeCardsData.veteranFreeCardsDuration = response.FreeCardDurations;
			// new Guid throws if the returned strings are not valid GUIDs.
			RemoteServices.Instance.UserGuid = new Guid(response.UserGUID);
			RemoteServices.Instance.SessionGuid = new Guid(response.SessionID);
			RemoteServices.Instance.ChatActive = true;
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.General.ScreenState_CompleteWorldLogin());
		}

		/// <summary>
		/// Resets the special-world flag and name, then sets them from the first listed world that
		/// is special and being played.
		/// </summary>
		private void processVacationModeInfo(List<WorldInfo> worldList)
		{
			Kingdoms.Unity.Game.GameState.inSpecialWorld = false;
			Kingdoms.Unity.Game.GameState.specialWorldName = string.Empty;
			foreach (WorldInfo info in worldList)
			{
				if (Kingdoms.Unity.Game.GameState.isSpecialWorld(info.KingdomsWorldID) && info.Playing)
				{
					Kingdoms.Unity.Game.GameState.inSpecialWorld = true;
					Kingdoms.Unity.Game.GameState.specialWorldName = Kingdoms.Unity.Game.GameState.getWorldShortDesc(info);
					break;
				}
			}
		}

		#endregion
	}
}
