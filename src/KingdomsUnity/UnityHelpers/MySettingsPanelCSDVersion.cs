/*
 * Builds a settings dialog with three tabs that share one container area: general options, audio
 * and visual options, and language choice. init creates, places and seeds every control from
 * Program.mySettings or the remote user options, then opens the Settings tab. Tab buttons call
 * UpdateMode, which hides every control in the container, re-shows one tab's set and records the
 * mode in currentMode. OK and Apply both run MakeChanges, which copies control states back, pushes
 * sound states and volumes, saves, and may flag a language change. That flag and currentMode then
 * decide whether a reload prompt appears and when the panel closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Kingdoms;
using CommonTypes;
using KingdomsUnity.UnityHelpers;
using AssetLoading;

namespace KingdomsUnity.UnityHelpers
{
    /// <summary>
    /// The panel keeps no copy of the settings. Edited values live only in the controls until
    /// MakeChanges writes them into Program.mySettings, so the controls themselves are the pending
    /// state.
    /// </summary>
    class MySettingsPanelCSDVersion : MyFormBase
    {
        /// <summary>
        /// Only MakeChanges sets this, and only when the Languages tab committed a LanguageIdent
        /// different from before. It is cleared at the start of every MakeChanges and again
        /// whenever a reload prompt is shown.
        /// </summary>
        private bool languageHasChanged;
        /// <summary>
        /// Stays null until OK raises a reload prompt. Apply's prompt is never stored here.
        /// </summary>
        private MyMessageBoxPopUp popUpRef;
        /// <summary>
        /// Built in init with one item per language label and handed to listBoxLanguages. The Text
        /// of the selected item is what MakeChanges matches to a language identifier.
        /// </summary>
        private List<CSDListItem> languages = new List<CSDListItem>();
        private List<CSDListItem> resolutions = new List<CSDListItem>();
        /// <summary>
        /// Every control of every tab is added to this one area. That lets UpdateMode hide them all
        /// with a single DisableSubControls call before re-showing one tab's set.
        /// </summary>
        private CSDArea controlToAddToo = new CSDArea();
        private CSDButton btnApply = new CSDButton();
        private CSDButton btnCancel = new CSDButton();
        private CSDButton btnOK = new CSDButton();
        /// <summary>
        /// The three tab buttons act as tab headers. Each one's click delegate calls UpdateMode
        /// with its own mode.
        /// </summary>
        private CSDButton tabPage1 = new CSDButton();
        private CSDButton tabPage2 = new CSDButton();
        private CSDButton tabPage3 = new CSDButton();
        /// <summary>
        /// Unlike the other checkboxes, this one is seeded from and written to
        /// RemoteServices.Instance.UserOptions, not Program.mySettings.
        /// </summary>
        private CSDCheckBox cbProfanityFilter = new CSDCheckBox();
        private CSDCheckBox cbInstantTooltips = new CSDCheckBox();
        private CSDCheckBox cbConfirmCards = new CSDCheckBox();
        private CSDCheckBox cbTooltips = new CSDCheckBox();
        private CSDButton btnDebugInfo = new CSDButton();
        private CSDButton btnResumeTutorial = new CSDButton();
        private CSDListBox listBoxLanguages = new CSDListBox();
        private CSDListBox listBoxResolutions = new CSDListBox();
        private CSDLabel labelresolutions = new CSDLabel();
        private CSDLabel label1 = new CSDLabel();
        private CSDCheckBox cbConfirmOpenMultiple = new CSDCheckBox();
        private CSDCheckBox cbConfirmBuyMultiple = new CSDCheckBox();
        private CSDCheckBox cbMusic = new CSDCheckBox();
        /// <summary>
        /// The three track bars hold volumes on a 0..100 scale with a step of 1. MakeChanges turns
        /// each one into a 0..1 fraction for the audio engine.
        /// </summary>
        private CSDTrackBar trackBarMusicVolume = new CSDTrackBar();
        private CSDButton btnDownloadTranslations = new CSDButton();
        private CSDTrackBar trackBarSFX = new CSDTrackBar();
        private CSDCheckBox cbSFX = new CSDCheckBox();
        private CSDLabel lblVolumes = new CSDLabel();
        private CSDTrackBar trackBarEnvironmentals = new CSDTrackBar();
        private CSDCheckBox cbEnvironmentals = new CSDCheckBox();
        private CSDButton btnRestoreDefaultVolumes = new CSDButton();
        private CSDCheckBox cbBattleSFX = new CSDCheckBox();
        private CSDLabel lblAdvanced = new CSDLabel();
        private CSDCheckBox cbVillageIDs = new CSDCheckBox();
        private CSDCheckBox cbSeasonalFX = new CSDCheckBox();
        private CSDCheckBox cbFlashingTaskbarAttack = new CSDCheckBox();
        private CSDCheckBox cbProductionInfo = new CSDCheckBox();
        private CSDCheckBox cbCapitalIDs = new CSDCheckBox();
        private CSDCheckBox cbSnowEffect = new CSDCheckBox();
        private CSDCheckBox cbWinterLandscape = new CSDCheckBox();
        private CSDCheckBox cbWhiteTextBox = new CSDCheckBox();
        /// <summary>
        /// This vertical shift is added to most control positions, so the content sits below the
        /// tab buttons at y 35.
        /// </summary>
        private int yOffset = 70;

        /// <summary>
        /// The client area is 423 by 400 units, multiplied by the UI scale. It is 40 units taller
        /// when seasonal effects can be shown, to make room for the extra winter checkboxes.
        /// </summary>
        public MySettingsPanelCSDVersion()
        {
            // At UI scale 1 this gives 423 by 440 instead of 423 by 400. With yOffset, the winter
            // checkboxes sit at y 293 + 70 = 363 and 310 + 70 = 380.
            if (Program.ShowSeasonalFXOption)
            {
                this.ClientSize = new Size(423 * InterfaceMgr.UIScale, (400 * InterfaceMgr.UIScale) + (40 * InterfaceMgr.UIScale));
            }
            else
            {
                this.ClientSize = new Size(423 * InterfaceMgr.UIScale, 400 * InterfaceMgr.UIScale);
            }
        }

        /// <summary>
        /// Must run before the panel is shown. Controls exist from field initialization but have no
        /// position, text or value until here. Order matters in a few places: each tab is placed
        /// from the previous tab, Apply and OK take Cancel's Y, and the wiki link is placed from
        /// Cancel.
        /// </summary>
        public void init()
        {
            this.Title = SK.Text("Options_Settings", "Settings");

            addControl(controlToAddToo);

            // Controls are added in an order that differs from their on-screen order, so position
            // alone decides where each appears. The Settings checkboxes use base Y values 22
            // apart, from 17 to 193. With yOffset 70 they run from y 87 for the profanity filter
            // to y 263, and the Advanced block lies below them.
            cbCapitalIDs.Position = new System.Drawing.Point(23, 257 + yOffset);
            cbCapitalIDs.Size = new System.Drawing.Size(103, 17);
            cbCapitalIDs.SetAsStandardCheckBox();
            // Each checkbox starts from the stored value, so reopening the dialog shows what the
            // last MakeChanges saved.
            cbCapitalIDs.Checked = Program.mySettings.viewCapitalIDs;
            cbCapitalIDs.CBLabel.Text = SK.Text("Options_CapitalIDs", "View Capital IDs");
            controlToAddToo.addControl(cbCapitalIDs);
            
            cbProductionInfo.Position = new System.Drawing.Point(23, 171 + yOffset);
            cbProductionInfo.Size = new System.Drawing.Size(213, 17);
            cbProductionInfo.SetAsStandardCheckBox();
            cbProductionInfo.Checked = Program.mySettings.ShowProductionInfo;
            cbProductionInfo.CBLabel.Text = SK.Text("Options_Production_Info", "Production Indicators in the Village Map");
            controlToAddToo.addControl(cbProductionInfo);
            
            cbWhiteTextBox.Position = new System.Drawing.Point(23, 193 + yOffset);
            cbWhiteTextBox.Size = new System.Drawing.Size(213, 17);
            cbWhiteTextBox.SetAsStandardCheckBox();
            cbWhiteTextBox.Checked = Program.mySettings.UseMapTextBorders;
            cbWhiteTextBox.CBLabel.Text = SK.Text("Options_White_Backgrounds", "Show White Background on Parish Names");
            controlToAddToo.addControl(cbWhiteTextBox);

            cbFlashingTaskbarAttack.Position = new System.Drawing.Point(23, 149 + yOffset);
            cbFlashingTaskbarAttack.Size = new System.Drawing.Size(195, 17);
            cbFlashingTaskbarAttack.SetAsStandardCheckBox();
            cbFlashingTaskbarAttack.Checked = Program.mySettings.FlashingTaskbarAttack;
            cbFlashingTaskbarAttack.CBLabel.Text = SK.Text("Options_Flashing_Taskbar_Attack", "Flash Taskbar Icon When Attacked");
            controlToAddToo.addControl(cbFlashingTaskbarAttack);
            
            lblAdvanced.Location = new System.Drawing.Point(6, 214 + yOffset);
            lblAdvanced.Size = new System.Drawing.Size(150, 13);
            lblAdvanced.Text = SK.Text("Options_AdvancedOptions", "Advanced Options");
            controlToAddToo.addControl(lblAdvanced);
            
            cbVillageIDs.Position = new System.Drawing.Point(23, 234 + yOffset);
            cbVillageIDs.Size = new System.Drawing.Size(102, 17);
            cbVillageIDs.SetAsStandardCheckBox();
            cbVillageIDs.Checked = Program.mySettings.viewVillageIDs;
            cbVillageIDs.CBLabel.Text = SK.Text("Options_VillageIDs", "View Village IDs");
            controlToAddToo.addControl(cbVillageIDs);
            
            cbConfirmOpenMultiple.Position = new System.Drawing.Point(23, 127 + yOffset);
            cbConfirmOpenMultiple.Size = new System.Drawing.Size(149, 17);
            cbConfirmOpenMultiple.SetAsStandardCheckBox();
            cbConfirmOpenMultiple.Checked = Program.mySettings.OpenMultipleCardPacks;
            cbConfirmOpenMultiple.CBLabel.Text = SK.Text("Options_ConfirmCardsOpen", "Open Multiple Card Packs");
            controlToAddToo.addControl(cbConfirmOpenMultiple);
            
            cbConfirmBuyMultiple.Position = new System.Drawing.Point(23, 105 + yOffset);
            cbConfirmBuyMultiple.Size = new System.Drawing.Size(141, 17);
            cbConfirmBuyMultiple.SetAsStandardCheckBox();
            cbConfirmBuyMultiple.Checked = Program.mySettings.BuyMultipleCardPacks;
            cbConfirmBuyMultiple.CBLabel.Text = SK.Text("Options_ConfirmCardsBuy", "Buy Multiple Card Packs");
            controlToAddToo.addControl(cbConfirmBuyMultiple);
            
            btnResumeTutorial.Location = new System.Drawing.Point(194, 236);
            btnResumeTutorial.Size = new System.Drawing.Size(118, 23);
            btnResumeTutorial.SetAsStandardButton();
            btnResumeTutorial.Visible = false;
            controlToAddToo.addControl(btnResumeTutorial);

            btnDebugInfo.Location = new System.Drawing.Point(194, 217 + yOffset);
            btnDebugInfo.Size = new System.Drawing.Size(118, 23);
            btnDebugInfo.Text.Text = SK.Text("Options_Debug_Info", "Debug Info");
            btnDebugInfo.SetAsStandardButton();
            controlToAddToo.addControl(btnDebugInfo);
            
            cbTooltips.Position = new System.Drawing.Point(23, 39 + yOffset);
            cbTooltips.Size = new System.Drawing.Size(63, 17);
            cbTooltips.SetAsStandardCheckBox();
            // Tooltips and Instant Tooltips are separate settings. Both are seeded here and
            // written back independently by MakeChanges.
            cbTooltips.Checked = Program.mySettings.SETTINGS_showTooltips;
            cbTooltips.CBLabel.Text = SK.Text("Options_Tooltips", "Tooltips");
            controlToAddToo.addControl(cbTooltips);

            cbInstantTooltips.Position = new System.Drawing.Point(23, 61 + yOffset);
            cbInstantTooltips.Size = new System.Drawing.Size(98, 17);
            cbInstantTooltips.SetAsStandardCheckBox();
            cbInstantTooltips.Checked = Program.mySettings.SETTINGS_instantTooltips;
            cbInstantTooltips.CBLabel.Text = SK.Text("Options_Instant_Tooltips", "Instant Tooltips");
            controlToAddToo.addControl(cbInstantTooltips);

            cbConfirmCards.Position = new System.Drawing.Point(23, 83 + yOffset);
            cbConfirmCards.Size = new System.Drawing.Size(128, 17);
            cbConfirmCards.SetAsStandardCheckBox();
            cbConfirmCards.Checked = Program.mySettings.ConfirmPlayCard;
            cbConfirmCards.CBLabel.Text = SK.Text("Options_ConfirmCards", "Confirm Playing Cards");
            controlToAddToo.addControl(cbConfirmCards);

            cbProfanityFilter.Position = new System.Drawing.Point(23, 17 + yOffset);
            cbProfanityFilter.Size = new System.Drawing.Size(159, 17);
            cbProfanityFilter.SetAsStandardCheckBox();
            // MakeChanges compares the box against this same remote value to decide whether to
            // send an update.
            cbProfanityFilter.Checked = RemoteServices.Instance.UserOptions.profanityFilter;
            cbProfanityFilter.CBLabel.Text = SK.Text("Options_Profanity_Filter", "Profanity Filter");
            controlToAddToo.addControl(cbProfanityFilter);

            // Tab 1 anchors the layout. Tabs 2 and 3 are placed from its position and width, and
            // OK takes its X.
            this.tabPage1.Location = new System.Drawing.Point(4, 35);
            this.tabPage1.Size = new System.Drawing.Size(250, 230);
            this.tabPage1.Text.Text = SK.Text("Options_Settings", "Settings");
            tabPage1.SetAsStandardButton();
            tabPage1.setClickDelegate(SwitchToSettings);
            controlToAddToo.addControl(tabPage1);

            // Each tab is placed 10 units to the right of the previous one. The OK, Apply and
            // Cancel buttons later line up under tabs 1, 2 and 3.
            this.tabPage2.Location = new System.Drawing.Point(tabPage1.X + 10 + tabPage1.Width, tabPage1.Y);
            this.tabPage2.Size = new System.Drawing.Size(250, 230);
            this.tabPage2.Text.Text = SK.Text("Options_Audio", "Audio / Visual");
            tabPage2.SetAsStandardButton();
            tabPage2.setClickDelegate(SwitchToAudioVisual);
            controlToAddToo.addControl(tabPage2);

            this.tabPage3.Location = new System.Drawing.Point(tabPage2.X + 10 + tabPage2.Width, tabPage2.Y);
            this.tabPage3.Size = new System.Drawing.Size(250, 230);
            this.tabPage3.Text.Text = SK.Text("Options_Languages", "Languages");
            tabPage3.SetAsStandardButton();
            tabPage3.setClickDelegate(SwitchToLanguage);
            controlToAddToo.addControl(tabPage3);

            cbSeasonalFX.Position = new System.Drawing.Point(20, 203 + yOffset);
            cbSeasonalFX.Size = new System.Drawing.Size(116, 17);
            cbSeasonalFX.SetAsStandardCheckBox();
            cbSeasonalFX.Checked = Program.mySettings.SeasonalSpecialFX;
            cbSeasonalFX.CBLabel.Text = SK.Text("Options_show_Seasonal_FX2", "Show Snow Effect");
            controlToAddToo.addControl(cbSeasonalFX);

            // Audio / Visual rows put the checkboxes at X 20 and the track bars at X 146, all
            // shifted by yOffset. For example, the music track bar ends up at y 26 + 70 = 96, and
            // the battle SFX checkbox at y 99 + 70 = 169.
            cbBattleSFX.Position = new System.Drawing.Point(20, 99 + yOffset);
            cbBattleSFX.Size = new System.Drawing.Size(103, 17);
            cbBattleSFX.SetAsStandardCheckBox();
            cbBattleSFX.Checked = Program.mySettings.BattleSFX;
            cbBattleSFX.CBLabel.Text = SK.Text("Options_BattleSFX", "Battle Sound FX");
            controlToAddToo.addControl(cbBattleSFX);
            
            // This button lines up with tab 2 horizontally and uses a fixed Y of 320 with no
            // yOffset added.
            btnRestoreDefaultVolumes.Location = new System.Drawing.Point(tabPage2.X, 320);
            btnRestoreDefaultVolumes.Size = new System.Drawing.Size(167, 23);
            btnRestoreDefaultVolumes.Text.Text = SK.Text("Options_RestoreDefaultVolume", "Restore Defaults");
            btnRestoreDefaultVolumes.SetAsStandardButton();
            btnRestoreDefaultVolumes.setClickDelegate(SetDefaultClick);
            controlToAddToo.addControl(btnRestoreDefaultVolumes);
            
            lblVolumes.Location = new System.Drawing.Point(131, 10);
            lblVolumes.Size = new System.Drawing.Size(170, 13);
            lblVolumes.Text = SK.Text("Options_Volumne", "Volume");
            controlToAddToo.addControl(lblVolumes);
            
            trackBarEnvironmentals.Position = new System.Drawing.Point(146, 126 + yOffset);
            trackBarEnvironmentals.Size = new System.Drawing.Size(170, 45);
            trackBarEnvironmentals.Create(GFXLibrary.int_slidebar_ruler, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider);
            // Max is set only after Value, so the stored volume is expected to fit in whatever
            // default range the track bar has at this point.
            trackBarEnvironmentals.Value = Program.mySettings.EnvironmentalVolume;
            trackBarEnvironmentals.Max = 100;
            trackBarEnvironmentals.StepValue = 1;
            controlToAddToo.addControl(trackBarEnvironmentals);
            
            cbEnvironmentals.Position = new System.Drawing.Point(20, 132 + yOffset);
            cbEnvironmentals.Size = new System.Drawing.Size(98, 17);
            cbEnvironmentals.SetAsStandardCheckBox();
            cbEnvironmentals.Checked = Program.mySettings.Environmentals;
            cbEnvironmentals.CBLabel.Text = SK.Text("Options_Environmentals", "Ambient Sounds");
            controlToAddToo.addControl(cbEnvironmentals);
            
            trackBarSFX.Position = new System.Drawing.Point(146, 76 + yOffset);
            trackBarSFX.Size = new System.Drawing.Size(170, 45);
            trackBarSFX.Create(GFXLibrary.int_slidebar_ruler, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider);
            // As with the ambient bar above, Value is set before Max.
            trackBarSFX.Value = Program.mySettings.SFXVolume;
            trackBarSFX.Max = 100;
            trackBarSFX.StepValue = 1;
            controlToAddToo.addControl(trackBarSFX);

            cbSFX.Position = new System.Drawing.Point(20, 76 + yOffset);
            cbSFX.Size = new System.Drawing.Size(73, 17);
            cbSFX.SetAsStandardCheckBox();
            cbSFX.Checked = Program.mySettings.SFX;
            cbSFX.CBLabel.Text = SK.Text("Options_SFX", "Sound FX");
            controlToAddToo.addControl(cbSFX);

            trackBarMusicVolume.Position = new System.Drawing.Point(146, 26 + yOffset);
            trackBarMusicVolume.Size = new System.Drawing.Size(170, 45);
            trackBarMusicVolume.Create(GFXLibrary.int_slidebar_ruler, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider, GFXLibrary.reinforce_slider);
            trackBarMusicVolume.Value = Program.mySettings.MusicVolume;
            trackBarMusicVolume.Max = 100;
            trackBarMusicVolume.StepValue = 1;
            controlToAddToo.addControl(trackBarMusicVolume);
            
            cbMusic.Position = new System.Drawing.Point(20, 32 + yOffset);
            cbMusic.Size = new System.Drawing.Size(54, 17);
            cbMusic.SetAsStandardCheckBox();
            cbMusic.Checked = Program.mySettings.Music;
            cbMusic.CBLabel.Text = SK.Text("Options_Music", "Music");
            controlToAddToo.addControl(cbMusic);
            
            btnDownloadTranslations.Location = new System.Drawing.Point(31, 227 + yOffset);
            btnDownloadTranslations.Size = new System.Drawing.Size(266, 23);
            btnDownloadTranslations.Text.Text = SK.Text("Options_Download_Languages", "Download Community Translations");
            btnDownloadTranslations.SetAsStandardButton();
            controlToAddToo.addControl(btnDownloadTranslations);
            
            label1.Location = new System.Drawing.Point(105, 12 + yOffset);
            label1.Size = new System.Drawing.Size(106, 13);
            label1.Text = SK.Text("Options_Available_Languages", "Available Languages");
            controlToAddToo.addControl(label1);
            
            // Size is set first because the Location below reads btnCancel.Height. For a form
            // height of 400, Y = 400 - 26 - 10 = 364.
            btnCancel.Size = new System.Drawing.Size(90, 26);
            // Cancel sits 10 units above the bottom of the form. Apply and OK reuse its Y, so
            // Cancel must be laid out first.
            btnCancel.Location = new System.Drawing.Point(tabPage3.X, this.Height - btnCancel.Height - 10);
            btnCancel.Text.Text = SK.Text("GENERIC_Cancel", "Cancel");
            btnCancel.setClickDelegate(CancelClicked);
            btnCancel.SetAsStandardButton();
            controlToAddToo.addControl(btnCancel);
            
            btnApply.Size = new System.Drawing.Size(90, 26);
            // OK and Apply are wired to different handlers, but both begin by calling MakeChanges.
            btnApply.Location = new System.Drawing.Point(tabPage2.X, btnCancel.Y);
            btnApply.Text.Text = SK.Text("Options_Apply", "Apply");
            btnApply.setClickDelegate(ApplyClicked);
            btnApply.SetAsStandardButton();
            controlToAddToo.addControl(btnApply);
            
            btnOK.Size = new System.Drawing.Size(90, 26);
            btnOK.Location = new System.Drawing.Point(tabPage1.X, btnCancel.Y);
            btnOK.Text.Text = SK.Text("GENERIC_OK", "OK");
            btnOK.setClickDelegate(OkayClicked);
            btnOK.SetAsStandardButton();
            controlToAddToo.addControl(btnOK);
            
            // Both winter checkboxes are written back in MakeChanges. The stored
            // SeasonalWinterLandscape read here is also the value MakeChanges compares to decide
            // on a snow graphics flush.
            cbSnowEffect.Position = new System.Drawing.Point(20, 293 + yOffset);
            cbSnowEffect.Size = new System.Drawing.Size(143, 17);
            cbSnowEffect.SetAsStandardCheckBox();
            cbSnowEffect.Checked = Program.mySettings.SeasonalSpecialFX;
            cbSnowEffect.CBLabel.Text = SK.Text("Options_show_Seasonal_FX2", "Show Snow Effect");
            controlToAddToo.addControl(cbSnowEffect);
            
            cbWinterLandscape.Position = new System.Drawing.Point(20, 310 + yOffset);
            cbWinterLandscape.Size = new System.Drawing.Size(143, 17);
            cbWinterLandscape.SetAsStandardCheckBox();
            cbWinterLandscape.Checked = Program.mySettings.SeasonalWinterLandscape;
            cbWinterLandscape.CBLabel.Text = SK.Text("Options_show_Winter", "Show Winter Landscape");
            controlToAddToo.addControl(cbWinterLandscape);
            
            // This must run after Cancel is laid out, because the link is placed 70 units right of
            // Cancel and 50 units above it. With Cancel at Y 364, the link's Y is 314.
            WikiLinkControl.init(this, 30, new Point(btnCancel.X + 70, btnCancel.Y - 50));

            // The loop count must match the number of cases. Each label must also match exactly a
            // case in the language switch in MakeChanges, or selecting it will not change the
            // language.
            for (int counter = 0; counter < 9; counter++)
            {
                CSDListItem svtlv = new CSDListItem();
                switch (counter)
                {
                    case 0:
                        svtlv.Text = "English";
                        break;

                    case 1:
                        svtlv.Text = "Deutsch";
                        break;

                    case 2:
                        svtlv.Text = "Français";
                        break;

                    case 3:
                        svtlv.Text = "Русский";
                        break;

                    case 4:
                        svtlv.Text = "Español";
                        break;

                    case 5:
                        svtlv.Text = "Polski";
                        break;

                    case 6:
                        svtlv.Text = "Türkçe";
                        break;

                    case 7:
                        svtlv.Text = "Italiano";
                        break;

                    case 8:
                        svtlv.Text = "Português do Brasil";
                        break;

                }
                // Items are added in case order, so the list shows English first and the Brazilian
                // Portuguese entry last.
                languages.Add(svtlv);
            }
            listBoxLanguages.Size = new System.Drawing.Size(201, 145);
            // The list box is centred from the form width. For a width of 423, X = 211 - 100 = 111
            // with integer division, and Y is 40 + 70 = 110.
            listBoxLanguages.Position = new System.Drawing.Point((this.Width / 2) - (listBoxLanguages.Width / 2), 40 + yOffset);
            controlToAddToo.addControl(listBoxLanguages);
            // Create is called after the control is added and sized, and the items are populated
            // only after Create.
            listBoxLanguages.Create(8, 18);
            listBoxLanguages.populate(languages);
            
            // The dialog opens on the Settings tab. Since UpdateMode hides everything else, the
            // controls of the other tabs start hidden.
            UpdateMode(mode.Settings);
        }

        /// <summary>
        /// The panel closes without calling MakeChanges, so nothing edited since the last Apply is
        /// kept or sent.
        /// </summary>
        private void CancelClicked()
        {
            // The grey-out is closed before Close, in the same order ClosePanel uses.
            InterfaceMgr.Instance.closeGreyOut();
            Close();
        }

        /// <summary>
        /// These are the default volumes on the 0..100 scale. Only the track bars move. Nothing is
        /// stored or heard until Apply or OK runs MakeChanges.
        /// </summary>
        private void SetDefaultClick()
        {
            // When MakeChanges divides by 100, these become master volumes of 0.13, 1.0 and 0.34.
            trackBarMusicVolume.Value = 13;
            trackBarSFX.Value = 100;
            trackBarEnvironmentals.Value = 34;
        }

        /// <summary>
        /// Apply keeps the panel open. It commits every control through MakeChanges, then raises
        /// the reload prompt only if that call changed the language. MakeChanges clears
        /// languageHasChanged first, so a second Apply with the same choice finds the identifier
        /// unchanged and raises no prompt.
        /// </summary>
        private void ApplyClicked()
        {
            this.MakeChanges();
            ShowLanguageHasChangedPopUp();
        }

        /// <summary>
        /// Example: picking Deutsch on the Languages tab and pressing OK sets languageHasChanged,
        /// so the panel stays open behind the prompt. Pressing OK on any other tab never sets the
        /// flag, so ClosePanel runs at once.
        /// </summary>
        private void OkayClicked()
        {
            this.MakeChanges();
            if (languageHasChanged)
            {
                // If the prompt is shown, the return skips the immediate close. Closing is then
                // left to the prompt's callback.
                ShowLanguageHasChangedPopUpAfterClose();
                return;
            }
            ClosePanel();
        }

        /// <summary>
        /// Any pending language prompt is closed first, so it does not outlive its parent panel.
        /// </summary>
        private void ClosePanel()
        {
            // This is null unless OK raised a prompt, so a direct close skips this step.
            if (popUpRef != null)
            {
                popUpRef.Close();
            }
            InterfaceMgr.Instance.closeGreyOut();
            Close();
        }

        /// <summary>
        /// This is used by Apply. The panel stays open, and the prompt appears only when a language
        /// change was just made from the Languages tab. The flag is cleared so the same change is
        /// not announced twice.
        /// </summary>
        private void ShowLanguageHasChangedPopUp()
        {
            if (languageHasChanged && currentMode == mode.Languages)
            {
                languageHasChanged = false;
                MyMessageBoxPopUp mmbpu = new MyMessageBoxPopUp();
                mmbpu.SetAsSubPopUp(this);
                // Unlike the OK variant, no callback is given and the prompt is not kept in
                // popUpRef.
                mmbpu.init(SK.Text("OptionsPopup_ChangeLanguage_Restart", "It is recommended that you reload the client after changing the language."), SK.Text("OptionsPopup_ChangeLanguage", "Change Language"), 2, null, true, 0, 30);
            }
        }

        /// <summary>
        /// This is used by OK. The message box gets ClosePanel as its callback, so the panel closes
        /// only once the prompt is dismissed. It is kept in popUpRef so ClosePanel can close it
        /// too.
        /// </summary>
        private void ShowLanguageHasChangedPopUpAfterClose()
        {
            if (languageHasChanged && currentMode == mode.Languages)
            {
                languageHasChanged = false;
                MyMessageBoxPopUp mmbpu = new MyMessageBoxPopUp();
                mmbpu.SetAsSubPopUp(this);
                mmbpu.init(SK.Text("OptionsPopup_ChangeLanguage_Restart", "It is recommended that you reload the client after changing the language."), SK.Text("OptionsPopup_ChangeLanguage", "Change Language"), 6, ClosePanel, true, 0, 30);
                // The prompt is stored after init so that ClosePanel can reach it.
                popUpRef = mmbpu;
            }
        }

        /// <summary>
        /// Copies every control back into settings in one pass, applies sound states and master
        /// volumes, saves, and flushes snow graphics when needed. It reads the language list only
        /// on the Languages tab. Both OK and Apply call it, so each click saves every field,
        /// changed or not.
        /// </summary>
        private void MakeChanges()
        {
            // Tell user to re-load the client once we know that language has changed
            languageHasChanged = false;

            // The server-side options are sent only when the profanity filter actually differs
            // from its stored value. An unchanged box costs no remote call.
            bool pfCheck = false;
            if (RemoteServices.Instance.UserOptions.profanityFilter != cbProfanityFilter.Checked)
            {
                pfCheck = true;
                // The new value is written into the shared UserOptions object, and that same
                // object is what UpdateUserOptions receives below.
                RemoteServices.Instance.UserOptions.profanityFilter = cbProfanityFilter.Checked;
            }
            
            // This must be compared before the assignment further down overwrites
            // SeasonalWinterLandscape. Otherwise the difference is lost and the snow graphics are
            // never flushed.
            bool flushSnowGFX = false;
            if (Program.mySettings.SeasonalWinterLandscape != cbWinterLandscape.Checked)
            {
                flushSnowGFX = true;
            }
            
            // The remote update is sent before any local setting is written or saved.
            if (pfCheck)
            {
                RemoteServices.Instance.UpdateUserOptions(RemoteServices.Instance.UserOptions);
            }

            // Fields are overwritten whether or not they changed. Settings the user did not touch
            // are saved with the values init seeded into their controls.
            Program.mySettings.MusicVolume = trackBarMusicVolume.Value;
            Program.mySettings.EnvironmentalVolume = trackBarEnvironmentals.Value;
            Program.mySettings.SFXVolume = trackBarSFX.Value;
            Program.mySettings.SETTINGS_instantTooltips = cbInstantTooltips.Checked;
            Program.mySettings.ConfirmPlayCard = cbConfirmCards.Checked;
            Program.mySettings.SETTINGS_showTooltips = cbTooltips.Checked;
            Program.mySettings.OpenMultipleCardPacks = cbConfirmOpenMultiple.Checked;
            Program.mySettings.BuyMultipleCardPacks = cbConfirmBuyMultiple.Checked;
            Program.mySettings.viewVillageIDs = cbVillageIDs.Checked;
            Program.mySettings.viewCapitalIDs = cbCapitalIDs.Checked;
            Program.mySettings.Music = cbMusic.Checked;
            Program.mySettings.MusicVolume = trackBarMusicVolume.Value;
            // Each on or off state is pushed to Sound right after its field is set. The volumes
            // wait for the master volume calls further down.
            Sound.setMusicState(Program.mySettings.Music);
            Program.mySettings.SFX = cbSFX.Checked;
            Program.mySettings.SFXVolume = trackBarSFX.Value;
            Sound.setSFXState(Program.mySettings.SFX);
            Program.mySettings.BattleSFX = cbBattleSFX.Checked;
            Sound.setBattleSFXState(Program.mySettings.BattleSFX);
            Program.mySettings.Environmentals = cbEnvironmentals.Checked;
            Program.mySettings.EnvironmentalVolume = trackBarEnvironmentals.Value;
            Program.mySettings.FlashingTaskbarAttack = cbFlashingTaskbarAttack.Checked;
            Program.mySettings.ShowProductionInfo = cbProductionInfo.Checked;
            Program.mySettings.UseMapTextBorders = cbWhiteTextBox.Checked;
            
            // SeasonalSpecialFX is taken from cbSnowEffect, not from cbSeasonalFX, even though
            // init seeds both from that setting.
            Program.mySettings.SeasonalSpecialFX = cbSnowEffect.Checked;
            Program.mySettings.SeasonalWinterLandscape = cbWinterLandscape.Checked;
            
            // The language is read only while the Languages tab is showing. Pressing OK or Apply
            // from another tab leaves LanguageIdent unchanged, whatever the list box holds.
            if (currentMode == mode.Languages)
            {
                // Only the Languages tab commits a language choice. If no list item is selected, no
                // case matches and the language stays as it was.
                string old = Program.mySettings.LanguageIdent;
                switch (listBoxLanguages.getSelectedItem() == null ? string.Empty : listBoxLanguages.getSelectedItem().Text)
                {
                    case "English":
                        Program.mySettings.LanguageIdent = "en";
                        break;
                    
                    case "Deutsch":
                        Program.mySettings.LanguageIdent = "de";
                        break;

                    case "Français":
                        Program.mySettings.LanguageIdent = "fr";
                        break;

                    case "Русский":
                        Program.mySettings.LanguageIdent = "ru";
                        break;

                    case "Español":
                        Program.mySettings.LanguageIdent = "es";
                        break;

                    case "Polski":
                        Program.mySettings.LanguageIdent = "pl";
                        break;

                    case "Türkçe":
                        Program.mySettings.LanguageIdent = "tr";
                        break;

                    case "Italiano":
                        Program.mySettings.LanguageIdent = "it";
                        break;

                    case "Português do Brasil":
                        Program.mySettings.LanguageIdent = "pt";
                        break;
                }

                // If the same language is picked again, or the text matches no case, the
                // identifier stays as it was, and no restart prompt is raised.
                if (Program.mySettings.LanguageIdent != old)
                {
                    // This is the only place the flag is set, and it runs only on the Languages
                    // tab. Both prompt methods rely on that.
                    languageHasChanged = true;
                }
            }

            // Sets the masters
            Sound.setEnvironmentalState(Program.mySettings.Environmentals);
            // Volumes are stored as 0..100 from the track bars and passed to the audio engine as a
            // 0..1 fraction. For example, the default music value of 13 becomes 0.13.
            GameEngine.Instance.AudioEngine.setMP3MasterVolume(Program.mySettings.MusicVolume / 100f, 0);
            // Dividing by 100f gives a float fraction. Integer division by 100 would give 0 for
            // every stored value below 100.
            GameEngine.Instance.AudioEngine.setSFXMasterVolume(Program.mySettings.SFXVolume / 100f);
            GameEngine.Instance.AudioEngine.setEnvironmentalMasterVolume(Program.mySettings.EnvironmentalVolume / 100f);

            // Save runs after every in-memory field is written, so the file gets the complete set
            // of choices from this click.
            Program.mySettings.Save();
            
            // The flush happens only after saving, and only when the winter landscape toggle
            // changed.
            if (flushSnowGFX)
            {
                GFXLibrary.Instance.flushSnowGFX();
            }
        }

        /// <summary>
        /// Until init calls UpdateMode, this holds Settings, the enum's first and default value.
        /// MakeChanges and both prompt methods read it.
        /// </summary>
        private mode currentMode;
        /// <summary>
        /// Tab click handlers only change the visible set and the recorded mode. None of them reads
        /// or writes a setting.
        /// </summary>
        private void SwitchToSettings()
        {
            UpdateMode(mode.Settings);
        }

        private void SwitchToAudioVisual()
        {
            UpdateMode(mode.AudioVisual);
        }

        private void SwitchToLanguage()
        {
            UpdateMode(mode.Languages);
        }

        /// <summary>
        /// The order matches the tab buttons: Settings for tab 1, AudioVisual for tab 2 and
        /// Languages for tab 3.
        /// </summary>
        enum mode { Settings, AudioVisual, Languages };

        /// <summary>
        /// Every sub-control is hidden first. Each tab then re-shows only its own controls, and the
        /// highlighted tab image marks the active one. The OK, Cancel and Apply buttons and the
        /// three tab buttons are shown again for every mode.
        /// </summary>
        private void UpdateMode(mode i)
        {
            // The mode is recorded before visibility changes, so a later MakeChanges knows whether
            // to read the language list.
            currentMode = i;
            controlToAddToo.DisableSubControls();
            switch (i)
            {
                case mode.Settings:
                    // button_132_over marks the active tab and button_132_normal the others, so
                    // each case highlights exactly one tab.
                    tabPage1.ImageNorm = GFXLibrary.button_132_over;
                    tabPage2.ImageNorm = GFXLibrary.button_132_normal;
                    tabPage3.ImageNorm = GFXLibrary.button_132_normal;
                    // A control missing from this list stays hidden on this tab, even if init
                    // places it within the tab's area.
                    cbProfanityFilter.Visible = true;
                    cbTooltips.Visible = true;
                    cbInstantTooltips.Visible = true;
                    cbConfirmCards.Visible = true;
                    cbConfirmBuyMultiple.Visible = true;
                    cbConfirmOpenMultiple.Visible = true;
                    cbFlashingTaskbarAttack.Visible = true;
                    cbProductionInfo.Visible = true;
                    cbWhiteTextBox.Visible = true;
                    lblAdvanced.Visible = true;
                    cbVillageIDs.Visible = true;
                    cbCapitalIDs.Visible = true;
                    break;
                case mode.AudioVisual:
                    tabPage1.ImageNorm = GFXLibrary.button_132_normal;
                    tabPage2.ImageNorm = GFXLibrary.button_132_over;
                    tabPage3.ImageNorm = GFXLibrary.button_132_normal;
                    trackBarMusicVolume.Visible = true;
                    trackBarEnvironmentals.Visible = true;
                    trackBarSFX.Visible = true;
                    cbMusic.Visible = true;
                    cbSFX.Visible = true;
                    cbBattleSFX.Visible = true;
                    cbEnvironmentals.Visible = true;
                    btnRestoreDefaultVolumes.Visible = true;
                    listBoxResolutions.Visible = true;
                    labelresolutions.Visible = true;
                    // The winter checkboxes appear only when the seasonal option is enabled. The
                    // constructor adds 40 units of height for that same case.
                    if (Program.ShowSeasonalFXOption)
                    {
                        cbSnowEffect.Visible = true;
                        cbWinterLandscape.Visible = true;
                    }
                    break;
                case mode.Languages:
                    tabPage1.ImageNorm = GFXLibrary.button_132_normal;
                    tabPage2.ImageNorm = GFXLibrary.button_132_normal;
                    tabPage3.ImageNorm = GFXLibrary.button_132_over;
                    // Only the list box is re-shown here, so any new Languages-tab control must
                    // also be listed in this case.
                    listBoxLanguages.Visible = true;
                    break;
            }
            btnOK.Visible = true;
            btnCancel.Visible = true;
            btnApply.Visible = true;
            tabPage1.Visible = true;
            tabPage2.Visible = true;
            tabPage3.Visible = true;
        }
    }
}
