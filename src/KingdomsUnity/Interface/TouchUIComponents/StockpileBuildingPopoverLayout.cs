/*
 * Lays out a popover for a storage building: the building type picks one or two rows of resources,
 * and any other type throws ArgumentException. The popover grows to fit each row plus a border,
 * adds a Move button for every type but the palace, and ends with a name and capacity label. Move
 * runs moveThis only when a premium token is in play; otherwise it shows an alert. getCap gives
 * capacities as a research cap times a card multiplier.
 */
using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents
{

    internal class StockpileBuildingPopoverLayout : CSDControl
    {
        /// <summary>
        /// These values are compared with buildingType. EXTRA_ARMOURY_CAPACITY is used only as a
        /// key for getCap, to get the armoury's second capacity line.
        /// </summary>
        private const int BUILDING_PALACE = 0;
        private const int BUILDING_ARMOURY = 2;
        private const int BUILDING_STOREHOUSE = 3;
        private const int EXTRA_ARMOURY_CAPACITY = 4;
        private const int BUILDING_BREWERY = 35;

        private VillageMapBuilding m_building;
        CSDLabel name = CSDLabel.ButtonText();
        TouchSmallButton moveButton = new TouchSmallButton();

        public StockpileBuildingPopoverLayout(VillageMapBuilding building)
        {
            m_building = building;
            GameResource[] firstResources = null;
            GameResource[] secondResources = null;
            // Passed to getSmallButtonGridPosition to set where the Move button sits in the
            // top-left grid.
            int blockedTiles = 0;
            bool secondArmoury = false;

            if (m_building.buildingType == BUILDING_STOREHOUSE)
            {
                firstResources = new GameResource[] { GameResource.APPLES, GameResource.CHEESE, GameResource.MEAT };
                secondResources = new GameResource[] { GameResource.BREAD, GameResource.VEGETABLES, GameResource.FISH };
                blockedTiles = 4;
            }
            else if (m_building.buildingType == BUILDING_BREWERY)
            {
                firstResources = new GameResource[] { GameResource.ALE };
                blockedTiles = 2;
            }
            else if (m_building.buildingType == BUILDING_ARMOURY)
            {
                firstResources = new GameResource[] { GameResource.WOOD, GameResource.STONE, GameResource.IRON,  GameResource.PITCH };
                secondResources = new GameResource[] { GameResource.BOWS, GameResource.ARMOUR, GameResource.PIKES, GameResource.SWORDS , GameResource.CATAPULTS};
                blockedTiles = 5;
                secondArmoury = true;
            }
            else if (m_building.buildingType == BUILDING_PALACE)
            {
                firstResources = new GameResource[] { GameResource.VENISON, GameResource.FURNITURE, GameResource.METALWARE, GameResource.CLOTHING };
                secondResources = new GameResource[] { GameResource.WINE, GameResource.SALT, GameResource.SPICES, GameResource.SILK };
                blockedTiles = 4;
            }
            else
                throw new ArgumentException("Wrong building type");
            

            // Starts at a scaled 10×10 minimum. The Math.Max steps below only ever grow the size.
            this.Size = new Size(10 * InterfaceMgr.UIScale, 10 * InterfaceMgr.UIScale);

            TouchResourceDisplay first = new TouchResourceDisplay(firstResources);
            this.addControl(first);
            
            this.Width = Math.Max(this.Width, first.Rectangle.Right + InterfaceMgr.border);
            this.Height = Math.Max(this.Height, first.Rectangle.Bottom + InterfaceMgr.border);
            first.ShowResources();
            

            if (secondResources != null)
            {
                TouchResourceDisplay second = new TouchResourceDisplay(secondResources);
                // The second row sits below the first, with a border gap.
                second.Y = first.Rectangle.Bottom + InterfaceMgr.border;
                this.addControl(second);

                this.Width = Math.Max(this.Width, second.Rectangle.Right + InterfaceMgr.border);
                this.Height = Math.Max(this.Height, second.Rectangle.Bottom + InterfaceMgr.border);
                second.ShowResources();
            }

            // The palace gets no Move button, so its width comes only from the resource rows.
            if (m_building.buildingType != BUILDING_PALACE)
            {
                moveButton.ImageNorm = GFXLibrary.TouchIsoMove;
                moveButton.Size = InterfaceMgr.minButtonSize;
                moveButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, blockedTiles, 0, this.Size);
                moveButton.addLabel(SK.Text("Touch_Move", "Move"));
                this.addControl(moveButton);
                // Width is set to the button's right edge outright, not through Math.Max.
                this.Width = moveButton.Rectangle.Right;
            }

            // The delegate is chosen once, when the popover is built, so a change in premium
            // status later does not switch it.
            if (GameEngine.Instance.premiumTokenManager.PremiumInPlay)
                moveButton.setClickDelegate(moveThis);
            else
                moveButton.setClickDelegate(showPremiumPopup);

            // name and resource capacity
            name.Size = new Size(this.Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = VillageBuildingsData.getBuildingName(building.buildingType) + " " + SK.Text("VillageMapPanel_Capacity", "Capacity") + ": " + VillageMap.createShortQuantityString(getCap(m_building.buildingType));
            // Only the armoury sets secondArmoury, so only it gets the extra capacity line.
            if (secondArmoury) { name.Text += System.Environment.NewLine + SK.Text("ResearchTypes_Armoury_Capacity", "Armoury Capacity") + ": " + VillageMap.createShortQuantityString(getCap(EXTRA_ARMOURY_CAPACITY)); }
            name.Position = (new Point(0, this.Height));
            // The popover's height is extended to include the label.
            this.Height = name.Rectangle.Bottom;
            this.addControl(name);
        }

        /// <summary>
        /// Maps a building key to the resource type index given to getResourceCap. Keys not in the
        /// switch use index 0. The cap is multiplied by the card multiplier and truncated, so 1000
        /// × 1.25 gives 1250.
        /// </summary>
        private int getCap(int buildingType)
        {
            int resourceType = 0;

            switch (buildingType)
            {
                case BUILDING_STOREHOUSE:
                    resourceType = 13; break;
                case BUILDING_ARMOURY:
                    resourceType = 6; break;
                case BUILDING_PALACE:
                    resourceType = 22; break;
                case BUILDING_BREWERY:
                    resourceType = 12; break;
                case EXTRA_ARMOURY_CAPACITY:
                    resourceType = 29; break;
            }

            double capacity = GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, resourceType, false);
            capacity *= CardTypes.getResourceCapMultiplier(resourceType, GameEngine.Instance.cardsManager.UserCardData);
            return (int)capacity;
        }

        private void showPremiumPopup()
        {
            InterfaceMgr.Instance.showAlert(SK.Text("Touch_PremiumRequired", "Premium Token Required"));
        }

        /// <summary>
        /// Reads the old location before startMoveBuildings. It then puts the placement building
        /// back on that tile, refreshes the placement grid and switches to the building placement
        /// screen. Nothing happens when the village or the building is null.
        /// </summary>
        private void moveThis()
        {

            if (GameEngine.Instance.Village != null)
            {
                if (m_building != null)
                {
                    Point oldLocation = m_building.buildingLocation;
                    GameEngine.Instance.Village.startMoveBuildings(m_building);
                    GameEngine.Instance.Village.movePlacementBuildingToTile(oldLocation);
                    GameEngine.Instance.Village.updatePlacementGrid();
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceVillageBuilding());
                }
            }
        }
    }
}
