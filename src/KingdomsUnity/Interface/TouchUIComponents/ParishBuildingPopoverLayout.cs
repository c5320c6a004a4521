/*
 * Builds the touch popover for a parish capital building and summarises where that building stands
 * on its donation upgrade track. The constructor first calls updateScreenInfo. That method reads
 * the building's rank from the village's parish capital research data and works out the level cap
 * for this world. It then writes a description, a current-effect text and a next-effect text into
 * fields. The constructor lays out a donate button, a rounded description panel and, for
 * upgradable buildings, side-by-side current and next labels built from those fields. Delete is
 * refused during the capital delete cooldown, move starts placement on the building's own tile,
 * and donate opens the donation screen.
 */
using System;
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Capital;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Extends the village building popover and relies on base members m_building, Width, Height,
    /// deleteButton, moveButton and addControl. The base layout already exists when this
    /// constructor runs, which is why the effect panel can be placed below the inherited Height.
    /// </summary>
    public class ParishBuildingPopoverLayout : VillageBuildingPopoverLayout
    {
        private CSDButton donateButton;
        /// <summary>
        /// Rank reached on this building's capital research. It is negative when the research data
        /// has no capital resource for the building type. updateScreenInfo sets it and, for types
        /// 79 to 102, may clamp it to the last index of the guild increase table.
        /// </summary>
        private int currentResourceRank;
        /// <summary>
        /// Level cap for this building in the current world, after the fixed overrides and age
        /// adjustments in updateScreenInfo. The donate button is enabled only while the rank is
        /// below it.
        /// </summary>
        private int numLevels;
        private string buildingDescription;
        /// <summary>
        /// Both effect texts start as " - " and stay that way when a building type or rank has no
        /// matching case.
        /// </summary>
        private string nextEffect;
        private string currentEffect;

        /// <summary>
        /// Order matters: updateScreenInfo must run first because the donate button state and every
        /// label read the fields it fills.
        /// </summary>
        public ParishBuildingPopoverLayout(VillageMapBuilding building)
            : base(building)
        {
            //Determine the next and current effects
            updateScreenInfo();

            // The donate button exists only for buildings with a capital research track. The Width
            // change below happens before any label is sized, so every row takes the widened
            // popover width.
            if (IsUpgradable)
            {
                donateButton = new TouchSmallButton(GFXLibrary.TouchDonate, new CSDControl.CSD_ClickDelegate(onDonate), SK.Text("CapitalDonate_Donate", "Donate"));
                // Disabled once the cap is reached, e.g. rank 5 with 5 levels. For types 79 to 102
                // the rank may already have been clamped by updateScreenInfo.
                donateButton.Enabled = (currentResourceRank < numLevels);
                addControl(donateButton);

                donateButton.centerVertically(Width);

                // Widens the popover to the button's right edge. The description labels and the
                // effect panel below all take their widths from this value.
                Width = donateButton.Rectangle.Right;
            }

            // Delete and move stay usable only for the elected leader of the selected village; for
            // anyone else both buttons are disabled.
            if (InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage() == false)
            {
                deleteButton.Enabled = false;
                moveButton.Enabled = false;
            }

            CSDLabel buildingDescritionLabel = CSDLabel.LabelText();
            buildingDescritionLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            buildingDescritionLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            // Leaves one padding on each side of the panel for the description text.
            buildingDescritionLabel.Width = Width - (InterfaceMgr.padding * 2);
            buildingDescritionLabel.Text = buildingDescription;
            // The height is measured from TextSize, so it must follow the Text assignment or it
            // would measure empty text.
            buildingDescritionLabel.Height = buildingDescritionLabel.TextSize.Height;

            CSDLabel currentDescriptionLabel = CSDLabel.TutorialText();
            currentDescriptionLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            currentDescriptionLabel.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            currentDescriptionLabel.Text = SK.Text("TOUCH_Z_BuildingDescription", "Building Description") + ":";
            // The heading gets the same inner width as the description, with one padding on each
            // side.
            currentDescriptionLabel.Size = new Size((Width - (InterfaceMgr.padding * 2)), currentDescriptionLabel.TextSize.Height);

            // Room for the two effect labels. For example, a minimum button height of 40 and a
            // padding of 5 give (int)(40 * 1.75 - 5) = 65. When the building is not upgradable
            // this is 0, so the panel holds only the heading and description.
            int effectHeight = (IsUpgradable ? (int)((((float)InterfaceMgr.minButtonSize.Height) * 1.75f) - InterfaceMgr.padding) : 0); // leave lots of room for 2 lines

            CSDExtendingPanel effectPanel = new CSDExtendingPanel();
            // The panel height is the heading, the description and the effect row plus three
            // paddings of slack around the rows.
            effectPanel.Size = new Size(Width, currentDescriptionLabel.Height + buildingDescritionLabel.Height + effectHeight + (InterfaceMgr.padding * 3));
            effectPanel.CreateRounded();
            // Placed one padding below the content laid out so far. This uses Height before it is
            // reassigned at the end of the constructor.
            effectPanel.Position = new Point(0, Height + InterfaceMgr.padding);
            effectPanel.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            addControl(effectPanel);

            effectPanel.addControl(currentDescriptionLabel);
            effectPanel.addControl(buildingDescritionLabel);

            // The heading sits one padding in from the panel corner, and the description starts
            // one border below the heading's bottom edge.
            currentDescriptionLabel.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            buildingDescritionLabel.Position = new Point(InterfaceMgr.padding, currentDescriptionLabel.Rectangle.Bottom + InterfaceMgr.border);

            if (IsUpgradable)
            {
                //Current
                CSDLabel currentLabel = CSDLabel.LabelText();
                currentLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                currentLabel.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.LabelTextSize());
                currentLabel.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
                // Rank 0 means nothing has been donated yet, so the left half shows the
                // not-upgraded text instead of an empty current effect.
                if (currentResourceRank > 0)
                    currentLabel.Text = SK.Text("TOUCH_Z_CurrentEffect", "Current Effect") + "\n" + currentEffect;
                else
                    currentLabel.Text = SK.Text("TOUCH_Z_NotUpgraded", "Not yet upgraded");

                // Each half of the panel gets half its width minus two paddings. For example, a
                // 300-wide panel with padding 5 gives 140-wide labels: the current label sits at x
                // = 5 and the next label at x = 155. Both sit directly under the description.
                currentLabel.Size = new Size((effectPanel.Width / 2) - (InterfaceMgr.padding * 2), effectHeight);
                currentLabel.Position = new Point(InterfaceMgr.padding, buildingDescritionLabel.Rectangle.Bottom);
                effectPanel.addControl(currentLabel);

                //Next
                CSDLabel nextLabel = CSDLabel.LabelText();
                nextLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                nextLabel.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.LabelTextSize());
                nextLabel.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
                // At the cap the right half reads as fully upgraded instead of showing a
                // next-level effect. This uses the same rank < numLevels test as the donate
                // button.
                if (currentResourceRank < numLevels)
                    nextLabel.Text = SK.Text("DonateScreen_Next_Level_Effect", "Next Level Effect") + "\n" + nextEffect;
                else
                    nextLabel.Text = SK.Text("VILLAGEMAP_CAPITAL_OVER_COMPLETED", "Fully Upgraded");
                nextLabel.Size = new Size((effectPanel.Width / 2) - (InterfaceMgr.padding * 2), effectHeight);
                nextLabel.Position = new Point(effectPanel.Width / 2 + InterfaceMgr.padding, buildingDescritionLabel.Rectangle.Bottom);
                effectPanel.addControl(nextLabel);
            }

            // Grows the popover so it encloses the effect panel. Anything positioned from Height
            // afterwards would start below the panel.
            Height = effectPanel.Rectangle.Bottom;
        }

        /// <summary>
        /// True when the research data returns a non-negative capital resource rank for this
        /// building type. It queries the data on every read, so it does not see any clamp that
        /// updateScreenInfo applied to currentResourceRank.
        /// </summary>
        private bool IsUpgradable
        {
            get
            {
                return
                    GameEngine.Instance.Village.m_parishCapitalResearchData.getCapitalResourceFromBuildingType(m_building.buildingType) >= 0;
            }
        }

        #region Menu Button Functions
        /// <summary>
        /// While the server time is before the village's next allowed capital delete time, this
        /// shows the alert, leaves the menu and returns without calling the base delete. Once the
        /// time has passed, the base delete runs unchanged.
        /// </summary>
        protected override void deleteThis() // DELETE
        {
            System.DateTime nextDelete = GameEngine.Instance.Village.m_captialNextDelete;
            if (VillageMap.getCurrentServerTime() < nextDelete)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_ParishDeleteLimit", "Can only delete 1 building every 10 hours"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            base.deleteThis();
        }


        /// <summary>
        /// Overrides the base move without calling it. The building's location is read before
        /// startMoveBuildings, so the placement building can be put back on that tile. The
        /// placement grid is refreshed before the screen switches to building placement. Nothing
        /// happens when the village or the building is null.
        /// </summary>
        protected override void moveThis()
        {
            if (GameEngine.Instance.Village != null && m_building != null)
            {

                Point origLoc = m_building.buildingLocation;
                GameEngine.Instance.Village.startMoveBuildings(m_building);
                GameEngine.Instance.Village.movePlacementBuildingToTile(origLoc);
                GameEngine.Instance.Village.updatePlacementGrid();
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceVillageBuilding());
            }

        }

        #endregion

        /// <summary>
        /// Opens the donation screen for this building through ChangeStateReversible rather than
        /// the plain ChangeState used by move.
        /// </summary>
        private void onDonate()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Donation(m_building));
        }

        /// <summary>
        /// Recomputes the rank, level cap, description and both effect texts into fields. It does
        /// not touch labels, so text the constructor already placed is not refreshed by a later
        /// call.
        /// </summary>
        public void updateScreenInfo()
        {
            // default values
            nextEffect = " - ";
            currentEffect = " - ";

            // The same lookup that IsUpgradable uses.
            currentResourceRank = GameEngine.Instance.Village.m_parishCapitalResearchData.getCapitalResourceFromBuildingType(m_building.buildingType);
            buildingDescription = VillageBuildingsData.getCapitalBuildingHelpText(m_building.buildingType);

            int researchType = ResearchData.getCapitalResearchFromBuildingType(m_building.buildingType);
            // The starting cap comes from the research tables; the overrides and age functions
            // below may replace it.
            numLevels = ResearchData.getNumLevels(researchType);

            // Research types 49 and 60 are capped at 10. Type 74 is capped at 5 on fifth-age
            // worlds and 3 on fourth-age worlds, with fifth age tested first; otherwise it keeps
            // the table value. After that, exactly one age function can adjust the cap, tried in
            // the order seventh, fourth, third, so only the first flag that is set applies.
            if (researchType == 49) // Keep
            {
                numLevels = 10;
            }
            else if (researchType == 60) // Street Vendor
            {
                numLevels = 10;
            }
            else if (researchType == 74) // Turrets
            {
                if (GameEngine.Instance.World.FifthAgeWorld) // Fifth Age World
                    numLevels = 5;
                else if (GameEngine.Instance.World.FourthAgeWorld) // Fourth Age World
                    numLevels = 3;
            }

            //Ages
            if (GameEngine.Instance.World.SeventhAgeWorld) // Seventh Age World
                numLevels = ResearchData.seventhAgeCapitalResearchLevels(numLevels, researchType);
            else if (GameEngine.Instance.World.FourthAgeWorld) // Fourth Age World
                numLevels = ResearchData.fourthAgeCapitalResearchLevels(numLevels, researchType);
            else if (GameEngine.Instance.World.ThirdAgeWorld) // Third Age World
                numLevels = ResearchData.thirdAgeCapitalResearchLevels(numLevels, researchType);

            // Each branch fills nextEffect while a higher level remains and currentEffect once the
            // rank is above 0. The branches differ in what bounds the next level: numLevels, a
            // fixed 8 or 10, or the guild table length.
            switch (m_building.buildingType)
            {
                // Guild
                case 79:
                case 80:
                case 81:
                case 82:
                case 83:
                case 84:
                case 85:
                case 86:
                case 87:
                case 88:
                case 89:
                case 90:
                case 91:
                case 92:
                case 93:
                case 94:
                case 95:
                case 96:
                case 97:
                case 98:
                case 99:
                case 100:
                case 101:
                case 102:

                    // The percentage is the table multiplier minus 1. The int cast truncates, and
                    // the added 1e-5 keeps a value stored as 0.1499999 from showing 14. For
                    // example, 1.15 gives (0.15 + 0.00001) * 100 = 15.001, shown as +15%. The next
                    // text reads the entry at rank + 1 and the current text reads the entry at
                    // rank.
                    if (currentResourceRank < ResearchData.ParishResearchIncreases_Guilds.Length)
                        if (currentResourceRank < numLevels)
                        {
                            nextEffect =
                                SK.Text("TOUCH_Z_IncreaseProduction", "Increase Production by") + " +" + ((int)(((double)ResearchData.ParishResearchIncreases_Guilds[(currentResourceRank + 1)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";
                        }
                    if (currentResourceRank > 0)
                    {
                        // Clamps the rank to the last table index and writes it back to the field.
                        // The constructor's later rank < numLevels checks therefore see the
                        // clamped value.
                        if (currentResourceRank >= ResearchData.ParishResearchIncreases_Guilds.Length)
                            currentResourceRank = ResearchData.ParishResearchIncreases_Guilds.Length - 1;
                        currentEffect =
                            SK.Text("TOUCH_Z_IncreaseProduction", "Increase Production by") + " +" + ((int)(((double)ResearchData.ParishResearchIncreases_Guilds[currentResourceRank] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";
                    }
                    break;
                case 103: // Town Walls
                    // Eight wall levels, each naming what it unlocks. The next text uses rank + 1
                    // and needs a rank below 8; the current text uses the rank, and any rank above
                    // 8 keeps " - ".
                    if (currentResourceRank < 8)
                        switch (currentResourceRank + 1)
                        {
                            case 1: // Wood Walls
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wood_Walls", "Allows access to Wooden Walls and Wooden Gate Houses");
                                break;
                            case 2: // Wood Platform
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wooden_Platforms", "Allows access to Wooden Platforms");
                                break;
                            case 3: // Stone Walls
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Stone_Walls", "Allows access to Stone Walls");
                                break;
                            case 4: // Lookout Towers
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Lookout_Tower", "Allows access to Lookout Tower");
                                break;
                            case 5:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Small_Tower", "Allows access to Small Tower");
                                break;
                            case 6: // Gate Houses
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Gate_House", "Allows access to Gate House");
                                break;
                            case 7: //Large Towers
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Large_Tower", "Allows access to Large Tower");
                                break;
                            case 8: // Great Towers
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Great_Tower", "Allows access to Great Tower");
                                break;
                        }
                    if (currentResourceRank > 0)
                        switch (currentResourceRank)
                        {
                            case 1: // Wood Walls
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wood_Walls", "Allows access to Wooden Walls and Wooden Gate Houses");
                                break;
                            case 2: // Wood Platform
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wooden_Platforms", "Allows access to Wooden Platforms");
                                break;
                            case 3: // Stone Walls
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Stone_Walls", "Allows access to Stone Walls");
                                break;
                            case 4: // Lookout Towers
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Lookout_Tower", "Allows access to Lookout Tower");
                                break;
                            case 5:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Small_Tower", "Allows access to Small Tower");
                                break;
                            case 6: // Gate Houses
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Gate_House", "Allows access to Gate House");
                                break;
                            case 7: //Large Towers
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Large_Tower", "Allows access to Large Tower");
                                break;
                            case 8: // Great Towers
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Great_Tower", "Allows access to Great Tower");
                                break;
                        }
                    break;
                case 105: // Keep
                    // The next keep level is shown only below a fixed 10, not numLevels.
                    if (currentResourceRank < 10)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Keep_Level", "Keep Level") + ": " + (currentResourceRank + 1).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Keep_Level", "Keep Level") + ": " + currentResourceRank.ToString();
                    break;
                case 106: // Upgrade Guard Houses
                    // Only levels 1, 3, 4, 5, 7, 8 and 10 have an unlock text. Other levels keep
                    // the " - " default, and the armour boost is appended in every case.
                    if (currentResourceRank < 10)
                    {

                        switch (currentResourceRank + 1)
                        {
                            case 1:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Access_Guard_Houses", "Access to Guard Houses.") + " ";
                                break;
                            case 3:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Access_Killing_Pits", "Access to Killing Pits.") + " ";
                                break;
                            case 4:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Wood", "Upgrade Guard Houses to Wood.") + " ";
                                break;
                            case 5:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Access_Smelters", "Access to Smelters and Oil Pots.") + " ";
                                break;
                            case 7:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Access_Moats", "Access to Moats.") + " ";
                                break;
                            case 8:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Stone", "Upgrade Guard Houses to Stone.") + " ";
                                break;
                            case 10:
                                nextEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Iron", "Upgrade Guard Houses with Iron Hoardings.") + " ";
                                break;
                        }

                        nextEffect += SK.Text("CapitalDonateResourcesPanel_Boost_To_Armour", "Boost to armour") + ": ";
                        double boost = ResearchData.defencesResearch[(currentResourceRank + 1)];
                        // The armour boost is the defence multiplier's shortfall from 1, as a
                        // percent and truncated. For example, an entry of 0.75 gives 25%.
                        boost = (1.0 - boost) * 100.0;
                        nextEffect += ((int)(boost)).ToString() + "%";
                    }
                    // The current text builds the same two parts from the entries at rank instead
                    // of rank + 1.
                    if (currentResourceRank > 0)
                    {
                        switch (currentResourceRank)
                        {
                            case 1:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Access_Guard_Houses", "Access to Guard Houses.") + " ";
                                break;
                            case 3:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Access_Killing_Pits", "Access to Killing Pits.") + " ";
                                break;
                            case 4:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Wood", "Upgrade Guard Houses to Wood.") + " ";
                                break;
                            case 5:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Access_Smelters", "Access to Smelters and Oil Pots.") + " ";
                                break;
                            case 7:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Access_Moats", "Access to Moats.") + " ";
                                break;
                            case 8:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Stone", "Upgrade Guard Houses to Stone.") + " ";
                                break;
                            case 10:
                                currentEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Iron", "Upgrade Guard Houses with Iron Hoardings.") + " ";
                                break;
                        }
                        currentEffect += SK.Text("CapitalDonateResourcesPanel_Boost_To_Armour", "Boost to armour") + ": ";
                        double boost = ResearchData.defencesResearch[(currentResourceRank)];
                        boost = (1.0 - boost) * 100.0;
                        currentEffect += ((int)(boost)).ToString() + "%";
                    }
                    break;
                case 107: // Knights
                    // Knights show the level number, with the next level bounded by a fixed 10.
                    if (currentResourceRank < 10)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Knights", "Knights") + ": " + (currentResourceRank + 1).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Knights", "Knights") + ": " + currentResourceRank.ToString();
                    break;
                // Mustering
                case 109: // Peasants
                    // Unit branches: at rank 0 the next text says the unit becomes available.
                    // Ranks 1 to 9 show the hit-point bonus from the table entry at rank + 1, and
                    // rank 10 or more keeps " - ". The current text shows the availability line at
                    // rank 1 and the table bonus from rank 2 up. For example, with an entry of 1.2
                    // at index 3, rank 3 reads +20% as its current effect.
                    if (currentResourceRank == 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitPeasants", "Peasants are available to recruit.");
                    else if (currentResourceRank < 10 && currentResourceRank > 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_PeasantsHitpoints", "Increase Peasants hit points by") + " +" + ((int)(((double)ResearchData.conscriptionBonus[(currentResourceRank + 1)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";

                    if (currentResourceRank == 1)
                        currentEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitPeasants", "Peasants are available to recruit.");
                    else if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("TOUCH_Z_PeasantsHitpoints", "Increase Peasants hit points by") + " +" + ((int)(((double)ResearchData.conscriptionBonus[(currentResourceRank)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";
                    break;
                case 110: // Archers
                    if (currentResourceRank == 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitArchers", "Archers are available to recruit.");
                    else if (currentResourceRank < 10 && currentResourceRank > 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_ArchersHitpoints", "Increase Archers hit points by") + " +" + ((int)(((double)ResearchData.longBowBonus[(currentResourceRank + 1)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";

                    if (currentResourceRank == 1)
                        currentEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitArchers", "Archers are available to recruit.");
                    else if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("TOUCH_Z_ArchersHitpoints", "Increase Archers hit points by") + " +" + ((int)(((double)ResearchData.longBowBonus[(currentResourceRank)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";
                    break;
                case 111: // Pikemen
                    if (currentResourceRank == 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitPikemen", "Pikemen are available to recruit.");
                    else if (currentResourceRank < 10 && currentResourceRank > 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_PikemenHitpoints", "Increase Pikemen hit points by") + " +" + ((int)(((double)ResearchData.pikeBonus[(currentResourceRank + 1)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";

                    if (currentResourceRank == 1)
                        currentEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitPikemen", "Pikemen are available to recruit.");
                    else if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("TOUCH_Z_PikemenHitpoints", "Increase Pikemen hit points by") + " +" + ((int)(((double)ResearchData.pikeBonus[(currentResourceRank)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";
                    break;
                case 112: // Swordsmen
                    if (currentResourceRank == 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitSwordsmen", "Swordsmen are available to recruit.");
                    else if (currentResourceRank < 10 && currentResourceRank > 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_SwordsmenHitpoints", "Increase Swordsmen hit points by") + " +" + ((int)(((double)ResearchData.swordBonus[(currentResourceRank + 1)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";

                    if (currentResourceRank == 1)
                        currentEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitSwordsmen", "Swordsmen are available to recruit.");
                    else if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("TOUCH_Z_SwordsmenHitpoints", "Increase Swordsmen hit points by") + " +" + ((int)(((double)ResearchData.swordBonus[(currentResourceRank)] - 1.0 + Math.Pow(10, -5)) * 100)).ToString() + "%";
                    break;
                case 113: // Workshop
                    // Same pattern as the unit branches, but the percentage is 1 minus the
                    // catapultFireRate entry. For example, 0.9 gives (0.1 + 0.00001) * 100,
                    // truncated and shown as +10%.
                    if (currentResourceRank == 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitCatapults", "Catapults are available to be built.");
                    else if (currentResourceRank < 10 && currentResourceRank >= 0)
                        nextEffect =
                            SK.Text("TOUCH_Z_CatapultsHitpoints", "Increase Catapults hit points by") + " +" + ((int)((1.0 - ResearchData.catapultFireRate[(currentResourceRank + 1)] + Math.Pow(10, -5)) * 100)).ToString() + "%";

                    if (currentResourceRank == 1)
                        currentEffect =
                            SK.Text("TOUCH_Z_Parish_RecruitCatapults", "Catapults are available to be built.");
                    else if (currentResourceRank > 1)
                        currentEffect =
                            SK.Text("TOUCH_Z_CatapultsHitpoints", "Increase Catapults hit points by") + " +" + ((int)((1.0 - ResearchData.catapultFireRate[(currentResourceRank)] + Math.Pow(10, -5)) * 100)).ToString() + "%";
                    break;
                //Plan Construction
                case 117:
                    // Base minutes are 4 plus 2 for each existing capital building, up to 24 at 10
                    // buildings. Beyond that they rise by 1 per building, e.g. 12 buildings give
                    // 26.
                    if (currentResourceRank < 10)
                    {
                        int minutes = 4;
                        int numBuildings = GameEngine.Instance.Village.numCapitalBuildings();
                        switch (numBuildings)
                        {
                            case 0:
                                minutes = 4;
                                break;
                            case 1:
                                minutes = 6;
                                break;
                            case 2:
                                minutes = 8;
                                break;
                            case 3:
                                minutes = 10;
                                break;
                            case 4:
                                minutes = 12;
                                break;
                            case 5:
                                minutes = 14;
                                break;
                            case 6:
                                minutes = 16;
                                break;
                            case 7:
                                minutes = 18;
                                break;
                            case 8:
                                minutes = 20;
                                break;
                            case 9:
                                minutes = 22;
                                break;
                            case 10:
                                minutes = 24;
                                break;
                            default:
                                minutes = 24 + (numBuildings - 10);
                                break;
                        }
                        // The minutes are multiplied by 60, scaled by the multiplier for rank + 1
                        // and truncated, then passed to TimeSpan as minutes. For example, 3
                        // buildings and a multiplier of 0.5 give 600 * 0.5 = 300, a 300-minute
                        // span, so createBuildTimeString receives 18000 seconds.
                        int nBuildTime = minutes * 60;
                        nBuildTime = (int)((double)nBuildTime * ResearchData.ParishTownHallIncreases_Guilds[(currentResourceRank + 1)]);
                        // Ruleset 1 quarters the value with integer division, e.g. 300 becomes 75
                        // and 301 also becomes 75.
                        if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
                            nBuildTime = nBuildTime / 4;

                        TimeSpan nsp = new TimeSpan(0, nBuildTime, 0);
                        nextEffect =
                                SK.Text("CapitalDonateResourcesPanel_Construction_Time", "Construction Time") + ": " + VillageMap.createBuildTimeString((int)nsp.TotalSeconds);
                    }
                    // The current time repeats the same calculation, using the multiplier at rank
                    // instead of rank + 1.
                    if (currentResourceRank > 0)
                    {
                        int minutes = 4;
                        int numBuildings = GameEngine.Instance.Village.numCapitalBuildings();
                        switch (numBuildings)
                        {
                            case 0:
                                minutes = 4;
                                break;
                            case 1:
                                minutes = 6;
                                break;
                            case 2:
                                minutes = 8;
                                break;
                            case 3:
                                minutes = 10;
                                break;
                            case 4:
                                minutes = 12;
                                break;
                            case 5:
                                minutes = 14;
                                break;
                            case 6:
                                minutes = 16;
                                break;
                            case 7:
                                minutes = 18;
                                break;
                            case 8:
                                minutes = 20;
                                break;
                            case 9:
                                minutes = 22;
                                break;
                            case 10:
                                minutes = 24;
                                break;
                            default:
                                minutes = 24 + (numBuildings - 10);
                                break;
                        }
                        int nBuildTime = minutes * 60;
                        nBuildTime = (int)((double)nBuildTime * ResearchData.ParishTownHallIncreases_Guilds[(currentResourceRank)]);
                        if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
                            nBuildTime = nBuildTime / 4;

                        TimeSpan nsp = new TimeSpan(0, nBuildTime, 0);
                        currentEffect =
                                SK.Text("CapitalDonateResourcesPanel_Construction_Time", "Construction Time") + ": " + VillageMap.createBuildTimeString((int)nsp.TotalSeconds);
                    }
                    break;
                case 118: // Monk House
                    // Faith points rise by 6 per level: rank 2 shows 18 as next and 12 as current.
                    if (currentResourceRank < numLevels)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Faith_Points_Per_Day", "Faith Points Per Day") + ": " + ((currentResourceRank + 1) * 6).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Faith_Points_Per_Day", "Faith Points Per Day") + ": " + (currentResourceRank * 6).ToString();
                    break;
                case 119: // Parish Church
                    // Church, turret, ballista and bombard branches show the level number itself,
                    // with the next level bounded by numLevels.
                    if (currentResourceRank < numLevels)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier") + ": +" + (currentResourceRank + 1).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier") + ": +" + currentResourceRank.ToString();
                    break;
                case 121: // Turrets
                    if (currentResourceRank < numLevels)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Turrets", "Turrets") + ": " + (currentResourceRank + 1).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Turrets", "Turrets") + ": " + currentResourceRank.ToString();
                    break;
                case 122: // Enable Tunnellers
                    // Tunneller peasants rise by 5 per level: rank 3 shows 20 as next and 15 as
                    // current.
                    if (currentResourceRank < numLevels)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Tunneller_Peasants", "Tunneller Peasants") + ": " + ((currentResourceRank + 1) * 5).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Tunneller_Peasants", "Tunneller Peasants") + ": " + (currentResourceRank * 5).ToString();
                    break;
                case 123: // Ballista Towers
                    if (currentResourceRank < numLevels)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_Ballista_Towers", "Ballista Towers") + ": " + (currentResourceRank + 1).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_Ballista_Towers", "Ballista Towers") + ": " + currentResourceRank.ToString();
                    break;
                case 115: // Bombards
                    if (currentResourceRank < numLevels)
                        nextEffect =
                            SK.Text("CapitalDonateResourcesPanel_MilitarySchool", "Bombards") + ": " + (currentResourceRank + 1).ToString();
                    if (currentResourceRank > 0)
                        currentEffect =
                            SK.Text("CapitalDonateResourcesPanel_MilitarySchool", "Bombards") + ": " + (currentResourceRank).ToString();
                    break;
            }
        }
    }
}
