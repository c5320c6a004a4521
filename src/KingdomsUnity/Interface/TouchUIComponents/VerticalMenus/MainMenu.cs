/*
 * Builds the main navigation list of the touch side menu and maps each entry to a handler that
 * either switches the touch interface to another screen state or opens a web page. populateMenu
 * clears the menu, sets its title, then adds rows in a fixed order. Some rows depend on
 * guest-account status, on whether the world has ended, and on whether the user's card data has a
 * nonzero premiumCard. The handlers use ChangeState, ChangeStateReversible or ChangeStateNested on
 * the touch interface. openProfileSiteUrl adds the user, session and language to a profile-site
 * address before opening it.
 */
using System;
using Kingdoms;
using KingdomsUnity.Interface.Screens;


namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class MainMenu : TouchSideMenu
    {
        public MainMenu() : base() {}

        /// <summary>
        /// Clears options and content first, so each call rebuilds the list from the current
        /// account, world and card state.
        /// </summary>
        public void populateMenu()
        {
            ClearOptions();
            ClearContent();
            SetTitle(CommonTypes.SK.Text("Touch_BtnMenu", "Menu"));

            if (GuestAccount.Instance.IsGuestAccount())
            {
                // A guest who can still rename, or whose email is not yet authenticated, gets this
                // prompt as the first row. It is tinted with the confirm colour and highlighted so
                // it stands out from the rest.
                if (GuestAccount.Instance.IsRenameable() || !GuestAccount.Instance.IsEmailAuthenticated())
                {
                    SideNavItem navItem = addNavItem(GFXLibrary.TouchEdit, CommonTypes.SK.Text("TOUCH_X_SetUsernameAndEmail", "Set username and email"),
                    clickSetUsernameAndEmail);

                    navItem.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
                    navItem.IsHighlighted = true;
                }
            }

            addNavItem(GFXLibrary.VillageTabBar_1_Normal, CommonTypes.SK.Text("PremiumCardsPanel_Village_Overview", "Village Overview"),
                clickVillageOverview);

            addNavItem(GFXLibrary.VillageTabBar_6_Normal, CommonTypes.SK.Text("UnitsPanel_Units", "Units"),
                clickUnits);

            addNavItem(GFXLibrary.TouchAttacks, CommonTypes.SK.Text("AllArmiesPanel_Attacks", "Attacks"),
                clickAttacks);

            addNavItem(GFXLibrary.tab_4_normal, CommonTypes.SK.Text("GENERIC_Achievements", "Achievements"),
                openAchievements);

            addNavItem(GFXLibrary.TouchSort, CommonTypes.SK.Text("Touch_Leaderboard", "Leaderboard"),
                openLeaderboard);

            addNavItem(GFXLibrary.TouchSearch, CommonTypes.SK.Text("Stats_Seaarch", "Search"),
                clickSearch);

            addNavItem(GFXLibrary.TouchSearch, CommonTypes.SK.Text("SearchForVillagePopup_search_by_ID", "Search By Village ID"),
                findVillage);

            addNavItem(GFXLibrary.TouchMailIcon, CommonTypes.SK.Text("MailScreen_Mail", "Mail"),
                clickMail);

            addNavItem(GFXLibrary.mrhp_reports, CommonTypes.SK.Text("Reports_Reports", "Reports"),
                clickReports);

            // The card data is read once and reused by the second premium check below. Both
            // premium blocks need the world to still be running, so after the world ends neither
            // Premium Features row appears.
            CommonTypes.CardData cardData = GameEngine.Instance.cardsManager.UserCardData;
            // A premiumCard of 0 leads Premium Features to clickPremiumFeatures. Any other value
            // skips this row and uses the later block, where the same label leads to
            // clickOfflineSettings.
            if (!GameEngine.Instance.World.WorldEnded && cardData.premiumCard == 0)
            {
                addNavItem(GFXLibrary.TouchPremium, CommonTypes.SK.Text("Touch_Premium_Features", "Premium Features"),
                    clickPremiumFeatures);
            }

            addNavItem(GFXLibrary.avatar_bust, CommonTypes.SK.Text("AllArmiesPanel_Avatar", "Avatar"),
                clickAvatar);

            addNavItem(GFXLibrary.TouchBrowser, CommonTypes.SK.Text("TOUCH_Y_HowToPlay", "How to Play"),
                clickHelpBrowser);

            addNavItem(GFXLibrary.SettingsButton , CommonTypes.SK.Text("MENU_Settings", "Settings"),
                clickSettings);

            // This condition is the exact negation of the guest prompt condition above. Either the
            // set-username prompt or the account-details row is shown, never both; for example, a
            // guest who is not renameable and is email-authenticated sees only this row.
            if (!GuestAccount.Instance.IsGuestAccount() || (!GuestAccount.Instance.IsRenameable() && GuestAccount.Instance.IsEmailAuthenticated()))
            {
                addNavItem(GFXLibrary.TouchEdit, CommonTypes.SK.Text("TOUCH_X_ViewAccountDetails", "View Account Details"),
                    openAccountInfo);
            }

            addNavItem(GFXLibrary.TouchHelpQuestionMark, CommonTypes.SK.Text("MENU_Support", "Support"),
                    clickSupport);

            // With a nonzero premiumCard in a running world, Premium Features opens offline
            // settings and a Vacation Mode row is added. In the same case doLogout also goes to
            // offline settings.
            if (!GameEngine.Instance.World.WorldEnded && cardData.premiumCard != 0)
            {
                addNavItem(GFXLibrary.TouchPremium, CommonTypes.SK.Text("Touch_Premium_Features", "Premium Features"),
                    clickOfflineSettings);

                addNavItem(GFXLibrary.TouchScreenPremium, CommonTypes.SK.Text("PremiumCardsPanel_Vacation_Mode", "Vacation Mode"),
                    openVacationMenu);
            }

            // Swap Worlds calls doLogout, which does not always log out; see the premium check
            // there.
            addNavItem(GFXLibrary.tab_world_normal, CommonTypes.SK.Text("LogoutPanel_Swap_Worlds", "Swap Worlds"),
                doLogout);

            addNavItem(GFXLibrary.TouchBrowser, CommonTypes.SK.Text("FactionsSidebar_Forum", "Forum" ),
                clickForum);
        }

        /// <summary>
        /// The account page URL gets the user, session and language query parameters through
        /// openProfileSiteUrl.
        /// </summary>
        void openAccountInfo()
        {
            openProfileSiteUrl(URLs.AccountInfoURL);
        }

        void claimStarterPack()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEClaimStarterPack());
        }

        /// <summary>
        /// Gets both the battle data and the report for the tutorial battle from the ReportsManager
        /// singleton, and passes the pair to the watch-battle screen. The order of arguments is
        /// report first, then battle data.
        /// </summary>
        public void ShowTutorialBattle()
        {
            ReportsManager rm = ReportsManager.instance;
            CommonTypes.ViewBattle_ReturnType battleData = rm.GetTutorialBattleData();
            CommonTypes.GetReport_ReturnType report = rm.GetTutorialBattleReport();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WatchBattle(report, battleData));
        }

        void clickVillageOverview()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new Screens.ScreenStates.General.ScreenState_VillageOverview());
        }

        void clickHelpBrowser()
        {
            // Hands the address to Unity's Application.OpenURL, which opens it outside the game.
            UnityEngine.Application.OpenURL("https://www.castle-game.example/help-faq");
        }

        void clickForum()
        {
            UnityEngine.Application.OpenURL("https://forum.castle-game.example/viewforum.php?f=442");
        }

        void clickHelpInAppBrowser()
        {
            // Opens the page through Program.browserBehaviour instead of Application.OpenURL.
            Program.browserBehaviour.openBrowserPage("https://dev.castle-game.example/help-faq");
        }

        void clickSupport()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.Menu.ScreenState_SupportMenu());
        }

        void clickSearch()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenState_UserSearch());
        }

        void clickUnits()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_UnitList());
        }

        void clickCustomise()
        {
        }

        /// <summary>
        /// Uses the same test as the second premium block in populateMenu. A premium user in a
        /// running world is sent to offline settings instead of the log-out-of-world screen.
        /// </summary>
        void doLogout()
        {
            CommonTypes.CardData cardData = GameEngine.Instance.cardsManager.UserCardData;
            if (!GameEngine.Instance.World.WorldEnded && cardData.premiumCard != 0)
            {
                clickOfflineSettings();
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new Screens.ScreenStates.Login.ScreenState_LogOutOfWorld());
            }
        }
        void findVillage()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenState_FindByID());
        }

        void findPlayer()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenState_UserSearch());
        }

        void openLeaderboard()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_LeaderboardOverview());
        }

        void clickSettings()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_Settings());
        }

        void clickMonks()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_MonkList());
        }

        void clickAvatar()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_AvatarEditor());
        }

        void clickMerchants()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_MerchantList());
        }

        void clickReinforcements()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ReinforcementList());
        }

        void clickScouts()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ScoutList());
        }

        void clickAttacks()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_AttackList());
        }

        void clickMail()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.Menu.ScreenState_MailFolder(-1L));
        }

        void openAchievements()
        {
            // Opens achievements for the signed-in user, identified by
            // RemoteServices.Instance.UserID.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_UserAchievements(RemoteServices.Instance.UserID));
        }

        void clickFactionInvites()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_FactionInvites());
        }

        void clickReports()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.General.ScreenState_Reports());
        }
        void clickSetUsernameAndEmail()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_SetUsernameAndEmail());
        }
        void openVacationMenu()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenStates.General.ScreenState_VacationModePopup());
        }
        void clickPremiumFeatures()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_PremiumFeatures());
        }
        void clickOfflineSettings()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_OfflineSettings());
        }

        void openShieldDesigner()
        {
            openProfileSiteUrl(URLs.shieldDesignerURL);
        }

        /// <summary>
        /// Guid.ToString() gives the hyphenated 36-character form, and Replace strips the hyphens
        /// to 32 hex digits. A language ident of "EN" becomes "&amp;lang=en". The result is
        /// url?u=&lt;32 hex&gt;&amp;s=&lt;32 hex&gt;&amp;lang=en, so the given url is expected to
        /// have no query string of its own.
        /// </summary>
        void openProfileSiteUrl(string url)
        {
            string openURL = url + "?u=" + RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty) +
                "&s=" + RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty);

            openURL += "&lang=" + Program.mySettings.LanguageIdent.ToLower();
            
            // If OpenURL throws, the exception message is logged and the user gets a localized
            // alert instead of a crash.
            try
            {
                UnityEngine.Application.OpenURL(openURL);
            }
            catch (System.Exception e)
            {
                UniversalDebugLog.Log(e.Message);
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_CantOpenBrowser", "Couldn't open your browser"));
            }
        }
    }
}
