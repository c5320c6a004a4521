/*
 * Builds a touch menu of tiles for donating resources from one of the player's villages to a
 * capital building of the village in m_village. populateMenu stores the building and village,
 * registers a reply handler and asks the server for donor village data; the reply handler keeps
 * that list and calls displayContent. displayContent first calls updateScreenInfo, which fills the
 * effect text fields and currentLevelsNeeded, and then builds a level tile, a donor village tile
 * and one tile per required resource with its donate buttons. A donate press goes through
 * sendClick and btnDonate_Click to the server, and DonateCapitalGoodsCallback imports the updated
 * building and research data before calling populateMenu again, which repeats the whole request
 * and rebuild cycle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class DonationTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Centred label sized to the whole menu; it stays empty unless displayContent has no tiles
        /// to lay out.
        /// </summary>
        CustomSelfDrawPanel.CSDLabel placeholderText;
        /// <summary>
        /// The building being donated to; set by populateMenu and read by every later step, so
        /// populateMenu must run before displayContent or a donation.
        /// </summary>
        VillageMapBuilding m_building;
        /// <summary>
        /// The village that owns the building; its ID is the target of the donation request.
        /// </summary>
        VillageMap m_village;
        /// <summary>
        /// Donor village entries returned by the server, each carrying per-slot donation amounts;
        /// replaced on every successful info reply.
        /// </summary>
        List<VillageDonateInfo> villageInfo;

        /// <summary>
        /// Per requirement slot, index 0 holds the building's stored level of that resource and
        /// index 1 the level needed for the next upgrade. updateScreenInfo writes only slots whose
        /// needed level is above zero, and displayContent reads them to size the quick donate
        /// amount.
        /// </summary>
        public int[,] currentLevelsNeeded = new int[8, 2];

        /// <summary>
        /// Effect text for the next level; reset to " - " by updateScreenInfo and shown by
        /// displayContent while the building is below its level cap.
        /// </summary>
        string lblNextLevelEffect;
        /// <summary>
        /// Effect text for the current level; shown by displayContent once the building has reached
        /// its level cap.
        /// </summary>
        string lblCurrentLevelEffect;
        /// <summary>
        /// Help text for the building type, set by updateScreenInfo.
        /// </summary>
        string capitalTooltipText;
        /// <summary>
        /// Heading text of the form "For Level : n", written by updateScreenInfo with n one above
        /// the current level.
        /// </summary>
        string storedHeadingLabel;
        string buildingTypeName;
        string currentLevelName;
        bool sendAllowed;


        /// <summary>
        /// Creates the menu with only the placeholder label; tiles are added later by
        /// displayContent after the server reply.
        /// </summary>
        public DonationTileMenu()
            : base()
        {
            
            placeholderText = CustomSelfDrawPanel.CSDLabel.ButtonText();
            placeholderText.Position = new Point(0, 0);
            // Uses the menu's size at construction time, so the label covers the whole menu area.
            placeholderText.Size = new Size(Width, Height);
            placeholderText.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            placeholderText.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();

            placeholderText.Text = string.Empty;
            addControl(placeholderText);
        }



        /// <summary>
        /// Starts a refresh: clears the tiles, remembers the building and village, and sends the
        /// info request. Nothing is drawn until the reply arrives in
        /// GetVillageInfoForDonateCapitalGoods_callback.
        /// </summary>
        public void populateMenu(VillageMapBuilding building, VillageMap village)
        {
            MenuContent.clearControls();
            clearTopRow();
            m_building = building;
            m_village = village;

            // The reply handler is registered before the request is issued so that the reply is
            // routed to this menu.
            RemoteServices.Instance.set_GetVillageInfoForDonateCapitalGoods_UserCallBack(GetVillageInfoForDonateCapitalGoods_callback);
            RemoteServices.Instance.GetVillageInfoForDonateCapitalGoods(m_village.VillageID, m_building.buildingType);
        }


        /// <summary>
        /// Handles the donor village info reply. On success it stores the list and rebuilds the
        /// tiles; on failure it does nothing, so the menu stays as cleared by populateMenu.
        /// </summary>
        public void GetVillageInfoForDonateCapitalGoods_callback(GetVillageInfoForDonateCapitalGoods_ReturnType returnData)
        {
            if (returnData.Success == true)
            {
                // villageInfo must be set before displayContent runs, since
                // getCurrentVillageDonateInfo searches it.
                villageInfo = returnData.villageInfo;
                displayContent();
            }
        }

        /// <summary>
        ///  Return the currently selected VillageDonateInfo
        /// </summary>
        /// <returns>The VillageDonateInfo for the currently selected village for donations</returns>
        VillageDonateInfo getCurrentVillageDonateInfo()
        {
            foreach (VillageDonateInfo v in villageInfo)
            {
                if (v.villageID == InterfaceMgr.Instance.ChildVillageID)
                {
                    return v;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds all tiles from the stored building, village and donor info. It computes the level
        /// cap, shows the current level and effect, shows the donor village, then adds one tile per
        /// requirement slot whose resource type and needed level are both above zero.
        /// </summary>
        private void displayContent()
        {
            // Runs first so the effect labels, help text and currentLevelsNeeded match the current
            // building before any tile reads them.
            updateScreenInfo(m_building, m_village);

            int currentCapitalResourceLevel = 0;
            int currentBuildingResearchType;
            int numCapitalResearchLevels = 0;

            // Current capital level of this building type, taken from the parish capital research
            // data held by the village.
            currentCapitalResourceLevel = m_village.m_parishCapitalResearchData.getCapitalResourceFromBuildingType(m_building.buildingType);
            currentBuildingResearchType = ResearchData.getCapitalResearchFromBuildingType(m_building.buildingType);
            numCapitalResearchLevels = ResearchData.getNumLevels(currentBuildingResearchType);
            // Research types 49 and 60 always get a cap of 10; type 74 gets 5 in a fifth age
            // world, 3 in a fourth age world, and otherwise keeps the table value.
            if (currentBuildingResearchType == 49 || currentBuildingResearchType == 60)
            {
                numCapitalResearchLevels = 10;
            }
            else if (currentBuildingResearchType == 74)
            {
                if (GameEngine.Instance.World.FifthAgeWorld == true)
                {
                    numCapitalResearchLevels = 5;
                }
                else if (GameEngine.Instance.World.FourthAgeWorld == true)
                {
                    numCapitalResearchLevels = 3;
                }
            }
            // World age adjustments run after the special cases and only one applies: seventh age
            // is checked before fourth, and fourth before third. So type 74 in a fourth age world
            // starts at 3 and is then passed to fourthAgeCapitalResearchLevels.
            if (GameEngine.Instance.World.SeventhAgeWorld == true)
            {
                numCapitalResearchLevels = ResearchData.seventhAgeCapitalResearchLevels(numCapitalResearchLevels, currentBuildingResearchType);
            }
            else if (GameEngine.Instance.World.FourthAgeWorld == true)
            {
                numCapitalResearchLevels = ResearchData.fourthAgeCapitalResearchLevels(numCapitalResearchLevels, currentBuildingResearchType);
            }
            else if (GameEngine.Instance.World.ThirdAgeWorld == true)
            {
                numCapitalResearchLevels = ResearchData.thirdAgeCapitalResearchLevels(numCapitalResearchLevels, currentBuildingResearchType);
            }

            // Level display such as "3/10" for level 3 of a cap of 10.
            string sCurrentLevel = currentCapitalResourceLevel.ToString() + "/" + numCapitalResearchLevels;

            string sBuildingDesc = VillageBuildingsData.getBuildingName(m_building.buildingType);

            string sEffect = string.Empty;
            // Below the cap the next level's effect is shown; at or above the cap the tile says
            // fully upgraded and shows the current effect instead.
            if (currentCapitalResourceLevel < numCapitalResearchLevels)
            {
                sEffect = SK.Text("DonateScreen_Next_Level_Effect", "Next Level Effect") + ": \n\r" + lblNextLevelEffect;
            }
            else
            {
               sEffect = SK.Text("VILLAGEMAP_CAPITAL_OVER_COMPLETED", "Fully Upgraded") + "\n\r" + lblCurrentLevelEffect;
            }

            CustomSelfDrawPanel.CSDButton circleButton = new CustomSelfDrawPanel.CSDButton();
            circleButton.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 5);
            circleButton.Text.Text = sBuildingDesc + " " + sCurrentLevel + "\n\r" + capitalTooltipText;

            MenuContent.clearControls();
            List<MenuTile> montens = new List<MenuTile>();

            MenuTile tile = new MenuTile();
            tile.tileName.Text = VillageBuildingsData.getBuildingName(m_building.buildingType);

            // Shows the current level against the cap as a consumption style bar with the tech
            // icon.
            CustomSelfDrawPanel.CSDImage csdiTechImage = tile.addConsumptionInfo(GameResource.TECH_UNLOCKS, SK.Text("TOUCH_Y_CurrentLevel", "Current Level"), currentCapitalResourceLevel, numCapitalResearchLevels);
            // Moves the bar up by one minimum button height plus two paddings.
            csdiTechImage.Y-= (InterfaceMgr.minButtonSize.Height + InterfaceMgr.padding + InterfaceMgr.padding);

            tile.addInfo(sEffect);
            montens.Add(tile);

            // Looked up before the donor tile so the tile can show the chosen village's name, or
            // the no village message.
            VillageDonateInfo current = getCurrentVillageDonateInfo();
            tile = new MenuTile();
            tile.tileName.Text = SK.Text("TOUCH_Y_DonatingFrom", "Donating from:");
            // Select opens the village list through selectVillage to pick a different donor.
            tile.addGenericButton(SK.Text("GENERIC_Select", "Select"), selectVillage);

            OtherWidgets.CircleFrame cf = tile.addCircleFrame();
            OtherWidgets.CircleFramePage cfp = new OtherWidgets.CircleFramePage(GFXLibrary.VillageIcon, InterfaceMgr.CardArtSize);
            cf.addPage(cfp);
           
            montens.Add(tile);
            // Without a matching donor entry only the level tile and donor tile are laid out, and
            // no resource tiles are built.
            if (current == null)
            {
                tile.addInfo(SK.Text("TOUCH_Y_NoVillageSelected", "No village selected"));
                layoutTiles(montens);
                return;
            }

            tile.addInfo(GameEngine.Instance.World.getVillageName(current.villageID));

            // Builds resource tiles only when the current capital level is zero or more.
            if (currentCapitalResourceLevel >= 0)
            {
                for (int iCounter = 0; iCounter < currentLevelsNeeded.Length; iCounter++)
                {

                    // Resource type required in this slot for the building type; slots with a type
                    // of zero or less get no tile.
                    int resourceType = VillageBuildingsData.getRequiredResourceType(m_building.buildingType, iCounter);
                    // Amount of that resource needed for the current level, which depends on the
                    // world age flags and era.
                    int resourcelevelNeeded = VillageBuildingsData.getRequiredResourceTypeLevel(m_building.buildingType, iCounter, currentCapitalResourceLevel, GameEngine.Instance.World.ThirdAgeWorld, GameEngine.Instance.World.FourthAgeWorld, GameEngine.Instance.World.FifthAgeWorld, GameEngine.Instance.World.SeventhAgeWorld, GameEngine.Instance.LocalWorldData.EraWorld);
                    int resourceDonationLevel = 0;
                    // Maps the slot index to the matching donation field of the donor village
                    // entry. An index outside 0 to 7 leaves the amount at 0.
                    switch (iCounter)
                    {
                        case 0: resourceDonationLevel = current.resourceLevel1; break;
                        case 1: resourceDonationLevel = current.resourceLevel2; break;
                        case 2: resourceDonationLevel = current.resourceLevel3; break;
                        case 3: resourceDonationLevel = current.resourceLevel4; break;
                        case 4: resourceDonationLevel = current.resourceLevel5; break;
                        case 5: resourceDonationLevel = current.resourceLevel6; break;
                        case 6: resourceDonationLevel = current.resourceLevel7; break;
                        case 7: resourceDonationLevel = current.resourceLevel8; break;
                    }

                    // For building types 13 to 18, the first 200 of each available amount is held
                    // back, with zero as the floor: 250 available becomes 50, and 150 becomes 0.
                    switch (m_building.buildingType)
                    {
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                            resourceDonationLevel = Math.Max(0, resourceDonationLevel - 200);
                            break;
                    }

                    // Only slots that need a real resource at a positive level get a tile.
                    if (resourceType > 0 && resourcelevelNeeded > 0)
                    {
                        MenuTile tile2 = new MenuTile();
                        // Resolves the resource type to a GameResource for the tile's icon.
                        GameResource grBuildingProduction = VillageMap.getResourceProducedByBuildingType(resourceType);
                        tile2.tileName.Text = VillageBuildingsData.getResourceNames(resourceType);

                        CustomSelfDrawPanel.CSDImage csdiRequired;
                        int currentLevel = 0;
                        // The building's stored level for this slot defaults to 0 when the array
                        // is null or shorter than the slot index.
                        if (m_building.capitalResourceLevels != null)
                        {
                            if (m_building.capitalResourceLevels.Length > iCounter)
                            {
                                currentLevel = m_building.capitalResourceLevels[iCounter];
                            }
                        }

                        // Default quick donate amount: the available amount capped by the trader
                        // carrying level for the resource. For example, 500 available with a cap
                        // of 300 gives 300.
                        int send = Math.Min(resourceDonationLevel, GameEngine.Instance.LocalWorldData.traderCarryingLevels[resourceType]);
                        // Keeps the lookup into currentLevelsNeeded within its first dimension,
                        // indices 0 to 7.
                        if ((iCounter >= 0) && (iCounter < 8))
                        {
                            int currentvillagelevel = currentLevelsNeeded[iCounter, 0];
                            int requireResourceLevel = currentLevelsNeeded[iCounter, 1];
                            // When the building is short of the needed level, the quick amount
                            // becomes the shortfall, capped by what is available. With a stored
                            // level of 30 and a need of 100 the shortfall is 70: 90 available
                            // sends 70, and 50 available sends 50. When the stored level already
                            // meets the need, the carrying capped amount above is kept.
                            if (currentvillagelevel < requireResourceLevel)
                            {
                                int resourcevaluetosend = requireResourceLevel - currentvillagelevel;
                                if (resourceDonationLevel >= resourcevaluetosend)
                                {
                                    send = resourcevaluetosend;
                                }
                                else
                                {
                                    send = resourceDonationLevel;
                                }
                            }
                        
                        }
                        // Shows the building's stored level against the level needed for this
                        // slot.
                        csdiRequired = tile2.addConsumptionInfo(grBuildingProduction, SK.Text("Touch_Required", "Required"), currentLevel, resourcelevelNeeded);
                        // Same upward shift as the level tile's bar so the two tiles line up.
                        csdiRequired.Y -= (InterfaceMgr.minButtonSize.Height + InterfaceMgr.padding + InterfaceMgr.padding);


                        CustomSelfDrawPanel.CSDImage csdiResourceAvailable;
                        // Shows the donor's available amount, with 0 passed as the maximum.
                        csdiResourceAvailable = tile2.addConsumptionInfo(grBuildingProduction, SK.Text("Touch_AvailableDonation", "Available for donation"), resourceDonationLevel, 0);

                        // Each loop pass declares its own send, so each button's delegate keeps
                        // the amount computed for its own slot. The same holds for the values
                        // captured by the popup button below.
                        CustomSelfDrawPanel.CSDButton buttonDonate = tile2.addGenericButtonAlt(SK.Text("CapitalDonate_Donate", "Donate") + " " + send, delegate() { sendClick(send); });
                        // The resource type is stored on the button, and sendClick reads it back
                        // from the clicked control.
                        buttonDonate.Data = resourceType;

                        // A quick amount of zero leaves the button disabled, for example when
                        // nothing is available to donate.
                        buttonDonate.Enabled = send > 0;

                        // Any other amount is chosen in the amount popup.
                        tile2.addGenericButton(SK.Text("CapitalDonate_Donate", "Donate") + "...", delegate() { InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.General.ScreenState_DonateAmountPopup(resourceType, resourceDonationLevel, currentLevel, resourcelevelNeeded, this)); });

                        montens.Add(tile2);
                    }
                }
            }

            if (montens.Count == 0)
                placeholderText.Text = SK.Text("VILLAGEMAP_CAPITAL_OVER_COMPLETED", "Fully Upgraded");
            else
            {
                // The placeholder is cleared whenever tiles are laid out, so an earlier fully
                // upgraded message does not stay on screen.
                placeholderText.Text = string.Empty;
                layoutTiles(montens);
            }
        }


        /// <summary>
        /// Opens the village list as a nested state for the current user, limited to the target
        /// village's region. The current touch state is passed as the requester and must be a
        /// ScreenState_IntRequester, or the cast throws an InvalidCastException.
        /// </summary>
        private void selectVillage()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_VillageList(RemoteServices.Instance.UserID, GameEngine.Instance.World.getVillageRegion(m_village.VillageID), (Screens.ScreenStates.ScreenState_IntRequester)InterfaceMgr.Instance.GetTouchInterface().currentState));
        
        }

        /// <summary>
        /// Computes the effect texts, help text and heading strings for the building's current and
        /// next level, and records the stored and needed level of each requirement slot in
        /// currentLevelsNeeded. It returns with nothing changed if either argument is null.
        /// </summary>
        public void updateScreenInfo(VillageMapBuilding selectedBuilding, VillageMap vm)
        {
            if (vm == null || selectedBuilding == null)
                return;

            // Both effect texts start as a dash, so building types without a case, or levels
            // outside a case's range, show " - ".
            lblNextLevelEffect = " - ";
            lblCurrentLevelEffect = " - ";

            NumberFormatInfo NFI = GameEngine.NFI;


            int currentLevel = 0;
            // The level cap is worked out the same way as in displayContent, so the two methods
            // agree on when the building is fully upgraded.
            currentLevel = vm.m_parishCapitalResearchData.getCapitalResourceFromBuildingType(selectedBuilding.buildingType);
            capitalTooltipText = VillageBuildingsData.getCapitalBuildingHelpText(selectedBuilding.buildingType);
            int currentresearch = CommonTypes.ResearchData.getCapitalResearchFromBuildingType(selectedBuilding.buildingType);
            int numCapitalResearchLevels = CommonTypes.ResearchData.getNumLevels(currentresearch);
            if (currentresearch == 49 || currentresearch == 60)
            {
                numCapitalResearchLevels = 10;
            }
            else if (currentresearch == 74)
            {
                if (GameEngine.Instance.World.FifthAgeWorld == true)
                {
                    numCapitalResearchLevels = 5;
                }
                else if (GameEngine.Instance.World.FourthAgeWorld == true)
                {
                    numCapitalResearchLevels = 3;
                }
            }
            if (GameEngine.Instance.World.SeventhAgeWorld == true)
            {
                numCapitalResearchLevels = ResearchData.seventhAgeCapitalResearchLevels(numCapitalResearchLevels, currentresearch);
            }
            else if (GameEngine.Instance.World.FourthAgeWorld == true)
            {
                numCapitalResearchLevels = ResearchData.fourthAgeCapitalResearchLevels(numCapitalResearchLevels, currentresearch);
            }
            else if (GameEngine.Instance.World.ThirdAgeWorld == true)
            {
                numCapitalResearchLevels = ResearchData.thirdAgeCapitalResearchLevels(numCapitalResearchLevels, currentresearch);
            }

            if (currentLevel >= numCapitalResearchLevels)
            {
                sendAllowed = false;
            }

            // For example, at current level 2 the heading reads "For Level : 3".
            storedHeadingLabel = SK.Text("DonateScreen_For_Level", "For Level") + " : " + (currentLevel + 1).ToString();

            sendAllowed = true;

            buildingTypeName = VillageBuildingsData.getBuildingName(selectedBuilding.buildingType);

            currentLevelName = SK.Text("DonateScreen_Current_Level", "Current Level") + " : " + currentLevel.ToString();

            switch (selectedBuilding.buildingType)
            {
                // Guilds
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
                    // The bonus table holds multipliers, and the text shows the gain as a percent.
                    // An entry of 1.25 gives (1.25 - 1 + 0.00001) * 100 = 25.001, truncated to 25,
                    // so the text is "+25%". The small epsilon stops truncation from losing a
                    // percent when the float sits just below a whole number.
                    if (currentLevel < CommonTypes.ResearchData.ParishResearchIncreases_Guilds.Length && currentLevel < numCapitalResearchLevels)
                        lblNextLevelEffect = "+" + ((int)((CommonTypes.ResearchData.ParishResearchIncreases_Guilds[currentLevel + 1] - 1 + 0.00001f) * 100)).ToString() + "%";
                    if (currentLevel > 0)
                    {
                        // Levels past the end of the table are clamped to the last entry, so the
                        // current effect shows the top bonus.
                        if (currentLevel >= CommonTypes.ResearchData.ParishResearchIncreases_Guilds.Length)
                            currentLevel = CommonTypes.ResearchData.ParishResearchIncreases_Guilds.Length - 1;
                        lblCurrentLevelEffect = "+" + ((int)((CommonTypes.ResearchData.ParishResearchIncreases_Guilds[currentLevel] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    break;

                case 103:
                    // This type has eight named levels; the next level text is set only below
                    // level 8, and the current level text only from level 1 to 8.
                    if (currentLevel < 8)
                    {
                        switch (currentLevel + 1)
                        {
                            case 1: lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wood_Walls", "Allows access to Wooden Walls and Wooden Gate Houses");
                                break;
                            case 2:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wooden_Platforms", "Allows access to Wooden Platforms");
                                break;
                            case 3:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Stone_Walls", "Allows access to Stone Walls");
                                break;
                            case 4:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Lookout_Tower", "Allows access to Lookout Tower");
                                break;
                            case 5:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Small_Tower", "Allows access to Small Tower");
                                break;
                            case 6:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Gate_House", "Allows access to Gate House");
                                break;
                            case 7:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Large_Tower", "Allows access to Large Tower");
                                break;
                            case 8:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Great_Tower", "Allows access to Great Tower");
                                break;
                        }
                    }
                    if (currentLevel > 0)
                    {
                        switch (currentLevel)
                        {
                            case 1:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wood_Walls", "Allows access to Wooden Walls and Wooden Gate Houses");
                                break;
                            case 2:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wooden_Platforms", "Allows access to Wooden Platforms");
                                break;
                            case 3:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Stone_Walls", "Allows access to Stone Walls");
                                break;
                            case 4:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Lookout_Tower", "Allows access to Lookout Tower");
                                break;
                            case 5:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Small_Tower", "Allows access to Small Tower");
                                break;
                            case 6:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Gate_House", "Allows access to Gate House");
                                break;
                            case 7:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Large_Tower", "Allows access to Large Tower");
                                break;
                            case 8:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Great_Tower", "Allows access to Great Tower");
                                break;
                        }
                    }
                    break;

                case 105:
                    // Next level text only below level 10; current level text from level 1 on.
                    if (currentLevel < 10)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Keep_Level", "Keep Level") + " : " + (currentLevel + 1).ToString();
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Keep_Level", "Keep Level") + " : " + (currentLevel).ToString();
                    }
                    break;

                case 106: // Defence

                    // Levels 2, 6 and 9 have no unlock text, so for those the dash from the reset
                    // stays in front of the armour boost text.
                    if (currentLevel < 10)
                    {
                        switch (currentLevel + 1)
                        {
                            case 1:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Guard_Houses", "Access to Guard Houses.") + " ";
                                break;
                            case 3:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Killing_Pits", "Access to Killing Pits.") + " ";
                                break;
                            case 4:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Wood", "Upgrade Guard Houses to Wood.") + " ";
                                break;
                            case 5:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Smelters", "Access to Smelters and Oil Pots.") + " ";
                                break;
                            case 7:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Moats", "Access to Moats.") + " ";
                                break;
                            case 8:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Stone", "Upgrade Guard Houses to Stone.") + " ";
                                break;
                            case 10:
                                lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Iron", "Upgrade Guard Houses with Iron Hoardings.") + " ";
                                break;
                        }

                        lblNextLevelEffect = lblNextLevelEffect + SK.Text("CapitalDonateResourcesPanel_Boost_To_Armour", "Boost to armour") + " : ";

                        // The defence table holds a damage factor, and the boost is its complement
                        // as a percent: 0.8 gives (1 - 0.8) * 100 = 20, so the text reads "20%".
                        double tempBoost = CommonTypes.ResearchData.defencesResearch[currentLevel + 1] ;
                        tempBoost = (1 - tempBoost) * 100;
                        lblNextLevelEffect = lblNextLevelEffect + ((int)tempBoost).ToString() + "%";
                    }
                    if (currentLevel > 0)
                    {
                        switch (currentLevel)
                        {
                            case 1:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Guard_Houses", "Access to Guard Houses.") + " ";
                                break;
                            case 3:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Killing_Pits", "Access to Killing Pits.") + " ";
                                break;
                            case 4:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Wood", "Upgrade Guard Houses to Wood.") + " ";
                                break;
                            case 5:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Smelters", "Access to Smelters and Oil Pots.") + " ";
                                break;
                            case 7:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Access_Moats", "Access to Moats.") + " ";
                                break;
                            case 8:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Stone", "Upgrade Guard Houses to Stone.") + " ";
                                break;
                            case 10:
                                lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Iron", "Upgrade Guard Houses with Iron Hoardings.") + " ";
                                break;
                        }
                        lblCurrentLevelEffect = lblCurrentLevelEffect + SK.Text("CapitalDonateResourcesPanel_Boost_To_Armour", "Boost to armour") + " : ";

                        double tempBoost = CommonTypes.ResearchData.defencesResearch[currentLevel];
                        tempBoost = (1 - tempBoost) * 100;
                        lblCurrentLevelEffect = lblCurrentLevelEffect + ((int)tempBoost).ToString() + "%";
                    }
                    break;

                case 107:
                    if (currentLevel < 10)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Knights", "Knights") + " : " + (currentLevel + 1).ToString();
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Knights", "Knights") + " : " + (currentLevel).ToString();
                    }
                    break;
                case 109:
                    // The next level text is set only for current levels 2 to 9, so at levels 0
                    // and 1 it stays " - ". The same rule applies to the next four cases.
                    if (currentLevel < 10 && (currentLevel > 1))
                    {
                        lblNextLevelEffect = "+" + ((int)((CommonTypes.ResearchData.conscriptionBonus[currentLevel + 1] - 1f + 0.00001f) * 100)).ToString() + "%";
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = "+" + ((int)((CommonTypes.ResearchData.conscriptionBonus[currentLevel] - 1f + 0.00001f) * 100)).ToString() + "%";
                    }
                    break;
                case 110:
                    if (currentLevel < 10 && (currentLevel > 1))
                    {
                        lblNextLevelEffect = "+" + ((int)((CommonTypes.ResearchData.longBowBonus[currentLevel + 1] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = "+" + ((int)((CommonTypes.ResearchData.longBowBonus[currentLevel] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    break;
                case 111:
                    if (currentLevel < 10 && (currentLevel > 1))
                    {
                        lblNextLevelEffect = "+" + ((int)((CommonTypes.ResearchData.pikeBonus[currentLevel + 1] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = "+" + ((int)((CommonTypes.ResearchData.pikeBonus[currentLevel] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    break;
                case 112:
                    if (currentLevel < 10 && (currentLevel > 1))
                    {
                        lblNextLevelEffect = "+" + ((int)((CommonTypes.ResearchData.swordBonus[currentLevel + 1] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = "+" + ((int)((CommonTypes.ResearchData.swordBonus[currentLevel] - 1 + 0.00001f) * 100)).ToString() + "%";
                    }
                    break;
                case 113:
                    if (currentLevel < 10 && (currentLevel > 1))
                    {
                        // The fire rate table is inverted into a gain: a rate of 0.85 gives (1 -
                        // 0.85 + 0.00001) * 100, which truncates to 15, so the text is "+15%".
                        lblNextLevelEffect = "+" + ((int)(((1 - CommonTypes.ResearchData.catapultFireRate[currentLevel + 1]) + 0.00001f) * 100)).ToString() + "%";
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = "+" + ((int)(((1 - CommonTypes.ResearchData.catapultFireRate[currentLevel]) + 0.00001f) * 100)).ToString() + "%";
                    }
                    break;
                case 117:
                    if (currentLevel < 10)
                    {
                        // Base build points depend on how many capital buildings the village has:
                        // 4 for none, rising by 2 per building up to 24 at ten, then 1 more per
                        // building past ten, so twelve buildings give 26.
                        int numPointsForBuildTime = 4;
                        int currentCapitalBuildingCount = vm.numCapitalBuildings();
                        switch (currentCapitalBuildingCount)
                        {
                            case 0: numPointsForBuildTime = 4; break;
                            case 1: numPointsForBuildTime = 6; break;
                            case 2: numPointsForBuildTime = 8; break;
                            case 3: numPointsForBuildTime = 10; break;
                            case 4: numPointsForBuildTime = 12; break;
                            case 5: numPointsForBuildTime = 14; break;
                            case 6: numPointsForBuildTime = 16; break;
                            case 7: numPointsForBuildTime = 18; break;
                            case 8: numPointsForBuildTime = 20; break;
                            case 9: numPointsForBuildTime = 22; break;
                            case 10: numPointsForBuildTime = 24; break;
                            default: numPointsForBuildTime = 24 + (currentCapitalBuildingCount - 10); break;
                        }
                        // Points become minutes at 60 each and are scaled by the town hall
                        // multiplier for the next level. For example, 10 points are 600 minutes,
                        // and a multiplier of 0.9 gives 540. Alternate ruleset 1 then divides by
                        // four with integer division, giving 135 minutes, which is 8100 seconds
                        // for the time string.
                        int mins = numPointsForBuildTime * 60;
                        mins = (int)(mins * CommonTypes.ResearchData.ParishTownHallIncreases_Guilds[currentLevel + 1]);
                        if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
                        {
                            mins = mins / 4;
                        }
                        TimeSpan ts = new TimeSpan(0, mins, 0);

                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Construction_Time", "Construction Time") + " : " + VillageMap.createBuildTimeString((int)(ts.TotalSeconds));
                    }
                    if (currentLevel > 0)
                    {

                        // Same build time calculation as above, but using the multiplier for the
                        // current level.
                        int numPointsForBuildTime = 4;
                        int currentCapitalBuildingCount = vm.numCapitalBuildings();
                        switch (currentCapitalBuildingCount)
                        {
                            case 0: numPointsForBuildTime = 4; break;
                            case 1: numPointsForBuildTime = 6; break;
                            case 2: numPointsForBuildTime = 8; break;
                            case 3: numPointsForBuildTime = 10; break;
                            case 4: numPointsForBuildTime = 12; break;
                            case 5: numPointsForBuildTime = 14; break;
                            case 6: numPointsForBuildTime = 16; break;
                            case 7: numPointsForBuildTime = 18; break;
                            case 8: numPointsForBuildTime = 20; break;
                            case 9: numPointsForBuildTime = 22; break;
                            case 10: numPointsForBuildTime = 24; break;
                            default: numPointsForBuildTime = 24 + (currentCapitalBuildingCount - 10); break;
                        }
                        int mins = numPointsForBuildTime * 60;
                        mins = (int)(mins * CommonTypes.ResearchData.ParishTownHallIncreases_Guilds[currentLevel]);
                        if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
                        {
                            mins = mins / 4;
                        }
                        TimeSpan ts = new TimeSpan(0, mins, 0);

                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Construction_Time", "Construction Time") + " : " + VillageMap.createBuildTimeString((int)(ts.TotalSeconds));
                    }
                    break;
                case 118: // Faith
                    // Faith points are 6 per level, so going from level 2 to 3 shows 18 for the
                    // next level.
                    if (currentLevel < numCapitalResearchLevels)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Faith_Points_Per_Day", "Faith Points Per Day") + " : " + ((currentLevel + 1) * 6).ToString();
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Faith_Points_Per_Day", "Faith Points Per Day") + " : " + ((currentLevel) * 6).ToString();
                    }
                    break;

                case 119:
                    if (currentLevel < numCapitalResearchLevels)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier") + " : +" + (currentLevel + 1).ToString();
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier") + " : +" + (currentLevel).ToString();
                    }
                    break;
                case 121:
                    if (currentLevel < numCapitalResearchLevels)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Turrets", "Turrets") + " : " + (currentLevel + 1).ToString();
                    }
                    if (currentLevel > 0)
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Turrets", "Turrets") + " : " + (currentLevel).ToString();
                    break;

                case 122:
                    if (currentLevel < numCapitalResearchLevels)
                    {
                        // Tunneller peasants are 5 per level, so level 4 shows 20.
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Tunneller_Peasants", "Tunneller Peasants") + " : " + ((currentLevel + 1) * 5).ToString();
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Tunneller_Peasants", "Tunneller Peasants") + " : " + ((currentLevel) * 5).ToString();
                    }
                    break;
                case 123:
                    if (currentLevel < numCapitalResearchLevels)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Ballista_Towers", "Ballista Towers") + " : " + (currentLevel + 1).ToString();
                    }
                    if (currentLevel > 0)
                    {
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Ballista_Towers", "Ballista Towers") + " : " + (currentLevel).ToString();
                    }
                    break;
                case 115:
                    if (currentLevel < numCapitalResearchLevels)
                    {
                        lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_MilitarySchool", "Bombards") + " : " + (currentLevel + 1).ToString();
                    }
                    if (currentLevel > 0)
                        lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_MilitarySchool", "Bombards") + " : " + (currentLevel).ToString();
                    break;
                default:
                    break;
            }

            
            // Fills currentLevelsNeeded for the eight requirement slots, using the same needed
            // level formula as displayContent. Slots with a needed level of zero or less, or
            // beyond the building's capitalResourceLevels array, are not written and keep their
            // earlier values.
            for (int iCounter = 0; iCounter < 8; iCounter++)
            {
                int resourceType = VillageBuildingsData.getRequiredResourceType(selectedBuilding.buildingType, iCounter);
                if (resourceType >= 0)
                {
                    if (selectedBuilding.capitalResourceLevels.Length > iCounter)
                    {
                        int resourcelevelNeeded = VillageBuildingsData.getRequiredResourceTypeLevel(selectedBuilding.buildingType, iCounter, currentLevel, GameEngine.Instance.World.ThirdAgeWorld, GameEngine.Instance.World.FourthAgeWorld, GameEngine.Instance.World.FifthAgeWorld, GameEngine.Instance.World.SeventhAgeWorld, GameEngine.Instance.LocalWorldData.EraWorld);
                        if (resourcelevelNeeded > 0)
                        {
                            currentLevelsNeeded[iCounter, 0] = selectedBuilding.capitalResourceLevels[iCounter];
                            currentLevelsNeeded[iCounter, 1] = resourcelevelNeeded;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Sends the capital goods for a certain resource
        /// </summary>
        /// <param name="amount">Amount of resource to send.</param>
        private void sendClick(int amount)
        {
            CustomSelfDrawPanel.CSDControl control = CustomSelfDrawPanel.StaticClickedControl;
            if (control == null)
                return;

            control.Enabled = false;
            btnDonate_Click(control.Data, amount);   
           
        }
        /// <summary>
        /// Processes the click event of the main donate button. The amounts and villageId and building
        /// information are collected here and sent for processing
        /// </summary>
        /// <param name="resourceType">Type of resource being send.</param>
        /// <param name="amount">The amount that should be send.</param>
        public void btnDonate_Click(int resourceType, int amount)
        {
            // The donor is the village currently selected in InterfaceMgr, and the target is
            // m_village.
            int villageID = InterfaceMgr.Instance.ChildVillageID;

            // The request is sent only for a positive amount, a resource type of zero or more, and
            // a donor ID of zero or more; any other input returns silently with no message.
            if (amount > 0)
            {
                if (resourceType >= 0)
                {
                    if (villageID >= 0)
                    {
                        // The reply handler is registered before the request is sent, so
                        // DonateCapitalGoodsCallback receives the result.
                        RemoteServices.Instance.set_DonateCapitalGoods_UserCallBack(DonateCapitalGoodsCallback);
                        RemoteServices.Instance.DonateCapitalGoods(m_village.VillageID, villageID, resourceType, amount, m_building.buildingType, m_building.buildingID);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the return data after a transfer of goods. Displays success or failure alerts to the user
        /// and refreshes the menu.
        /// </summary>
        /// <param name="returnData">The data returned after the goods request.</param>
        private void DonateCapitalGoodsCallback(DonateCapitalGoods_ReturnType returnData)
        {
            if (returnData.Success == true)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Stats_Packets_Donated", "Packets Donated"));
                List<VillageDonateInfo> updatedData = returnData.villageInfo;

                VillageMap vm = GameEngine.Instance.Village;
                // The building and research data are imported only when a village map is loaded
                // and the reply includes building data.
                if ((vm != null) && (returnData.updateBuildingData != null))
                {
                    List<VillageBuildingReturnData> vbrdList = new List<VillageBuildingReturnData>();
                    vbrdList.Add(returnData.updateBuildingData);
                    // The single returned building is wrapped in a list because
                    // importVillageBuildings takes a list.
                    vm.importVillageBuildings(vbrdList, false);
                    vm.m_parishCapitalResearchData = returnData.researchData;
                    if (GameEngine.Instance.World.SeventhAgeWorld)
                    {
                        // Carries the world's seventh age flag onto the replaced research data.
                        vm.m_parishCapitalResearchData.seventhAge = GameEngine.Instance.World.SeventhAgeWorld;
                    }
                }

                // Recomputes the labels and levels from the updated village map before the parish
                // front page cache is flushed and the menu is rebuilt.
                updateScreenInfo(m_building, vm);
                InterfaceMgr.Instance.flushParishFrontPageInfo(m_village.VillageID);
                populateMenu(m_building, vm);
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error") + " Donate failed " + returnData.m_errorCode + " " + returnData.m_errorID);
            }
        }
    }
}
