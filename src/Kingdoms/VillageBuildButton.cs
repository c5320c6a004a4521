/*
 * Builds one building tile for the village build menu: it works out whether the building can be
 * placed, what it costs and how long it takes, then shows the sprite, counters and a single action
 * button. Several checks write to one Errortype local in sequence, and the last assignment decides
 * the button label, so their order matters. The constructor reads the current village, world and
 * card data from GameEngine.Instance and throws if no village is loaded. Ids of 1000 and above are
 * treated as unlocked and skip the cost and time calculation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AssetLoading;
using CommonTypes;
using KingdomsUnity;
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
	internal class VillageBuildButton : MenuTile
	{
        /// <summary>
        /// Local error set for building tiles; each value except OK maps to one disabled label in
        /// the final switch.
        /// </summary>
        enum Errortype
        {
            OK,
            RESOURCES_REQUIRED,
            TECH_REQUIRED,
            NOT_LEADER,
            NOT_AVAILABLE_IN_AGE,
            MAX_PLACED,
            INVALID_MAP_TYPE
        };

        /// <summary>
        /// building_id drives every lookup; callback runs when Build is pressed.
        /// </summary>
        public VillageBuildButton(int building_id, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate callback, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate goToResearchCallback)
        {
            // Throws before any layout is done, so no tile is built without a village.
            if (GameEngine.Instance.Village == null)
                throw new Exception("Village not loaded yet");

            changeSize(new System.Drawing.Size(TILEWIDTH * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));

            Errortype errortype = Errortype.OK;

            bool capital = InterfaceMgr.Instance.isSelectedVillageACapital();
            // Affordability is checked first, so any later check that assigns an error replaces
            // RESOURCES_REQUIRED.
            if (!GameEngine.Instance.Village.canAffordBuilding(building_id))
                errortype = Errortype.RESOURCES_REQUIRED;

            string text = String.Empty;
            // Counter and cap checks run only for ids that index constrMaxCount; other ids keep an
            // empty counter text.
            if (building_id < GameEngine.Instance.LocalWorldData.constrMaxCount.Length && building_id >= 0)
            {
                // Building 115 is offered only in a FourthAgeWorld; otherwise it is age-locked
                // unless a later check overrides that.
                if (building_id == 115 && !GameEngine.Instance.World.FourthAgeWorld)
                    errortype = Errortype.NOT_AVAILABLE_IN_AGE;

                int capital_type = GameEngine.Instance.World.getCapitalType(GameEngine.Instance.Village.VillageID);
                // The cap depends on the village's capital type. Reaching it sets MAX_PLACED, e.g.
                // 3 placed with max 3 gives "3/3" and Max Reached.
                int max_count = GameEngine.Instance.LocalWorldData.getConstrMaxCount(building_id, capital_type);
                int current_count = GameEngine.Instance.Village.countBuildingType(building_id);
                if (max_count <= current_count)
                    errortype = Errortype.MAX_PLACED;

                text = current_count + "/" + max_count;
            }

            int villageMapType = GameEngine.Instance.Village.VillageMapType;

            Research requiredResearch = CommonTypes.VillageBuildingsData.getTechRequirement(building_id);
            bool unlocked = false;

            // Unlock chain, where the first matching branch wins: ids from 1000 up are open, a
            // capital needs its elected leader, capitals and ordinary villages use separate
            // availability checks, and otherwise the land type decides between TECH_REQUIRED and
            // INVALID_MAP_TYPE.
            if (building_id >= 1000)
            {
                unlocked = true;
            }
            else if (capital && !InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage())
            {
                errortype = Errortype.NOT_LEADER;
            }
            else if (capital && VillageBuildingsData.isThisBuildingTypeAvailableInCapital(building_id, villageMapType))
            {
                unlocked = true;
            }
            else if (!capital &&
                VillageBuildingsData.isThisBuildingTypeAvailable(building_id, villageMapType, GameEngine.Instance.World.UserResearchData))
            {
                unlocked = true;
            }
            //is the missing tech the issue?
            else if (VillageBuildingsData.isThisBuildingTypeAvailableOnLandType(building_id, villageMapType))
            {
                errortype = Errortype.TECH_REQUIRED;
            }
            else
            {
                errortype = Errortype.INVALID_MAP_TYPE;
            }

            // Costs default to zero, so a free placement leaves no requirement rows.
            int woodCost = 0;
            int stoneCost = 0;
            int foodCost = 0;
            int goldCost = 0;
            int flagCost = 0;
            int wonderIndex = -1;
            TimeSpan calcOut = new TimeSpan();
            string buildTimeString = String.Empty;

            if (building_id < 1000)
            {
                // A card that grants free placement skips the cost calculation entirely.
                if (!CommonTypes.CardTypes.isFreeBuildingPlacement(GameEngine.Instance.cardsManager.UserCardData, building_id, ref wonderIndex))
                {
                    // Costs scale with how many of this type the village already has and with the
                    // Research_Tools level.
                    VillageBuildingsData.calcBuildingCosts(GameEngine.Instance.LocalWorldData, building_id, GameEngine.Instance.Village.countBuildingType(building_id),
                        ref woodCost, ref stoneCost, ref goldCost, ref foodCost, (int)GameEngine.Instance.World.UserResearchData.Research_Tools, ref flagCost);
                }

                // The flag cost is waived when this type carries a flag cost and its capital
                // building is already built.
                if (flagCost > 0 && GameEngine.Instance.LocalWorldData.constrFlagCost[building_id] > 0 && GameEngine.Instance.Village.capitalBuildingBuilt(building_id))
                {
                    flagCost = 0;
                }

                double foodMultiplier = 0;

                int buildingCountInVillage = GameEngine.Instance.Village.Buildings.Count;

                // Ordinary villages derive build time from the total building count, the
                // Research_Architecture level and cards; capitals use the single
                // capitalConstructionTime.
                if (!capital)
                {
                    calcOut = VillageBuildingsData.calcConstructionTime(GameEngine.Instance.LocalWorldData, building_id, buildingCountInVillage,
                                                                        (int)GameEngine.Instance.World.UserResearchData.Research_Architecture,
                                                                        GameEngine.Instance.cardsManager.UserCardData, ref foodMultiplier);
                }
                else
                {
                    calcOut = GameEngine.Instance.Village.capitalConstructionTime();
                }

                // Fractional seconds are truncated, e.g. 90.7 s becomes 90.
                int buildSeconds = (int)calcOut.TotalSeconds;
                int buildingId = (int)foodMultiplier;

                if (GameEngine.Instance.World.getTutorialStage() == 2 && buildingId + 2 == 17)
                {
                    buildSeconds = 1;
                }

                if (GameEngine.Instance.World.getTutorialStage() == 3)
                {
                    if (buildingId + 2 == 25 || buildingId + 2 == 36)
                    {
                        buildSeconds = 1;
                    }
                }

                // Two seconds are added before formatting, so a forced 1-second build is shown as
                // 3 seconds.
                buildTimeString = VillageMap.createBuildTimeString(buildSeconds + 2);
            }

            CircleFrame CF = addCircleFrame();

            // The portrait page starts without an image; the building sprite is added to it as a
            // child below.
            CircleFramePage page = new CircleFramePage(null, InterfaceMgr.bigButtonSize);
            CF.addPage(page);

            CustomSelfDrawPanel.CSDImage button = new CustomSelfDrawPanel.CSDImage();
            button.Image = GFXLibrary.getBuildingSpriteBaseImage(building_id);
            // The sprite is drawn at half its native size times UIScale, e.g. 200 by 160 at scale
            // 1 becomes 100 by 80.
            button.Size = new Size((button.Width * InterfaceMgr.UIScale) / 2, (button.Height * InterfaceMgr.UIScale) / 2);

            switch (building_id)
            {
            // Building 14 is raised: its top sits 5/8 of its height above the page centre instead
            // of 1/2. E.g. a page 200 tall with an 80-tall sprite gives y 50 rather than 60.
            case 14:
                button.Position = new Point((page.Width / 2) - (button.Width / 2), (page.Height / 2) - (button.Height * 5 / 8));
                break;
            default:
                button.Position = new Point(page.Width / 2 - button.Width / 2, page.Height / 2 - button.Height / 2);
                break;
            }
            page.addControl(button);
            
            this.tileName.Text = CommonTypes.VillageBuildingsData.getBuildingName(building_id);

            // Unlocked tiles get the count in the top-left, a card shortcut in the top-right when
            // an instant-build card can be played, and the produced resource in the bottom-right;
            // locked tiles only darken the sprite.
            if (unlocked)
            {
                CircleTextOverlay CTO1 = CF.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
                CTO1.Text = text;

                int buildCardType = CardsManager.getInstantBuildingCardType(building_id);
                if (buildCardType >= 0 && GameEngine.Instance.cardsManager.HasCardAndCanPlayIt(buildCardType))
                {
                    CircleIconOverlay CIO2 = CF.addIconOverlay(InterfaceMgr.Corner.TOPRIGHT);
                    CIO2.Icon = GFXLibrary.card_circles_card;
                    // Opens the card view for the instant-build card type captured above.
                    CIO2.setClickDelegate(delegate()
                        {
                            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewCard(buildCardType));
                        });
                }

                CircleIconOverlay CIO1 = CF.addIconOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
                GameResource resourceProduced = VillageMap.getResourceProducedByBuildingType(building_id);
                CIO1.Icon = GFXLibrary.GameResourceImage(resourceProduced);
            }
            else
            {
                button.Colorise = AssetLoader.styleManager.DarkTextColor();
            }

            int textheight = 35 * InterfaceMgr.UIScale;
            int tempheight = Height - textheight;
            Dictionary<GameResource, double> requirements = new Dictionary<GameResource, double>();

            // Only positive flag, gold, wood and stone costs are listed, in that order; food cost
            // is not added. Locked tiles show the research requirement instead.
            if (unlocked)
            {
                if (flagCost > 0)
                    requirements.Add(GameResource.FLAGS, flagCost);
                if (goldCost > 0)
                    requirements.Add(GameResource.GOLD, goldCost);
                if (woodCost > 0)
                    requirements.Add(GameResource.WOOD, woodCost);
                if (stoneCost > 0)
                    requirements.Add(GameResource.STONE, stoneCost);

                addRequirementDisplay(requirements);
            }
            else
                addTechRequirement(requiredResearch, goToResearchScreen);

            setBorderColour(AssetLoader.styleManager.DarkTextColor());

            CustomSelfDrawPanel.CSDButton btn;
            // Every error gives a label-only button, except TECH_REQUIRED, which opens the
            // research tab holding requiredResearch using the industry 0, military 1, farming 2,
            // other 3 mapping.
            switch (errortype)
            {
            case Errortype.INVALID_MAP_TYPE:
                btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_InvalidMapType", "Wrong Village Type"), null);
                break;
            case Errortype.RESOURCES_REQUIRED:
                btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_ResourcesRequired", "Resources Required"), null);
                break;
            case Errortype.TECH_REQUIRED:
                btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_ResearchRequired", "Research required"), () =>
                {
                    int tab;

                    if (ResearchData.industryResearchLayout.Contains(requiredResearch.type))
                        tab = 0;
                    else if (ResearchData.militaryResearchLayout.Contains(requiredResearch.type))
                        tab = 1;
                    else if (ResearchData.farmingResearchLayout.Contains(requiredResearch.type))
                        tab = 2;
                    else
                        tab = 3;

                    InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Research(tab));
                });
                break;
            case Errortype.MAX_PLACED:
                btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_MaxReached", "Max Reached"), null);
                break;
            case Errortype.NOT_AVAILABLE_IN_AGE:
                btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_AgeLocked", "Locked in this age"), null);
                break;
            case Errortype.NOT_LEADER:
                // The title follows the capital level; if none matches, the label reads "Must be"
                // followed by an empty title.
                string title = String.Empty;
                if (GameEngine.Instance.World.isRegionCapital(InterfaceMgr.Instance.OwnSelectedVillage))
                    title = SK.Text("ParishWallPanel_Steward", "Steward");
                else if (GameEngine.Instance.World.isCountyCapital(InterfaceMgr.Instance.OwnSelectedVillage))
                    title = SK.Text("ParishWallPanel_Sheriff", "Sheriff");
                else if (GameEngine.Instance.World.isProvinceCapital(InterfaceMgr.Instance.OwnSelectedVillage))
                    title = SK.Text("ParishWallPanel_Governor", "Governor");
                else if (GameEngine.Instance.World.isCountryCapital(InterfaceMgr.Instance.OwnSelectedVillage))
                    title = SK.Text("ParishWallPanel_King", "King");
                btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_MustBe", "Must be") + " " + title, null);
                break;
            default:
            // OK and any unlisted value give the Build button and switch the border to the light
            // tint.
            case Errortype.OK:
                setBorderColour(AssetLoader.styleManager.LightTintColor());
                btn = addGenericButton(CommonTypes.SK.Text("Touch_Build", "Build"), callback);
                break;
            }
            // Every button, enabled or not, carries building_id for the handler.
            btn.Data = building_id;
        }

        /// <summary>
        /// Opens research tab 1; it is the click action of the tech requirement row.
        /// </summary>
        void goToResearchScreen()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Research(1));
        }
    }
}
