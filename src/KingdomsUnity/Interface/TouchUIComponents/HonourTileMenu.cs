/*
 * Builds a horizontal tile menu that breaks the village's honour income down by source.
 * PopulateMenu clears the menu and adds the banquet option and a card button. It then creates one
 * HonourRateTile per rate type, and each tile computes its own Rate in its constructor from the
 * game engine's village, world and card state. The six rates are summed into a base value, which
 * the summary tile multiplies by popularity clamped at zero. The summary tile and the six rate
 * tiles are then handed to layoutTiles in that order.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class HonourTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Holds only the summary and rate tiles passed to layoutTiles; the banquet option and card
        /// button are added through other calls and are not in this list.
        /// </summary>
        private List<MenuTile> tiles = new List<MenuTile>();

        public HonourTileMenu()
        {
        }

        public void PopulateMenu(TouchInterfacePanel panel)
        {
            // Both the content and the list are cleared first, so calling PopulateMenu again
            // rebuilds the menu instead of appending a second set of tiles.
            MenuContent.clearControls();
            tiles.Clear();

            // Banquet
            addOption(panel.banquetButton);

            // Add
            AddCardButton(262147);
            
            // Honour

            HonourRateTile cards = new HonourRateTile(HonourRateType.Cards);
            HonourRateTile parish = new HonourRateTile(HonourRateType.ParishBonus);
            HonourRateTile arts = new HonourRateTile(HonourRateType.ArtsResearch);
            HonourRateTile decorative = new HonourRateTile(HonourRateType.Decorative);
            HonourRateTile churches = new HonourRateTile(HonourRateType.Churches);
            HonourRateTile justice = new HonourRateTile(HonourRateType.Justice);

            // Each Rate has already been clamped at zero and multiplied for third-age worlds
            // inside its tile, so this total is never negative. For example, cards 2, parish 1 and
            // the rest 0 give a total of 3.
            double totalHonour = churches.Rate + 
                decorative.Rate + 
                justice.Rate +
                arts.Rate + 
                parish.Rate + 
                cards.Rate;
            // The summary tile is placed ahead of the six rate tiles in the list given to
            // layoutTiles.
            tiles.Add(addHonourSummaryTile(totalHonour));

            tiles.Add(cards);
            tiles.Add(parish);
            tiles.Add(arts);
            tiles.Add(decorative);
            tiles.Add(churches);
            tiles.Add(justice);
            

            layoutTiles(tiles);
        }

        /// <summary>
        /// Builds a tile with three rows stacked upward from its bottom edge: honour per day at the
        /// bottom, the popularity multiplier above it, and base honour at the top. Each row is
        /// separated by InterfaceMgr.border.
        /// </summary>
        private MenuTile addHonourSummaryTile(double totalHonour)
        {
            MenuTile infoSummaryTile = new MenuTile();
            infoSummaryTile.tileName.Text = SK.Text("TOUCH_Z_DailyHonour", "Daily Honour Summary");
            // Negative popularity is clamped to zero, so the daily figure drops to 0 rather than
            // going negative. A total of 3 with popularity 5 shows 15 per day, and with popularity
            // -2 it shows 0.
            double popularity = Math.Max(0.0, GameEngine.Instance.Village.getPopularity());
            double honourPerDay = totalHonour * popularity;
            var HonourPerDayDisplay = infoSummaryTile.addConsumptionInfo(GameResource.HONOUR, SK.Text("VillageMapPanel_Honour_Per_Day","Honour per Day"), totalHonour * popularity, 0, false);
            HonourPerDayDisplay.Position = new Point(HonourPerDayDisplay.Position.X, 
                infoSummaryTile.Rectangle.Bottom - HonourPerDayDisplay.Height - InterfaceMgr.border);
            var MultiplierDisplay = infoSummaryTile.addConsumptionInfo(GameResource.POPULARITY, SK.Text("TOUCH_Z_PopularityMultiplier","Popularity Multiplier"), popularity, 0, true);
            // Each row's Y is taken from the Top of the row placed before it, so these placements
            // must run bottom-up in this order.
            MultiplierDisplay.Position = new Point(MultiplierDisplay.Position.X, 
                HonourPerDayDisplay.Rectangle.Top - MultiplierDisplay.Height - InterfaceMgr.border);
            var HonourBaseDisplay = infoSummaryTile.addConsumptionInfo(GameResource.HONOUR, SK.Text("TOUCH_Z_BaseHonour","Base Honour"), totalHonour, 0, false);
            HonourBaseDisplay.Position = new Point(HonourBaseDisplay.Position.X, 
                MultiplierDisplay.Rectangle.Top - HonourBaseDisplay.Height - InterfaceMgr.border);

            return infoSummaryTile;
        }

    }

    /// <summary>
    /// A menu tile for a single honour source. All work happens in the constructor: it picks a
    /// title and icon, computes Rate, and draws a centred circle frame showing the rate.
    /// </summary>
    class HonourRateTile : MenuTile
    {
        private String title;
        private BaseImage icon;

        /// <summary>
        /// Set only in the constructor; HonourTileMenu reads it to build the summary total.
        /// </summary>
        public double Rate { get; private set; }

        public HonourRateTile(HonourRateType honourType)
        {
            WorldData worldData = GameEngine.Instance.LocalWorldData;
            switch (honourType)
            {
                case HonourRateType.Cards:
                    title = SK.Text("GENERIC_Cards", "Cards");
                    icon = GFXLibrary.HonourIllustration_Cards;
                    Rate = CardTypes.getPopToHonourFromCards(GameEngine.Instance.cardsManager.UserCardData);
                    break;
                case HonourRateType.ParishBonus:
                    title = SK.Text("VillageMapPanel_Parish_Bonus", "Parish Bonus");
                    icon = GFXLibrary.HonourIllustration_Parish;
                    // The parish bonus is the sum of the parish capital's two research levels.
                    Rate = GameEngine.Instance.Village.m_parishCapitalResearchData.Research_Gardening +
                        GameEngine.Instance.Village.m_parishCapitalResearchData.Research_Justice;
                    break;
                case HonourRateType.ArtsResearch:
                    title = SK.Text("VillageMapPanel_Arts_Research", "Arts Research");
                    icon = GFXLibrary.HonourIllustration_ArtsResearch;
                    // The arts research level is used as an index into the artsResearchAffect
                    // lookup.
                    Rate = ResearchData.artsResearchAffect[GameEngine.Instance.World.UserResearchData.Research_Arts];
                    break;
                case HonourRateType.Churches:
                    title = SK.Text("VillageMapPanel_Churches", "Churches");
                    icon = GFXLibrary.PopIllustration_Blessing;
                    // Buildings are counted by type here whether or not they are complete. The
                    // Decorative/Justice loop below skips incomplete buildings.
                    int chapels = GameEngine.Instance.Village.Buildings.Count(X => X.buildingType == 34);
                    int churches = GameEngine.Instance.Village.Buildings.Count(X => X.buildingType == 36);
                    int cathedrals = GameEngine.Instance.Village.Buildings.Count(X => X.buildingType == 37);
                    // Each count is multiplied by its per-building value from the world data. Two
                    // chapels at a value of 1.5 add 3.
                    if (chapels > 0)
                    {
                        Rate += worldData.HonourBuilding_Chapel * chapels;
                    }
                    if (churches > 0)
                    {
                        Rate += worldData.HonourBuilding_Church * churches;
                    }
                    if (cathedrals > 0)
                    {
                        Rate += worldData.HonourBuilding_Cathedral * cathedrals;
                    }
                    // The multiplier is applied after all three building kinds are summed, so a
                    // rate of 3 becomes 12.
                    if (GameEngine.Instance.World.ThirdAgeWorld)
                    {
                        Rate *= 4;
                    }
                    break;
                case HonourRateType.Decorative:
                case HonourRateType.Justice:
                    // Decides which buildings count: true uses the garden, statue and dovecote
                    // values, and false uses the stocks, burning post, gibbet and rack values.
                    bool isHonour;
                    if (honourType == HonourRateType.Justice)
                    {
                        title = SK.Text("VillageMapPanel_Justice", "Justice");
                        icon = GFXLibrary.PopIllustration_Justice;
                        isHonour = false;
                    }
                    else
                    {
                        title = SK.Text("VillageMapPanel_Decorative", "Decorative");
                        icon = GFXLibrary.HonourIllustration_Decorative;
                        isHonour = true;
                    }
                    // Every building's effect is measured from this building's location. If it is
                    // not found, the loop is skipped and Rate stays 0.
                    VillageMapBuilding keeper = GameEngine.Instance.Village.findBuildingType(0);
                    if (keeper != null)
                    {
                        foreach (VillageMapBuilding currentBuilding in GameEngine.Instance.Village.Buildings)
                        {
                            // Only completed buildings contribute.
                            if (!currentBuilding.isComplete())
                            {
                                continue;
                            }
                            // Reset for each building. Types not listed, and types that belong to
                            // the other group, leave it at 0 and are skipped below.
                            double guidance = 0.0;
                            switch (currentBuilding.buildingType)
                            {
                                case 38:
                                case 41:
                                case 42:
                                case 43:
                                case 44:
                                case 45:
                                    if (isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_SmallGarden;
                                    }
                                    break;
                                case 49:
                                case 50:
                                case 51:
                                    if (isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_LargeGarden;
                                    }
                                    break;
                                case 54:
                                case 55:
                                case 56:
                                case 57:
                                    if (isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_SmallStatue;
                                    }
                                    break;
                                case 58:
                                case 59:
                                    if (isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_LargeStatue;
                                    }
                                    break;
                                case 60:
                                    if (isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_Dovecote;
                                    }
                                    break;
                                case 61:
                                    if (!isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_Stocks;
                                    }
                                    break;
                                case 62:
                                    if (!isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_BurningPost;
                                    }
                                    break;
                                case 63:
                                    if (!isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_Gibbet;
                                    }
                                    break;
                                case 64:
                                    if (!isHonour)
                                    {
                                        guidance = worldData.HonourBuilding_Rack;
                                    }
                                    break;
                            }
                            if (guidance != 0.0)
                            {
                                // The base value is scaled by the distance between the reference
                                // building and this building, and the effects of all matching
                                // buildings are added up.
                                double effect = VillageBuildingsData.calcHonourRateBasedOnDistance(guidance, keeper.buildingLocation, currentBuilding.buildingLocation);
                                Rate += effect;
                            }
                        }
                    }        
                    // The same fourfold multiplier as for churches is applied to the summed total.
                    if (GameEngine.Instance.World.ThirdAgeWorld)
                    {
                        Rate *= 4;
                    }
                    break;

                // Rate types not handled above show an unknown title with a question-mark icon and
                // a rate of 0.
                default:
                    title = SK.Text("TOUCH_Z_HonourMultiplier_Unknown", "Unknown");
                    icon = GFXLibrary.TouchHelpQuestionMark;
                    Rate = 0;
                    break;
            }




            // The clamp runs after any multiplier, so a tile never shows or contributes a negative
            // rate.
            Rate = Math.Max(0, Rate);
            tileName.Text = title;
            CircleFrame frame = addCircleFrame();
            // The icon is drawn at its native size multiplied by the interface scale.
            CircleFramePage page = new CircleFramePage(icon, icon.Size * InterfaceMgr.UIScale);
            frame.addPage(page);
            // Centres the circle frame inside the tile.
            frame.Position = new Point((Width / 2) - (frame.Width / 2), (Height / 2) - (frame.Height / 2));

            CircleTextOverlay honourText = page.addOverlay();
            // The plus sign is always added, so a zero rate shows "+0" and 2.5 shows "+2.5".
            honourText.Text = "+" + Rate;
            // Only a positive rate gets the confirm colour on its text and border; a zero rate
            // keeps the default styling.
            if (Rate > 0)
            {
                honourText.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
            }
        }

    }
}
