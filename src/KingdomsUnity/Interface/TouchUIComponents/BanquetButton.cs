/*
 * Builds one menu tile for a single banquet level, showing its name, a picture picked by level
 * tier, the honour multiplier and the honour the village would earn. The constructor then calls
 * showResources, which compares the level with the player's Craftsmanship research. Unresearched
 * levels get a tech requirement that opens the research screen. Researched levels list their goods
 * from the village's banqueting table and a button that fires the click delegate with the level
 * stored in its Data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using CommonTypes;
using AssetLoading;

using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    class BanquetButton : MenuTile
    {
        private CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onClickDelegate;

        /// <summary>
        /// Set once in the constructor; the owning menu sorts its tiles on this value, highest
        /// first.
        /// </summary>
        public double honourAmount { get; private set; }

        /// <summary>
        /// Constructor for a banquet
        /// </summary>
        public BanquetButton(Banqueting.Level banquetLevel, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onClick)
        {
            changeSize(new Size(TILEWIDTH*InterfaceMgr.UIScale, TILEHEIGHT*InterfaceMgr.UIScale));
            onClickDelegate = onClick;

            tileName.Text = Banqueting.getBanquetName(banquetLevel);
            tileName.Height = 100 * InterfaceMgr.UIScale;

            CircleFrame circle = addCircleFrame();
            CircleFramePage page;

            // Picks one of three pictures by level tier: levels 0 to 2 use banquet1, 3 to 5 use
            // banquet2, and 6 and above use banquet3, so level 4 falls in the middle tier.
            if ((int)banquetLevel < 3)
                page = new CircleFramePage(GFXLibrary.banquet1, InterfaceMgr.bigButtonSize);
            else if ((int)banquetLevel < 6)
                page = new CircleFramePage(GFXLibrary.banquet2, InterfaceMgr.bigButtonSize);
            else
                page = new CircleFramePage(GFXLibrary.banquet3, InterfaceMgr.bigButtonSize);

            circle.addPage(page);
            CircleTextOverlay textOverlay = circle.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
            textOverlay.Text = "x" + Banqueting.getHonourMultiplier(banquetLevel);

            TouchResourceCircle honours = circle.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, GameResource.HONOUR);
            honourAmount = GameEngine.Instance.Village.banqueting.getBanquetHonour(banquetLevel);
            honours.ShowCustom(VillageMap.createShortQuantityString(honourAmount), AssetLoader.styleManager.DarkTextColor());
            // Must run after onClickDelegate is stored, since showResources reads it to decide
            // whether the button is enabled.
            showResources(banquetLevel);
        }

        

        /// <summary>
        /// Shows resource requirements for banquet
        /// </summary>
        private void showResources(Banqueting.Level banquetLevel)
        {
            int researchLevel = GameEngine.Instance.World.UserResearchData.Research_Craftsmanship;
            int sliderLevel = (int)banquetLevel;
            VillageMap myvillage = GameEngine.Instance.Village;
            VillageMap.TownHallLevels intArray = new VillageMap.TownHallLevels();
            myvillage.getTownHallLevels(intArray);

            // A level counts as researched only when it is strictly below the Craftsmanship level:
            // with research at 3, levels 0, 1 and 2 pass and level 3 shows the tech requirement.
            bool hasResearched = (sliderLevel < researchLevel);
            bool met = false;
            if (!hasResearched)
            {
                addTechRequirement(new Research(6, sliderLevel), goToResearchScreen);
                addGenericButtonAlt(SK.Text("Touch_NotResearched", "Not Researched"), null);
                setBorderColour(AssetLoader.styleManager.DarkTextColor());
            }
            else
            {
                Dictionary<GameResource, double> tuple = new Dictionary<GameResource, double>();
                // Walks all eight columns of this level's row in the banqueting table, mapping
                // each column index to a resource through getBanquetingResourceType; only positive
                // entries are listed.
                for (int resource = 0; resource < 8; ++resource)
                {
                    int slotCapacity = myvillage.banqueting.banquetLevels[sliderLevel, resource];
                    if (slotCapacity > 0)
                    {
                        // If two columns ever map to the same resource, the first amount is kept
                        // and the repeat is only logged.
                        if (!tuple.ContainsKey(getBanquetingResourceType(resource)))
                            tuple.Add(getBanquetingResourceType(resource), slotCapacity);
                        else
                            UniversalDebugLog.Log("Already contains " + getBanquetingResourceType(resource));
                    }
                    // met becomes true as soon as any entry in the row is positive, so a row of
                    // all zeros leaves the banquet unavailable.
                    if (slotCapacity > 0)
                        met = true;
                }

                // A null delegate, which the menu passes for levels already held, forces the
                // unavailable branch even when the row has positive entries.
                if (onClickDelegate == null)
                    met = false;

                CustomSelfDrawPanel.CSDButton banquet;
                if (met)
                {
                    addRequirements(tuple);
                    banquet = addGenericButton(SK.Text("BanquetScreen_Hold_Banquet", "Hold Banquet"), onClickDelegate);
                    // Stores the level on the button so the click handler can read it back from
                    // the clicked control.
                    banquet.Data = (int)banquetLevel;
                    setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
                }
                else
                {
                    banquet = addGenericButtonAlt(SK.Text("Touch_ResourcesRequired", "Resources Required"), null);
                    // Shows a count one higher than the level, so level 2 reads "X3 resource types
                    // consumed".
                    addInfo("X" + ((int)banquetLevel + 1) + " " + SK.Text("Touch_ResourcesConsumed", "resource types consumed"));
                }
                banquet.Enabled = met;
            }

        }

        /// <summary>
        /// Returns the banquete resource type for a corresponding banqueting table level
        /// </summary>
        private GameResource getBanquetingResourceType(int resource)
        {
            // Columns 0 to 7 map to the eight banquet goods in the same order the menu's resource
            // display lists them; any other index throws ArgumentException.
            switch (resource)
            {
                case 0:
                    return GameResource.VENISON;
                case 1:
                    return GameResource.FURNITURE;
                case 2:
                    return GameResource.METALWARE;
                case 3:
                    return GameResource.CLOTHING;
                case 4:
                    return GameResource.WINE;
                case 5:
                    return GameResource.SALT;
                case 6:
                    return GameResource.SPICES;
                case 7:
                    return GameResource.SILK;
                default:
                    throw new ArgumentException("invalid banquet resource type");
            }
        }

        /// <summary>
        /// Multiplies the research-based cap for the resource by the multiplier from the user's
        /// cards and truncates the product to an int.
        /// </summary>
        private int getCap(int resourceType)
        {
            double baseCap = GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, resourceType, false);
            baseCap *= CardTypes.getResourceCapMultiplier(resourceType, GameEngine.Instance.cardsManager.UserCardData);
            return (int)baseCap;
        }

        /// <summary>
        /// Switches to the research screen
        /// </summary>
        private void goToResearchScreen()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Research(0));
        }
    }
}
