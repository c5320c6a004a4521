/*
 * Starts the game as a Unity coroutine and then drives per-frame input, animation and drawing for
 * the self-drawn panels. Main loads settings, localization, the engine, graphics and audio, then
 * loops through login, world download, sprite and interface setup, and an idle wait until quitting
 * or a return to login. InputUpdate, GUIAnimationUpdate, FixedUpdateStuff and DrawStuff do nothing
 * useful until Main has set the shared flags csdRunning and mainFinished. The three panel lists
 * are shared with other code through live getters, and the per-frame methods walk them in a fixed
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using Kingdoms.Unity.Helper;
using Kingdoms.Unity.Game;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace Kingdoms
{
	public static class Program
	{
		public static Hashtable debugInfo;

        /// <summary>
        /// Set once in Main from the current date. Until then, and outside the holiday window, the
        /// seasonal properties all return false.
        /// </summary>
        static bool xmas_period = false;
        public static string steamID = null;
        public static bool arcInstall = false;

		public static int CurrentInstallerBuild = 116;
		
		/// <summary>
		/// Backing cache for mySettings. Stays null until the property is first read.
		/// </summary>
		private static MySettings _mySettings=null;

		public static IBillingBehaviour billingBehaviour;
		public static IBillingValidator billingValidator;
		public static ILocalNotificationBehaviour notificationsBehaviour;
		public static IBrowserBehaviour browserBehaviour;
		public static IEveryplayBehaviour everyplayBehaviour;
		public static IClipboardBehaviour clipboardBehaviour;
		public static IKingdomsEffects effectsBehaviour;
		public static IShareBehaviour shareBehaviour;
		public static IFriendInviteBehaviour inviteBehaviour;

		/// <summary>
		/// Needs both the holiday window and the player's setting. ShowSeasonalFXOption checks only
		/// the window, so the option can be offered while the effect itself is turned off.
		/// </summary>
		public static bool ShowSeasonalFX
		{
            get { return (xmas_period && mySettings.SeasonalSpecialFX); 
			}
		}

        public static bool ShowSeasonalGraphics
        {
            get { return (xmas_period && mySettings.SeasonalWinterLandscape); }
        }

        public static bool ShowSeasonalFXOption
        {
            get { return (xmas_period); }
        }

		public static bool steamActive = false;

        public static List<CommonTypes.SKLang> communityLangs = new List<CommonTypes.SKLang>();

        private static uint timerPeriod = 1;

        public static string WorldName = string.Empty;

        public static string gamersFirstTokenMD5 = string.Empty;

        public static ProfileLoginWindow profileLogin = null;

        public static string installedLangCode = string.Empty;

        public static MySettings mySettings
        {
            get
            {
                // Loads lazily on first access. If MySettings.load returns null, a default
                // MySettings is used instead, so the property never returns null. The defaults are
                // not written back here; shutdown is what saves them.
                if (_mySettings==null)
                {
                    _mySettings = MySettings.load();
                    if (_mySettings == null)
                    {
                        _mySettings = new MySettings();
                    }
                }
                return _mySettings;
            }
        }



		 //these control objects all use delegates
		//we need to process these per-frame in unity which means we have to mimic the functionality of the windows forms
		//graphics buffer update that the Dot Net program does
		static List<CustomSelfDrawPanel> controls = new List<CustomSelfDrawPanel>();
		/// <summary>
		/// Panels in this list are drawn after the main controls list, so they appear over it.
		/// </summary>
		static List<CustomSelfDrawPanel> onTopControls = new List<CustomSelfDrawPanel>();
		/// <summary>
		/// These panels get update, input and drawing even while csdRunning is false, which lets
		/// the login screens work during user entry.
		/// </summary>
		static List<CustomSelfDrawPanel> loginControls = new List<CustomSelfDrawPanel>();
		public static string debugMessageKingdomsDll = string.Empty;

        public static bool steamOverlayActive = false;
        public static bool steamInstall = false;
		public static bool bigpointInstall = false;
        public static bool aeriaInstall = false;
        public static bool gamersFirstInstall = false;
        public static bool gamersFirstError = false;
        public static bool bigpointPartnerInstall = false;
        public static bool winStore = false;

		public static bool userEntryMode = true;
		public static bool formCreated = true;
		public static bool unityReturnToLogin = false;
		public static bool csdRunning = false;
		public static bool mainFinished = false;
		/// <summary>
		/// Guards Main against a second concurrent run. It is cleared only when Main reaches its
		/// end.
		/// </summary>
		public static bool runningmain = false;


		public static System.Collections.IEnumerator Main()
		{
			// A second call made while Main is already running ends at once and yields nothing.
			if (runningmain == false)
			{
				LogHelper.BeginProfile("main-start--");
				LogHelper.ProfileStep("main-start");
				debugInfo = new Hashtable();
				Application.runInBackground = false;
				runningmain = true;
				portTestClass = new ControlPortTestClass();

				portTestClass.Size = new System.Drawing.Size(900, 900);
				// Centres the 900×900 panel on the configured screen. With ScreenWidth 1920, X is
				// 960 − 450 = 510.
				portTestClass.Location = new System.Drawing.Point(mySettings.ScreenWidth / 2 - portTestClass.Width / 2,
					mySettings.ScreenHeight / 2 - portTestClass.Height / 2);

    			System.DateTime now = DateTime.Now;

                // The date is checked only here. The seasonal flags do not change while the game
                // keeps running.
                xmas_period = CommonTypes.HolidayPeriods.xmas(now);

				// The strings of the chosen language, read once before the first screen.
				TextAsset strings = Resources.Load<TextAsset>("Localization/" + mySettings.LanguageIdent);
				// If no localization asset exists for LanguageIdent, no strings are loaded at this
				// point.
				if (strings != null)
				{
					CommonTypes.SKLocalization.LoadLocalizationUnity(mySettings.LanguageIdent, strings.bytes);
				}

                GameEngine engine = new GameEngine();

				LogHelper.EndProfile();
				LogHelper.BeginProfile("main-gameengine_created--");
				LogHelper.ProfileStep("main-gameengine_created");

                 {

                    DXGraphics.GraphicsMgr mgr = new DXGraphics.GraphicsMgr();
					LogHelper.EndProfile();
					LogHelper.ProfileStep("main-graphicsmgr_created");

                    engine.Initialise(mgr);

					LogHelper.ProfileStep("main-gameengine_initialised");
					
                    // Sized after engine.Initialise, which is the step that makes
                    // InterfaceMgr.Instance usable here.
                    InterfaceMgr.Instance.ParentForm.Size = new Size(mySettings.ScreenWidth, mySettings.ScreenHeight);
                    
					Sound.createPlayLists();
			
					Sound.setMusicState(mySettings.Music);
	                // Settings store volumes as 0–100, and the audio engine takes 0.0–1.0. A
	                // MusicVolume of 75 becomes 0.75.
	                GameEngine.Instance.AudioEngine.setMP3MasterVolume((float)mySettings.MusicVolume / (float)100.0, 0);

					Sound.setSFXState(mySettings.SFX);
					Sound.setBattleSFXState(mySettings.BattleSFX);
	                GameEngine.Instance.AudioEngine.setSFXMasterVolume((float)mySettings.SFXVolume / (float)100.0);

					Sound.setEnvironmentalState(mySettings.Environmentals);
	                GameEngine.Instance.AudioEngine.setEnvironmentalMasterVolume((float)mySettings.EnvironmentalVolume / (float)100.0);
                    GameEngine.Instance.AudioEngine.loadAudio();
                    


					RemoteServices.Instance.initChannel(); //init here so that ssl connection is happening while the player is doing the update
					LogHelper.ProfileStep("main-audio_initialised");

					engine.reLogin();

					// After reLogin, the user ID is reset to −1 and the pending callback and
					// queues are cleared. The check after the second reLogin relies on −1 meaning
					// "no user".
					RemoteServices.Instance.UserID = -1;
					RemoteServices.Instance.CommonData_UserCallBack = null;
					RemoteServices.Instance.clearQueues();
					LogHelper.ProfileStep("main-relogin_commondata");

					// Each pass runs the whole path from login screens to the game world. The
					// flags are reset at the top, so a return to login starts from a clean
					// user-entry state.
					do
					{
						unityReturnToLogin= false;
						userEntryMode = true;
						GameEngine.Instance.DoneUnityLogin = false;
						GameEngine.Instance.World.haveInitMapTiles = false;
						csdRunning = true;
                        
						// Yields one frame per pass while userEntryMode is true. Code outside this
						// loop has to clear it to move on to the world download.
						while (userEntryMode)
						{
							if (RemoteServices.Instance == null)
							{
								UniversalDebugLog.Log("Remoteservices instance was NULL");
							}
							else
							{
								InterfaceMgr.Instance.updateLoginPopups();
		                        
								yield return null;
							}
						}
						LogHelper.ProfileStep("main-userentry_finished");
						GameEngine.Instance.reLogin();
						// A failed login, shown by a UserID still at −1, only logs a warning. The
						// startup sequence carries on.
						if (RemoteServices.Instance.UserID == -1)
						{
							Debug.LogWarning("KINGDOMS ORIGNAL WOULD EXIT NOW; User ID is -1");
						}
						LogHelper.ProfileStep("main-relogin_again");
						GameEngine.Instance.World.loadLocalWorldData();
						LogHelper.ProfileStep("main-load_local_worlddata");

	                    
						GameEngine.Instance.World.updateWorldMapOwnership();
						LogHelper.ProfileStep("main-update_worldmap_ownership");
						// Pumps incoming server data and waits about 10 ms between polls until the
						// world download reports complete.
						while (GameEngine.Instance.World.isDownloadComplete() == false)
						{
							RemoteServices.Instance.processData();
							yield return new WaitForSeconds(.01f);
						}

                        GameState.getInstance().MainState = GameState.MainGameState.GameWorld;

                        LogHelper.ProfileStep("main-world_download_dataprocessed");
						GameEngine.Instance.DoneUnityLogin = true;
						LogHelper.ProfileStep("main-initializing sprites");

	                    
						// Sprites are built only after the world data has downloaded and map
						// ownership is updated.
						GameEngine.Instance.World.initSprites(GameEngine.Instance.GFX);
						LogHelper.ProfileStep("main-finished_init_sprites");
						LogHelper.ProfileStep("main-resumingCommonRemote");

						GameEngine.Instance.resumeCommonRemote();

						LogHelper.ProfileStep("main-resumed_common_remote");

						LogHelper.ProfileStep("main-starting audio");

						Sound.playMusic();
						
						Sound.playVillageEnvironmental(19);

						LogHelper.ProfileStep("main-setting up village and cards");
						InterfaceMgr.Instance.setupVillageName();
						GameEngine.Instance.lateStart();

	                InterfaceMgr.Instance.SetUnityCardsButtonAndRightConnector();
						LogHelper.ProfileStep("saving worlddata locally");
						engine.World.saveNamesData();
						LogHelper.ProfileStep("main-save_worlddata_locally");

						// Setting engineRef and mainFinished here turns on GUIAnimationUpdate, and
						// gives shutdown the engine it saves through.
						engineRef = engine;
						mainFinished = true;
						
						if (GameEngine.Instance.World.numVillagesOwned() > 0 
							&& RemoteServices.Instance.ShowAdminMessage == true)
						{
							AdminInfoPopup.showMessage();
						}

                        // Polls at most about once a frame, since the 1 ms wait resumes on a later
                        // frame.
                        while (formCreated)
						{
							if (engine.quitting() == true)
							{
								// Saves data and settings, then messages the login object to quit
								// the app.
								shutdown();
							}
							else if (unityReturnToLogin == true)
							{
								// Going back to login switches to the world-pick screen and clears
								// mainFinished so animation updates stop. It also saves faction
								// and name data and stops the music. The break then lets the outer
								// do-while repeat the whole login sequence.
								InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickWorld());
								mainFinished = false;
								engineRef.World.saveFactionData();
								engineRef.World.saveNamesData();
								Sound.stopMusic();
								GameEngine.Instance.GFX.startPolyUnity();
								
								break;
							}
							yield return new WaitForSeconds(.001f);
						}
					} while (unityReturnToLogin == true);
				}
				LogHelper.ProfileStep("main-finished");
				runningmain = false;
			}
		}

        /// <summary>
        /// Needs engineRef, which Main sets only after the world has loaded. Game data is saved
        /// before the settings, and the quit message is sent last.
        /// </summary>
        public static void shutdown()
        {
            engineRef.World.saveFactionData();
            engineRef.World.saveNamesData();
            Sound.stopMusic();
			// Keeps the collapsed state of the castle wall display in the settings before they are
			// saved.
			Program.mySettings.CastleWalls = CastleMap.displayCollapsed;
            Program.mySettings.Save();
            SendShutDownMessage();
            
        }
      public static void SendShutDownMessage()
            {
                // Looks up the object by name, so a GameObject named LoginObject must exist in the
                // scene.
                GameObject.Find ("LoginObject").SendMessage("AllowQuit"); //Message the login object to shut down the app
        
            }
		public static void ChangeResolution()
		{
			if (InterfaceMgr.Instance != null)
			{
	        InterfaceMgr.Instance.ResolutionChangedUnity();
		    if (InterfaceMgr.Instance.isGreyOutWindow())
			{
				InterfaceMgr.Instance.getGreyOutWindow().ResizeGreyOutUnity();
			}
			}
		}
		
		/// <summary>
		/// Switching to tab 9 and back forces the panels to lay out again for the new size. If the
		/// current tab is 3, it goes 9 then 3. If the current tab is 9, it goes 9 then 0, so the
		/// last switch is still a real change.
		/// </summary>
		public static void ForceTabChangeOnWindowResize()
		{
			if (InterfaceMgr.Instance != null && GameEngine.Instance != null)
			{
				InterfaceMgr.Instance.ResolutionChangedUnity();
				// Reset the panels to the current tab to set positions etc
	            int tab = InterfaceMgr.Instance.getMainTabBar().getCurrentTab();

	            GameEngine.Instance.mainTabChange(9);
	            if (tab == 9)
	            {
	                GameEngine.Instance.mainTabChange(0);
	            }
	            else
	            {
	                GameEngine.Instance.mainTabChange(tab);
	            }
			}
		}
		
		public static void InputUpdate()
		{
			LogHelper.BeginProfile("InputAndCSDUpdate--");
			// While the on-screen keyboard is shown, panels, tooltips and the engine get no input
			// for that frame.
			if (TouchScreenKeyboard.visible)
			{
				return;
			}
			
			InputState inputState;
			TouchInputState touchInput  = new TouchInputState();
			touchInput.getInput();
			MouseInputState mouseInput = new MouseInputState();
			mouseInput.getInput();
			
			Rectangle csdScreenRect = new Rectangle(0, 0, Screen.width, Screen.height);
			bool   usingMouse                = false;
			// Live touches take priority. The mouse is used only in the editor, and only while the
			// pointer is inside the screen. Otherwise the touch state is used even when it holds
			// no touches.
			if ((touchInput.touches != null) && (touchInput.touches.Length > 0))
			{
				//using touch
				inputState         = touchInput;
				usingMouse = false;
			}
			else if ((Application.isEditor == true) && (csdScreenRect.Contains(mouseInput.mousePos) == true))
			{
				inputState         = mouseInput;
				usingMouse = true;
			}
			else
			{
				//only using touch
				inputState         = touchInput;
				usingMouse = false;

			}
			
			//This will tell us if a button was actually clicked in a particular CSD update loop. Used if an animation is too quick for the player to see
			//a button click.
			CustomSelfDrawPanel.triggeredClickDelegateThisFrame = false;
			
			if (loginControls != null)
			{
				for(int i=0;i<loginControls.Count;i++)
				{
					if (loginControls[i] == null)
					{
						throw new Exception("Tried to access a null CSDPanel in loginControls");
					}
					else
					{
					  loginControls[i].updateUnity();
						
						// Count is checked again because updateUnity can remove panels from this
						// list. Without the check, the index could run past the end.
						if(i < loginControls.Count)
			  		  loginControls[i].UnityHandleInputUpdate(inputState);
					}
				}
			}
			// Now the controls to overlay
			if (csdRunning == true)
			{
				// Cleared whenever the left button is not held. Panels can set it again while they
				// handle input later this frame.
				if (!Input.GetMouseButton(0))
				{
					CustomSelfDrawPanel.MouseIsOverCSDControl = false;
				}
				// shiftPressed is true only on the frame Left Shift goes down. shiftPressedAlways
				// stays true for as long as it is held.
				if (Input.GetKeyDown(KeyCode.LeftShift))
				{
					GameEngine.shiftPressed = true;
				}
				else
				{
	                GameEngine.shiftPressed = false;
				}
				if (Input.GetKey(KeyCode.LeftShift))
				{
					GameEngine.shiftPressedAlways = true;
				}
				else
				{
		                GameEngine.shiftPressedAlways = false;
				}
			
				if (onTopControls != null)
				{
					for(int i=0;i<onTopControls.Count;i++)
					{
						if (onTopControls[i] == null)
						{
							throw new Exception("Tried to access a null CSDPanel in loginControls");
						}
						else
						{
							onTopControls[i].updateUnity();
							
							if(i < onTopControls.Count)
							onTopControls[i].UnityHandleInputUpdate(inputState);
						}
					}
				}
				
				// Input runs in this order: login panels, on-top panels, main controls, tooltip,
				// then the engine. The engine always gets the touch state, never the mouse state.
				for(int i=0;i<controls.Count;i++)
				{
					if (controls[i] == null)
					{
						throw new Exception("Tried to access a null CSDPanel in loginControls");
					}
					else
					{
						controls[i].updateUnity();
						

						if(i < controls.Count)
							controls[i].UnityHandleInputUpdate(inputState);
					}
				}
				
				//for tooltips
				if (InterfaceMgr.m_currentCustomTooltip != null)
				{
					InterfaceMgr.m_currentCustomTooltip.updateUnity();
					InterfaceMgr.m_currentCustomTooltip.UnityHandleInputUpdate(inputState);
				}
				GameEngine.Instance.manageInput(touchInput);
			}
			LogHelper.EndProfile();
		}
		
		/// <summary>
		/// Does nothing until Main sets mainFinished, because engineRef and the main interface are
		/// not ready before then.
		/// </summary>
		public static void GUIAnimationUpdate()
		{
			if (mainFinished == true)
			{
					
				InterfaceMgr.Instance.updateDXCardBar();
				InterfaceMgr.Instance.updateDXPlaybackBar();
	
				engineRef.run();
				PizzazzPopupWindow.updatePizzazz();
				InterfaceMgr.Instance.updatePopups();
				InterfaceMgr.Instance.getMainTabBar().update();
			}
		}

		public static void FixedUpdateStuff()
		{
			// The touch interface is updated only once Main has reached the user-entry stage.
			if (csdRunning == true)
					{
						InterfaceMgr.Instance.GetTouchInterface().Update();
					}
		}
        
        public static void DrawStuff()
		{	
			// Reset every frame, so debugInfo["culled"] holds only what was added during this
			// frame's draws. debugInfo is created in Main, so this method needs Main to have
			// started.
			numCulled = 0;
			LogHelper.BeginProfile("loginControlsDraw--");
			if(loginControls != null)
			{
				for(int i=0;i<loginControls.Count;i++)
				{
						loginControls[i].drawUnity();
				}
			}
			LogHelper.EndProfile();
			if (csdRunning == true)
			{		
				LogHelper.BeginProfile("controlsDraw--");
				for (int i=0;i<controls.Count;i++)
				{
					try
					{
						// An exception from one main-list panel is logged, and the rest still
						// draw. Login and on-top panels are not wrapped this way.
						controls[i].drawUnity();
					}
					catch (Exception e)
					{
						UniversalDebugLog.Log("A CSD exception! " + e.ToString());
					}
				}
				LogHelper.EndProfile();
				LogHelper.BeginProfile("onTopControlsDraw--");
				if(onTopControls != null)
				{
					for(int i=0;i<onTopControls.Count;i++)
					{
							onTopControls[i].drawUnity();
					}
				}
				LogHelper.EndProfile();
				// Drawn last so the tooltip sits above every panel. Unlike InputUpdate, no null
				// check is made here, so a current tooltip must exist while csdRunning is true.
				InterfaceMgr.m_currentCustomTooltip.GetCustomTooltipPanel().drawUnity();
			}
			debugInfo["culled"] = numCulled;
        }
        
        public static List<CustomSelfDrawPanel> GetControlsList
        {
            // Returns the live list, not a copy. Changes made by callers take effect in the next
            // update and draw.
            get{
				return controls;
				
			}
        }
        
        public static List<CustomSelfDrawPanel> GetOnTopControlsList
        {
            get{
				return onTopControls;
				
			}
        }
        
        public static List<CustomSelfDrawPanel> GetLoginControlsList
        {
            get{
				return loginControls;
				
  			}
        }
        
		public static bool resolutionWasChanged = false;

		public static GameEngine engineRef = null;

		static ControlPortTestClass portTestClass;

		/// <summary>
		/// portTestClass is created in Main, so this must not be called before Main has run.
		/// </summary>
		public static void DisplayPortTestPanel()
		{
			portTestClass.init();
		}

		public static int numCulled = 0;
		
		public static void SetNumBattleFrameSkips(int numToProcess)
		{
			// The frame-skip count is passed on only while a castle battle exists. Otherwise the
			// call has no effect.
			if (GameEngine.Instance.CastleBattle != null)
			{
				GameEngine.Instance.CastleBattle.setIOSFrameSkip(numToProcess);
				
			}
		}
		
	}
}
