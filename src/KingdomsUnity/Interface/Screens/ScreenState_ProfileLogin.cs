/*
 * Signs the player in with the profile server and routes them to the next screen from the reply.
 * EnterState starts the request at once when both email and password are non-empty; beginLogin
 * builds an XML-RPC auth request and endLogin runs as its callback. A failed reply shows an error
 * popup that leads back to the login box. A successful one saves settings, stores the user and
 * session GUIDs for RemoteServices, loads the world list and shield URLs, and picks a world, then
 * applies vacation status, sale timing and purchase restore. The clickedLogin flag is shared by
 * both halves to block repeated requests.
 */
using System;

using AssetLoading;

using Kingdoms;

using Stronghold.AuthClient;
using CommonTypes;

using UnityEngine;


using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

using Stronghold.ShieldClient;
using Kingdoms.Unity.Helper;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_ProfileLogin : ScreenState
    {   
        /// <summary>
        /// Set when a request is sent and cleared only on a failed reply, so a second beginLogin
        /// while one is pending, or after success, returns at once.
        /// </summary>
        bool clickedLogin;
        
        string loginErrorMessage;
        string loginMessage;
        int loginSuccess;
        string Email;
        string Password;

        string specialURL;
        /// <summary>
        /// Set by handleVacationStatus from the reply's OnVacation value; endLogin reads it to
        /// choose between the vacation screen and the sale setup.
        /// </summary>
        bool vacationModeActive;

        string userGUID;
        string username;
        string sessionGUID;
        int onvacation; // we are on vacation flag
        int m_vacactionSecondsLeft;// the length of the vacation remaining;

        TouchLoginBox m_loginbox;

        public ScreenState_ProfileLogin(string email, string password) : base () 
        {
            Email = email;
            Password = password;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.shkLogo.Visible = true;

            // An empty email or password skips the request, leaving only the logo shown.
            if(Email != string.Empty && Password != string.Empty)
            {
                // Automatically start the login if we have the user/pass
                beginLogin(Email,Password);
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.shkLogo.Visible = false;
        }

        void login()
        {
            Email = m_loginbox.Email;
            Password = m_loginbox.Password;
            
            if(Email.Length == 0)
            {
            }
            else if(Password.Length == 0)
            {
            }
            else
            {
                beginLogin(Email,Password);
            }
        }

        void beginLogin(string email, string password)
        {
            UniversalDebugLog.Log("beginning login");
            if (clickedLogin)
            {
                return;
            }
            clickedLogin = true;
            
            XmlRpcAuthProvider authClient = null;
            authClient = XmlRpcAuthProvider.CreateForEndpoint(URLs.ProfileProtocol,
                URLs.ProfileServerAddressLogin,
                URLs.ProfileServerPort,
                URLs.ProfilePath,
                RPCGlobals.XMLRPC);



            XmlRpcAuthRequest authRequest;

            string mac = getMacAddress();

            // The email is passed in both the second and third positions, alongside the password
            // and the MAC value; the other four fields are empty.
            authRequest = new XmlRpcAuthRequest(
                string.Empty,
                email,
                email,
                password,
                string.Empty,
                string.Empty,
                mac,
                string.Empty);

            // Guest accounts are marked by the fixed SteamID value guestlogin, set after the
            // request is constructed.
            if (Program.mySettings.IsGuestAccount)
            {
                authRequest.SteamID = "guestlogin";
            }

            authClient.clientLogin(authRequest, endLogin, this); // pass this to delegate


            UniversalDebugLog.Log("sent request");
        }

        /// <summary>
        /// Derives the world's vacation flags from the reply. OnVacation null or 0 means not on
        /// vacation. The available count starts at 2 minus VacationsTaken, so 1 taken gives 1. A
        /// VacationPossible of 0 or below forces the count to 0, and -1 also sets
        /// VacationNot30Days. A missing VacationPossible forces 0 as well, and a positive one keeps
        /// the 2-minus value.
        /// </summary>
        void handleVacationStatus(ref IAuthResponse response)
        {
            vacationModeActive = false;
            if (response.OnVacation != null && response.OnVacation != 0)
            {
                vacationModeActive = true;
            }

            GameEngine.Instance.World.NumVacationsAvailable = 2 - (int)response.VacationsTaken;
            GameEngine.Instance.World.VacationNot30Days = false;
            // work out how many vacations have been taken and if possible to take another vacation
            if (response.VacationPossible != null)
            {
                if (response.VacationPossible <= 0)
                {
                    GameEngine.Instance.World.NumVacationsAvailable = 0;

                    if (response.VacationPossible == -1)
                    {
                        // We are not 30 days old yet
                        GameEngine.Instance.World.VacationNot30Days = true;
                    }
                }
            }
            else
            {
                // for some reason this wasnt set
                GameEngine.Instance.World.NumVacationsAvailable = 0;
            }
        }



        void endLogin(IAuthProvider sender , IAuthResponse response)
        {

            loginErrorMessage = string.Empty;
            
            // Creates an engine when none exists yet; the failure sound and the World settings
            // below all go through GameEngine.Instance.
            if (GameEngine.Instance == null)
            {
                GameEngine dummyEngine = new GameEngine();
            }

            if(response == null)
            {
                // No reply from the profile server.
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_ConnectionErrorPopup());
                return;
            }
            
            UniversalDebugLog.Log("Login success code: " + response.SuccessCode);

            if(response.SuccessCode != 1)
            {
                // Any SuccessCode other than 1 lands here; clearing clickedLogin lets a later
                // beginLogin send a fresh request.
                clickedLogin = false;

                GameEngine.Instance.playInterfaceSound("ProfileLoginWindow_login_failed");

                loginMessage = response.Message;
                loginSuccess = (int)response.SuccessCode;

                loginErrorMessage = response.Message;
                string errorText;
                // With a message the text reads, for code 3 and message Bad password, Error: (3)
                // Bad password; without one it is just Error: 3.
                if (loginErrorMessage != null)
                {
                    errorText = CommonTypes.SK.Text("GENERIC_Error","Error") + ": (" + loginSuccess + ") " +  loginErrorMessage;
                }
                else
                {
                    errorText = CommonTypes.SK.Text("GENERIC_Error","Error") + ": " + loginSuccess;
                }
                
                // A tap beside the popup leads to the login box as well.
                ScreenState loginBox = new ScreenState_LoginBox();
                // The same login box instance is given as the popup's follow-on state and as its
                // back state.
                ScreenState errorState = new ScreenState_ErrorMessage(CommonTypes.SK.Text("ProfileLoginWindow_Login_User_Failed", "Login User Failed"), errorText, loginBox);
                errorState.SetBackState(loginBox);
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(errorState);
            }
            else
            {
                // Only non-guest credentials are stored in the settings.
                if (!Program.mySettings.IsGuestAccount)
                {
                    Program.mySettings.Username = Email;
                    Program.mySettings.Password = Password;
                }
                // We have a guest account, pull the serials and password from the response
                GuestAccount.Instance.HandleLogin((XmlRpcAuthResponse)response);
                // Successfully logged in!
                
                Program.mySettings.NeverLoggedIn = false;
                Program.mySettings.HasLoggedIn = true;
                Program.mySettings.Save();

                // The Guid constructor throws FormatException when the reply's string is not a
                // valid GUID, which would stop the rest of this handler.
                RemoteServices.Instance.UserGuid = new System.Guid(response.UserGUID); // GUID's are required for various actions we will perform later
                RemoteServices.Instance.SessionGuid = new System.Guid(response.SessionID);
                RemoteServices.Instance.UserName = response.Username;// *important* (2.O) send username with xmlrpc requests.  Allows us to track which user sent the report
                UniversalDebugLog.Log("Set RemoteServices guids");
                    
                WorldListProvider.WorldList = ((XmlRpcAuthResponse)response).WorldList;
                // An empty list only raises an alert. Routing below still runs, and with no world
                // to match it ends at the pick world screen unless the advent calendar or vacation
                // screen is chosen.
                if(WorldListProvider.WorldList.Count == 0)
                {
                    InterfaceMgr.Instance.showAlert("No worlds available");
                }

                specialURL = ((XmlRpcAuthResponse)response).SpecialURL;
                // LoadShieldImages reads this map further down.
                ShieldFactory.ShieldURL = ((XmlRpcAuthResponse)response).Shields;

                loginMessage = response.Message;
                loginSuccess = (int)response.SuccessCode;
                if (loginSuccess == 1)
                {
                    userGUID = response.UserGUID;
                    username = response.Username;
                    sessionGUID = response.SessionID;
                    // A missing OnVacation counts as 0, meaning not on vacation.
                    onvacation = response.OnVacation ?? 0;

                    KingdomsAnalytics.behaviour.linkIdentity(response.UserGUID, username);


                    loginMessage = string.Empty;
                    
                    // Lets see if the user has a last played world
                    int lastWorld = 0;
                    int defaultWorld = Program.mySettings.LastWorldID;
                    // lastWorld stays 0 unless the saved LastWorldID is non-negative and names a
                    // world in the current list, so 0 also means no remembered world.
                    if(Program.mySettings.LastWorldID >= 0)
                    {
                        foreach(WorldInfo worldInfo in WorldListProvider.WorldList)
                        {
                            if(Program.mySettings.LastWorldID == worldInfo.KingdomsWorldID)
                            {
                                lastWorld = worldInfo.KingdomsWorldID;
                            }
                        }
                    }
            
                    // For a guest with no remembered world, the loop takes a new world that is
                    // mobile-only or guest-only. Because the loop does not stop at a match, the
                    // last such world in the list wins.
                    if(GuestAccount.Instance.IsGuestAccount() && lastWorld == 0)
                    {                
                        foreach(WorldInfo worldInfo in WorldListProvider.WorldList)
                        {
                            if(worldInfo.NewWorld)
                            {
                                if(worldInfo.IsMobileOnly || worldInfo.IsGuestOnly)
                                {
                                    lastWorld = worldInfo.KingdomsWorldID;
                                }
                            }   
                        }
                    }

                    
                    // Need to trigger image downloads now that we are logged in
                    LoadShieldImages();
                    
                    // A returning player who is not on vacation goes to the advent calendar,
                    // carrying lastWorld. Otherwise a known world is joined directly with the auto
                    // flag set, and with no world the picker opens.
                    if (!Program.mySettings.IsNewPlayer && onvacation == 0)
                    {
                        // Today's advent calendar first (when the web server has one); it then
                        // goes on to the world as below. A player on vacation gets the vacation
                        // notice below instead, which the calendar's reply must not replace.
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_AdventCalendar(lastWorld));
                    }
                    else if (lastWorld != 0)
                    {
                        // Auto Login and skip the pick world panel
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogInToWorld(lastWorld,true));
                    }
                    else
                    {
                        // Show the pick world menu
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickWorld());
                    }

                    
                    
                }

                // Vacation handling runs after the routing above, so when vacation mode is active
                // the vacation screen is the last state requested in this handler.
                handleVacationStatus(ref response);                
                if (vacationModeActive)
                {
                    int vacationSeconds = (int)response.VacationSecondsLeft;                    
                    m_vacactionSecondsLeft = vacationSeconds;
                    int vacationCancelSeconds = (int)response.VacationSecondsToCancel;
                    // Cancelling is allowed only when CancelVacation is present and non-zero.
                    bool canCancel = false;
                    if (response.CancelVacation != null)
                    {
                        if (response.CancelVacation != 0)
                        {
                            canCancel = true;
                        }
                    }

                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_OnVacation(vacationSeconds,vacationCancelSeconds,canCancel));

                }
                else
                {
                    GameEngine.Instance.World.saleStartTime = (int)response.SaleStartTime;
                    GameEngine.Instance.World.saleEndTime = (int)response.SaleEndTime;
                    GameEngine.Instance.World.salePercentage = (int)response.SalePercentage;

                    // Sale times are seconds counted from the Unix epoch; a value of 3600 gives
                    // one hour past it.
                    DateTime saleStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
                    DateTime saleEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);

                    // only care about the time where we are not already on sale
                    if(saleStart > VillageMap.getCurrentServerTime() && GameEngine.Instance.World.salePercentage > 0)
                    {
                        // diff is the wait until the sale starts, so a sale two hours away
                        // schedules the notice 7200 seconds ahead.
                        TimeSpan diff = (saleStart - VillageMap.getCurrentServerTime());

                        Program.notificationsBehaviour.SetUpcomingSale(diff.TotalSeconds,GameEngine.Instance.World.salePercentage);
                    }
                    // Purchases are restored from the receipt file only once userGUID has been set
                    // by a successful reply.
                    if (userGUID != null)
                    {
                        Program.billingValidator.restorePurchasesFromReceiptFile();
                    }
                    PresetManager.Instance.SetPresetURL(response.PresetURL);
                }
                
            }
        }
        
        /// <summary>
        /// Starts downloads for shield images listed in ShieldFactory.ShieldURL. Only the profile
        /// key is acted on, and the placeholder URL is skipped. Each key is handled in its own try
        /// block, so an exception for one key is logged and the loop moves on.
        /// </summary>
        void LoadShieldImages()
        {
            foreach(String key in ShieldFactory.ShieldURL.Keys)
            {                
                try
                {
                    if(key == "profile")
                    {
                        Debug.LogWarning("load shield images : found profile url " + ShieldFactory.ShieldURL[key]);
                        if(ShieldFactory.ShieldURL[key].ToLowerInvariant() != "/shield/render/profile_coa_placeholder.png")
                        {                        
                            // Grab the id from a file name such as player_24159.png
                            char[] delimiters = {'_','.'};
                            // For player_24159.png, splitting on underscore and dot gives player,
                            // 24159 and png, and vals[1] is the id 24159. A URL with neither
                            // delimiter leaves one element, so indexing vals[1] throws and is
                            // caught below.
                            string[] vals = ShieldFactory.ShieldURL[key].ToLowerInvariant().Split(delimiters);
                            // Call the download for this images
                            new ShieldFactory().downloadPlayerShieldAsync(vals[1],new ShieldFactory.AsyncDelegate(gotShield));
                            
                                
                        }
                    }
                }
                catch(Exception ex)
                {
                    Debug.LogError("load shield images : " + ex.Message);
                }
            }           
        }

        void gotShield()
        {
            UniversalDebugLog.Log("Got player shield");
        }

        String getMacAddress()
        {
            return string.Empty;
        }
    }
}
