/*
 * Fills a touch side menu with settings entries and rebuilds it in place for each sub-page: the
 * main page, audio, language and map-drawing options. Each page starts with ClearContent and then
 * re-adds its items, reading the current values from Program.mySettings so highlights match stored
 * state. Toggle handlers flip a setting and then either highlight the tapped item directly or
 * redraw the whole page. Handlers that need to know which item was tapped read
 * CustomSelfDrawPanel.StaticClickedControl, so they rely on running inside that item's click.
 * Settings are written through savePrefs or Save, and a few values go straight to Unity's
 * PlayerPrefs.
 */
#region using

using System;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using UnityEngine;

#endregion

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    internal class SettingsListMenu : TouchSideMenu
    {
        public SettingsListMenu()
        {
        }

        /// <summary>
        /// Kept so enableNotifications can update the highlight of the item populateMenu created;
        /// it is assigned only by populateMenu.
        /// </summary>
        private SideMenuItem notificationItem;

        private LogoutOptionsWindow2 logoutPopup;

        /// <summary>
        ///     Refreshs this instances contents: Toggles, menu items etc.
        /// </summary>
        public void populateMenu()
        {
            // Clearing first lets populateMenu be called repeatedly without stacking duplicate
            // items.
            ClearContent();
            // Each toggle starts highlighted from the stored flag; its click flips that flag
            // through ToggleOption with the matching key.
            addToggle(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_VillageIDs", "Village IDs"),
                      Program.mySettings.viewVillageIDs).setClickDelegate(delegate
                {
                    ToggleOption("MYSETTINGS_viewVillageIDs");
                });

            addToggle(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_CapitalIDs", "Capital IDs"),
                      Program.mySettings.viewCapitalIDs).setClickDelegate(delegate
                {
                    ToggleOption("MYSETTINGS_viewCapitalIDs");
                });

            //Language            
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("Touch_BtnLanguage", "Language"),
                       openLanguage);
            //Audio
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_Audio", "Audio"),
                       openAudio);
            //Interface scale
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_UIScale", "Interface Scale"),
                       openUIScale);

            // The highlight here comes from the notification behaviour's live state, not from a
            // stored setting.
            notificationItem = addMenuItem(GFXLibrary.SettingsButton, 
                CommonTypes.SK.Text("TOUCH_X_Notifications", "Notifications"), 
                enableNotifications);
            notificationItem.IsHighlighted = Program.notificationsBehaviour.NotificationsEnabled();
        }

        /// <summary>
        /// Maps a key to one boolean in mySettings, flips it and keeps the new value in bOption
        /// through the chained assignment. A key matching no case changes nothing, but prefs are
        /// still saved and the tapped item is unhighlighted, because bOption stays false.
        /// </summary>
        private void ToggleOption(string prefskey)
        {
            bool bOption = false;
            switch (prefskey)
            {
                        case "MYSETTINGS_viewVillageIDs":
                            bOption = Program.mySettings.viewVillageIDs = !Program.mySettings.viewVillageIDs;
                            break;
                        case "MYSETTINGS_viewCapitalIDs":
                            bOption = Program.mySettings.viewCapitalIDs = !Program.mySettings.viewCapitalIDs;
                            break;
                        case "MYSETTINGS_DisableEveryplay":
                            bOption = Program.mySettings.DisableEveryplay = !Program.mySettings.DisableEveryplay;
                            break;
                        case "MYSETTINGS_OldSprites":
                            bOption = Program.mySettings.OldSprites = !Program.mySettings.OldSprites;
                            break;
                        case "MYSETTINGS_NoSprites":
                            bOption = Program.mySettings.NoSprites = !Program.mySettings.NoSprites;
                            break;
            }
            Program.mySettings.savePrefs();

            // The tapped control is treated as the SideNavItem addToggle created, so its highlight
            // can be set without redrawing the page.
            SideNavItem item = (SideNavItem)CustomSelfDrawPanel.StaticClickedControl;
            if (item != null)
                item.IsHighlighted = bOption;
        }
        /// <summary>
        /// isOn is the state before the tap, so registration, highlight and alert all use its
        /// inverse.
        /// </summary>
        private void enableNotifications()
        {
            var isOn = Program.notificationsBehaviour.NotificationsEnabled();

            Kingdoms.Program.notificationsBehaviour.RegisterNotifications(!isOn);

            notificationItem.IsHighlighted = !isOn;
            // The user has changed the toggle to their preference
            // Stop the prompt appearing
            if (notificationItem.IsHighlighted)
            {
                // The prompt flag is set only when notifications end up on; turning them off
                // leaves it unchanged.
                PlayerPrefs.SetInt("MYSETTINGS_NotificationPromptDisabled", 1);
            }
            

            if (isOn)
                Kingdoms.InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text(
                    "TOUCH_X_NotificationsOff", "Notifications off"));
            else
                Kingdoms.InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text(
                    "TOUCH_X_NotificationsOn", "Notifications on"));
        }

        /// <summary>
        /// Clears the settings object and every PlayerPrefs key, shows a restart alert and then
        /// quits the application.
        /// </summary>
        private void resetInstallation()
        {
            MySettings.Reset();
            PlayerPrefs.DeleteAll();
            InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_DataReset", "Data reset, please restart"));

            Application.Quit();
        }

        /// <summary>
        /// Flips one map drawing flag, then rebuilds the page so every highlight reflects the new
        /// values before the settings are saved.
        /// </summary>
        private void ToggleMapOption(string prefsKey)
        {
            switch (prefsKey)
            {
                        case  "MYSETTINGS_MapScreenNoUpdate":
                            Program.mySettings.MapScreenNoUpdate = !Program.mySettings.MapScreenNoUpdate;
                            break;
                        case  "MYSETTINGS_MapScreenNoUpdateArmyAll":
                            Program.mySettings.MapScreenNoArmyUpdate = !Program.mySettings.MapScreenNoArmyUpdate;
                            break;
                        case  "MYSETTINGS_MapScreenNoUpdateArmyDraw":
                            Program.mySettings.MapScreenNoArmyDraw = !Program.mySettings.MapScreenNoArmyDraw;
                            break;
                        case  "MYSETTINGS_MapScreenNoUpdateVillageAll":
                            Program.mySettings.MapScreenNoVillageUpdate = !Program.mySettings.MapScreenNoVillageUpdate;
                            break;
                        case "MYSETTINGS_MapScreenNoUpdateVillageDraw":
                            Program.mySettings.MapScreenNoVillageDraw = !Program.mySettings.MapScreenNoVillageDraw;
                            break;
                        case "MYSETTINGS_MapScreenNoUpdateText":
                            Program.mySettings.MapScreenNoText = !Program.mySettings.MapScreenNoText;
                            break;
                        case "MYSETTINGS_MapScreenNoUpdateTiles":
                            Program.mySettings.MapScreenNoTiles = !Program.mySettings.MapScreenNoTiles;
                            break;
            }

            openMapOptions();
            Program.mySettings.savePrefs();
        }

        /// <summary>
        /// Cycles 0, 1, 2, 3 and back to 0; rebuilding the page updates the number shown on the
        /// palette item.
        /// </summary>
        private void cyclePalettes()
        {
            Program.mySettings.palette++;
            if (Program.mySettings.palette > 3) Program.mySettings.palette = 0;
            openMapOptions();
        }

        /// <summary>
        /// The stored flags mean "no update" or "no drawing", so each toggle is highlighted when
        /// its flag is false, meaning the feature is on.
        /// </summary>
        private void openMapOptions()
        {
            ClearContent();
            addToggle(GFXLibrary.SettingsButton, "All Updates & Drawing", !Program.mySettings.MapScreenNoUpdate)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdate"));
            addToggle(GFXLibrary.SettingsButton, "Village Drawing", !Program.mySettings.MapScreenNoVillageDraw)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdateVillageDraw"));
            addToggle(GFXLibrary.SettingsButton, "Village Drawing & Updates", !Program.mySettings.MapScreenNoVillageUpdate)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdateVillageAll"));
            addToggle(GFXLibrary.SettingsButton, "Army Drawing", !Program.mySettings.MapScreenNoArmyDraw)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdateArmyDraw"));
            addToggle(GFXLibrary.SettingsButton, "Army Drawing & Updates", !Program.mySettings.MapScreenNoArmyUpdate)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdateArmyAll"));
            addToggle(GFXLibrary.SettingsButton, "Text", !Program.mySettings.MapScreenNoText)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdateText"));
            addToggle(GFXLibrary.SettingsButton, "Tiles", !Program.mySettings.MapScreenNoTiles)
                    .setClickDelegate(() => ToggleMapOption("MYSETTINGS_MapScreenNoUpdateTiles"));
            addNavItem(GFXLibrary.SettingsButton, "Palette: " + Program.mySettings.palette, cyclePalettes);
        }

        /// <summary>
        /// Creates a full-width item at the minimum button height, passing false to addItem;
        /// callers attach their own click delegate to the returned item.
        /// </summary>
        private SideNavItem addToggle(BaseImage icon, string label, bool flag)
        {
            SideNavItem m = new SideNavItem();
            m.Icon = icon;
            m.Text = label;
            m.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
            m.IsHighlighted = flag;
            addItem(m, false);
            return m;
        }

        /// <summary>
        /// Pushed as a nested state, in contrast to the plain ChangeState used by startTutorial.
        /// </summary>
        private void openUIScale()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_AdjustUIScale());
        }

        #region Audio

        /// <summary>
        /// Rebuilds the audio page, saves and then pushes all four states to Sound on every call.
        /// Each toggle handler therefore calls back here after flipping its flag, and opening the
        /// page also reapplies the current stored states.
        /// </summary>
        private void openAudio()
        {
            ClearContent();
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_SFX", "SFX"), toggleSFX
                  ).IsHighlighted = Program.mySettings.SFX;
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("Options_Music", "Music"), toggleMusic
                  ).IsHighlighted = Program.mySettings.Music;
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_Ambient", "Ambient"), toggleAmbient
                  ).IsHighlighted = Program.mySettings.Environmentals;
            addNavItem(GFXLibrary.SettingsButton, CommonTypes.SK.Text("TOUCH_X_BattleSFX", "Battle SFX"), toggleBattle
                  ).IsHighlighted = Program.mySettings.BattleSFX;
            Program.mySettings.Save();
            Sound.setMusicState(Program.mySettings.Music);
            Sound.setSFXState(Program.mySettings.SFX);
            Sound.setBattleSFXState(Program.mySettings.BattleSFX);
            Sound.setEnvironmentalState(Program.mySettings.Environmentals);
        }

        private void toggleBattle()
        {
            Program.mySettings.BattleSFX = !Program.mySettings.BattleSFX;
            openAudio();
        }

        private void toggleAmbient()
        {
            Program.mySettings.Environmentals = !Program.mySettings.Environmentals;
            openAudio();
        }

        private void toggleMusic()
        {
            Program.mySettings.Music = !Program.mySettings.Music;
            openAudio();
        }

        private void toggleSFX()
        {
            Program.mySettings.SFX = !Program.mySettings.SFX;
            openAudio();
        }

        #endregion

        #region Language

        /// <summary>
        ///     Opens the language menu
        /// </summary>
        public void openLanguage()
        {
            ClearContent();
            // Replaces the menu title; each option created below carries its language code.
            SetTitle(CommonTypes.SK.Text("TOUCH_X_Language", "Language"));

            //English
            addLanguageOption(GFXLibrary.flag_en, "English", "en", changeLanguage);
            //French
            addLanguageOption(GFXLibrary.flag_fr, "Français", "fr", changeLanguage);
            //German
            addLanguageOption(GFXLibrary.flag_de, "Deutsch", "de", changeLanguage);
            //Spanish
            addLanguageOption(GFXLibrary.flag_es, "Español", "es", changeLanguage);
            //Russian
            addLanguageOption(GFXLibrary.flag_ru, "Русский", "ru", changeLanguage);

            //POLISH
            addLanguageOption(GFXLibrary.flag_pl, "Polski", "pl", changeLanguage);

            //turkish
            addLanguageOption(GFXLibrary.flag_tr, "Türkçe", "tr", changeLanguage);
            //italian
            addLanguageOption(GFXLibrary.flag_it, "Italiano", "it", changeLanguage);
            //portuguese
            addLanguageOption(GFXLibrary.flag_br, "Português do Brasil", "pt", changeLanguage);
        }

        /// <summary>
        ///     Add a language option to the language menu
        /// </summary>
        /// <param name="icon">Icon.</param>
        /// <param name="label">Label.</param>
        /// <param name="lang">Lang.</param>
        /// <param name="callback">Callback.</param>
        private void addLanguageOption(BaseImage icon, string label, string lang,
                                       Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate callback)
        {
            // The code stored in dataObject is what changeLanguage reads back from the tapped
            // item; the option matching the current language is highlighted.
            SideNavItem item = addNavItem(icon, label, callback);
            item.dataObject = lang;
            item.IsHighlighted = Program.mySettings.LanguageIdent == lang;
        }

        /// <summary>
        ///     Changes the setting language and closed the sidebar
        /// </summary>
        private void changeLanguage()
        {
            // Reads the language code from the tapped item; the menu is closed whether or not a
            // control was found.
            CustomSelfDrawPanel.CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            if (control != null)
            {
                Program.mySettings.LanguageIdent = (string)control.dataObject;
                Program.mySettings.Save();
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_LanguageChanged",
                                                                    "Language changed, restart to apply"));
            }
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu(); // Hide the menu
        }

        #endregion

        //Open the browser with the required web page

        /// <summary>
        ///     Open internet browser to open the required URL
        /// </summary>
        /// <param name="url">URL.</param>
        private void openProfileSiteUrl(string url)
        {
                // Appends the user and session GUIDs with hyphens removed as query parameters u
                // and s, followed by the lower-cased language code as lang.
                var address = url + "?" +
                              "u=" + RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty) +
                              "&s=" + RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty);

                address += "&lang=" + Program.mySettings.LanguageIdent.ToLower();

                // A failure to open the address is logged and reported with an alert instead of
                // being passed on.
                try
                {
                    UnityEngine.Application.OpenURL(address);
                }
                catch (Exception except)
                {
                    UniversalDebugLog.Log(except.Message);
                    InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text(
                        "TOUCH_X_CantOpenBrowser", "Couldn't open your browser"));
                }

        }

        /// <summary>
        /// Switches the touch interface to the welcome screen state with ChangeState rather than
        /// ChangeStateNested.
        /// </summary>
        private void startTutorial()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEWelcome());
        }
    }
}
