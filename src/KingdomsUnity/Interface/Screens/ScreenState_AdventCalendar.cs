/*
 * Fetches the player's daily advent calendar from the profile web server on entry and shows it in
 * a popup, or moves straight on when there is nothing to play. AdventCalendarState turns the JSON
 * reply into doors, guesses, chances, prizes and days remaining. ScreenState_AdventCalendar posts
 * the login call, checks the parsed state and hands it to AdventCalendarPopupLayout. Every early
 * exit and the Close button go through onClose, which picks the next screen from the world ID
 * given to the constructor.
 */
using System;
using System.Collections.Generic;
using CommonTypes;
using WelneVan.Unity.HTTP;
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
	public class AdventCalendarState
	{
		/// <summary>
		/// These start as empty arrays, so the door count check sees a length of 0 when the reply
		/// has no doors.
		/// </summary>
		public int[] Doors = new int[] { };
		public int Guesses;
		public bool Won;
		public int Chances;
		public int[] Prizes = new int[] { };
		public int DaysToGo;

		public AdventCalendarState()
		{
		}
		/// <summary>
		/// daystogo is read from the top level and the calendar data from compo. Bad JSON, a
		/// missing key or a wrong type is caught and returns false, possibly after some fields have
		/// already been set.
		/// </summary>
		public bool ParseLoginResponse(Response response)
		{
			try
			{
				Dictionary<string,object> response_json = (Dictionary<string,object>)Program.billingBehaviour.ParseJSON(response.Text);
				Dictionary<string,object> compo = (Dictionary<string,object>)response_json["compo"];
				DaysToGo = Convert.ToInt32(response_json["daystogo"]);
				parseState(compo);

				Debug.Log("Advent login data: " + response.Text);
				return true;

			}
			catch (Exception ex)
			{
				Debug.LogError("Unable to parse advent login: " + ex.Message);
			}
			return false;
		}

		public bool ParseDoorResponse(Response response)
		{
			try
			{
				Dictionary<string,object> response_json = (Dictionary<string,object>)Program.billingBehaviour.ParseJSON(response.Text);
				// A reply containing an error key counts as failure and leaves the current state
				// untouched.
				if (response_json.ContainsKey("error"))
				{
					return false;
				}
				Dictionary<string,object> compo = (Dictionary<string,object>)response_json["compo"];
				parseState(compo);
				Debug.Log("Advent door data: " + response.Text);
				
				return true;
				
			}
			catch (Exception ex)
			{
				Debug.LogError("Unable to parse advent attempt: " + ex.Message);
			}
			return false;
		}

		private void parseState(Dictionary<string, object> compo)
		{
			foreach (KeyValuePair<string, object> kvp in compo)
			{
				// Null entries are skipped, so a null today or chances keeps the previous values.
				if (kvp.Value == null)
				{
					continue;
				}
				if (kvp.Key == "today")
				{
					Dictionary<string, object> today = (Dictionary<string, object>)compo["today"];
					foreach (KeyValuePair<string, object> dayKvp in today)
					{
						switch (dayKvp.Key)
						{
							case "guesses":
								Guesses = Convert.ToInt32(dayKvp.Value);
								break;
							case "won":
								Won = Convert.ToBoolean(dayKvp.Value);
								break;
							case "doors":
								List<object> doors = (List<object>)dayKvp.Value;
								Doors = new int[doors.Count];
								for (int i = 0; i < doors.Count; ++i)
								{
									Doors[i] = Convert.ToInt32(doors[i]);
								}
								break;
							case "actual_prizes":
								List<object> prizes = (List<object>)dayKvp.Value;
								Prizes = new int[prizes.Count];
								for (int i = 0; i < prizes.Count; ++i)
								{
									// Empty prize entries become 0 instead of being passed to
									// Convert.ToInt32.
									if (string.IsNullOrEmpty(prizes[i].ToString()))
									{
										Prizes[i] = 0;
									}
									else
									{
										Prizes[i] = Convert.ToInt32(prizes[i]);
									}
								}
								break;
							default:
								break;
						}
					}
				}
				else if (kvp.Key == "chances")
				{
					// chances sits beside today in compo, not inside it.
					Chances = Convert.ToInt32(kvp.Value);
				}
			}
		}
	}

	internal class ScreenState_AdventCalendar : ScreenState
	{
		AdventCalendarState m_CalendarState;
		int autoJoinWorldID;

		public ScreenState_AdventCalendar(int worldID)
		{
			autoJoinWorldID = worldID;
		}
		public override void EnterState(TouchInterfacePanel panel)
		{
			ignoreDXInput = true;

			Dictionary<string,string> postData = new Dictionary<string,string>();
			postData.Add("interface", "IChristmas_onLogin");
			postData.Add("data","{ \"userguid\" : \"" + RemoteServices.Instance.UserGuidProfileSite + "\", \"sessionguid\" : \"" + RemoteServices.Instance.SessionGuidProfileSite + "\" }");
			
			RPCGlobals.HTTP.beginPostRequest(URLs.ProfileProtocol+"://"+URLs.ProfileServerAddressWeb+"/christmas/api/", onInitialCallback, postData);
		}

		private void onInitialCallback(global::WelneVan.Unity.HTTP.Response response)
		{
			// A missing response, any non-200 status or a parse failure goes straight to the next
			// screen without showing anything.
			if (response == null || response.status != 200)
			{
				onClose();
				return;
			}

			m_CalendarState = new AdventCalendarState();
			if (!m_CalendarState.ParseLoginResponse(response))
			{
				onClose();
				return;
			}

			// No popup is shown when the day's guesses are used up, the day is already won, or
			// there are no doors: Guesses 3 with Chances 3 closes at once.
			if (m_CalendarState.Guesses >= m_CalendarState.Chances || m_CalendarState.Won || m_CalendarState.Doors.Length < 1)
			{
				onClose();
				return;
			}

			AdventCalendarPopupLayout controls = new AdventCalendarPopupLayout(m_CalendarState);

			controls.fitContents();
			// A narrow popup whose Close button routes through onClose, with its borders replaced
			// by a red one and then a gold one.
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetNarrowPopup(controls, false);
			popup.AddButton(onClose, SK.Text("GENERIC_Close", "Close"));
			popup.hideCloseButton();
			popup.removeBorders();
			popup.addBorder(ARGBColors.Red);
			popup.addBorder(ARGBColors.Gold);
			
		}

		/// <summary>
		/// A positive ID logs into that world, 0 opens the world picker, and a negative ID just
		/// leaves the menu through TapOutOfMenu.
		/// </summary>
		private void onClose()
		{
			// Check we want to display anything after the popup
			if (autoJoinWorldID > 0)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogInToWorld(autoJoinWorldID, true));
			}
			else if (autoJoinWorldID == 0)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickWorld());
			}
			else
			{
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
			}
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			ignoreDXInput = false;
		}
	}
}
