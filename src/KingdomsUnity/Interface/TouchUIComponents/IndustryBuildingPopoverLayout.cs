/*
 * Builds the touch popover shown for a selected production building. The top row holds buttons
 * that switch this building, its type, or all industries on or off, plus a move button. The second
 * row holds two production readouts and a delete/cancel button, and the building name sits
 * underneath. The constructor lays out the controls on the small-button grid, wires each button to
 * a handler, sizes the panel around them and finally fills the readouts through updateState. The
 * handlers act on the stored building through GameEngine.Instance.Village: delete closes the menu
 * afterwards, and move switches the touch interface to the placement screen.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.UnityHelpers;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class IndustryBuildingPopoverLayout : CSDControl
    {
        /// <summary>
        /// These are the readouts in grid row 1. resourceThis shows this building's output and
        /// resourceAll the village-wide output for the same building type; both are filled once by
        /// updateState.
        /// </summary>
        TouchResourceCircle resourceThis;
        TouchResourceCircle resourceAll;

        CSDLabel name = CSDLabel.ButtonText();
        VillageMapBuilding m_building;
        TouchSmallButton turnOffButton = new TouchSmallButton();
        TouchSmallButton turnOffThisTypeButton = new TouchSmallButton();
        TouchSmallButton turnOffAllButton = new TouchSmallButton();
        TouchSmallButton moveButton = new TouchSmallButton();
        TouchSmallButton deleteButton = new TouchSmallButton();

        public IndustryBuildingPopoverLayout(VillageMapBuilding building)
        {
            m_building = building;
            // This is a provisional size only. The grid positions below are computed against it,
            // and Width is recalculated from moveButton once placement is done.
            Size = new Size(300 * InterfaceMgr.UIScale, 200 * InterfaceMgr.UIScale);

            BaseImage image = GFXLibrary.getCommodity64DSImage(building.buildingType);
            if (image == null)
                image = GFXLibrary.TouchHappyPop;
            
            resourceThis = new TouchResourceCircle(building.ProducesResource);
            resourceAll = new TouchResourceCircle(building.ProducesResource);

            turnOffButton.ImageNorm = GFXLibrary.TouchSleep;
            turnOffButton.Size = InterfaceMgr.minButtonSize;
            turnOffButton.addLabel(SK.Text("Touch_This", "This"));

            turnOffThisTypeButton.ImageNorm = GFXLibrary.TouchSleep;
            turnOffThisTypeButton.Size = InterfaceMgr.minButtonSize;
            turnOffThisTypeButton.addLabel(SK.Text("Touch_All", "All"));

            turnOffAllButton.ImageNorm = GFXLibrary.TouchSleep;
            turnOffAllButton.Size = InterfaceMgr.minButtonSize;
            turnOffAllButton.addLabel(SK.Text("Touch_AllIndustries", "All Industries"));

            moveButton.ImageNorm = GFXLibrary.TouchIsoMove;
            moveButton.Size = InterfaceMgr.minButtonSize;
            moveButton.addLabel(SK.Text("Touch_Move", "Move"));

            deleteButton.ImageNorm = GFXLibrary.TouchEraser;
            deleteButton.Size = InterfaceMgr.minButtonSize;
            deleteButton.tint = AssetLoader.styleManager.DarkTextColor();
            deleteButton.backgroundColor = AssetLoader.styleManager.ButtonCancelColor().SysDrawToUnityColor();
            // Both the label and the click wiring further down depend on isDeleting at
            // construction time, so the one button either queues or cancels a deletion.
            if(m_building.isDeleting())
                deleteButton.addLabel(SK.Text("GENERIC_Cancel", "Cancel"));
            else
                deleteButton.addLabel(SK.Text("GENERIC_Delete", "Delete"));

            // Row 0 holds the four action buttons in columns 0–3. Row 1 holds the two readouts in
            // columns 0–1 and the delete button in column 3, leaving column 2 empty.
            turnOffButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 0, 0, Size);
            turnOffThisTypeButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 0, Size);
            turnOffAllButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 2, 0, Size);
            moveButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 3, 0, Size);
            resourceThis.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 0, 1, Size);
            resourceAll.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 1, Size);
            deleteButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 3, 1, Size);

            addControl(turnOffButton);
            addControl(turnOffThisTypeButton);
            addControl(turnOffAllButton);
            addControl(moveButton);
            addControl(resourceThis);
            addControl(resourceAll);
            addControl(deleteButton);

            turnOffButton.setClickDelegate(disableThis);
            turnOffThisTypeButton.setClickDelegate(disableAll);
            turnOffAllButton.setClickDelegate(disableEverything);
            moveButton.setClickDelegate(moveThis);
            // Deletion asks for confirmation only when the building is not already being deleted
            // and the selected village is a capital. Cancelling a pending delete, or deleting in a
            // non-capital village, runs on a single tap.
            if(m_building.isDeleting() || !InterfaceMgr.Instance.isSelectedVillageACapital())
                deleteButton.setClickDelegate(deleteThis);
            else
                deleteButton.setConfirmationDelegate(deleteThis);

            // Width ends one border past moveButton, which is the right-most button since it sits
            // in column 3 of row 0.
            Width = moveButton.Rectangle.Right + InterfaceMgr.border;

            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = VillageBuildingsData.getBuildingName(building.buildingType);
            name.Position = new Point(0, deleteButton.Rectangle.Bottom + InterfaceMgr.border);
            name.Height = name.TextSize.Height;
            Height = name.Rectangle.Bottom;
            addControl(name);

            updateState(building);
        }
        
        void updateState(VillageMapBuilding building)
        {
            // Both values start at 0, so any building type outside the listed cases, or a zero
            // rate, shows 0 in the readouts.
            double thisProduction = 0;
            double allProduction = 0;
            switch (building.buildingType)
            {
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                    // For this group only this building's value is filled, and allProduction stays
                    // 0.
                    if (building.serverCalcRate > 0)
                    {
                        thisProduction = GameEngine.Instance.Village.getWeaponsPerDayValue(building);
                    }
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 33:
                    if (building.calcRate > 0)
                    {
                        // The per-building value is 86400 divided by calcRate, scaled by the
                        // payload size after card adjustment. For example, calcRate 3600 gives 24,
                        // and a payload of 2 makes that 48. The calcRate > 0 guard avoids dividing
                        // by zero.
                        thisProduction = (86400 / building.calcRate);
                        double upgradedPayload = CardTypes.adjustPayloadSize(
                            GameEngine.Instance.cardsManager.UserCardData, 
                            GameEngine.Instance.LocalWorldData.getPayloadSize(building.buildingType), 
                            building.buildingType);
                        
                        thisProduction *= upgradedPayload;
                    }
                    // The village total is read whether or not this building has a rate, so an
                    // idle building can still show the type's overall output.
                    if (GameEngine.Instance.Village != null)
                    {
                        allProduction = GameEngine.Instance.Village.getResourceProductionPerDay(building.buildingType);
                    }
                    break;
            }

            resourceThis.addLabel(VillageMap.createShortQuantityString(thisProduction));
            resourceAll.addLabel(VillageMap.createShortQuantityString(allProduction));
        }

        /// <summary>
        /// This toggles only this building, sending mode 2 when it is active and 3 when it is not.
        /// disableAll and disableEverything follow the same pattern with modes 0/1 and 4/5, so each
        /// handler sends the even code for an active building and the odd code otherwise.
        /// </summary>
        void disableThis()
        {
            if(m_building.buildingActive)
            {
                if(GameEngine.Instance.Village != null)
                    GameEngine.Instance.Village.changeBuildngActivity(m_building, 2);
            }
            else
            {
                if (GameEngine.Instance.Village != null)
                    GameEngine.Instance.Village.changeBuildngActivity(m_building, 3);
            }
        }
        void disableAll()
        {
            if (m_building.buildingActive)
            {
                if (GameEngine.Instance.Village != null)
                    GameEngine.Instance.Village.changeBuildngActivity(m_building, 0);
            }
            else
            {
                if (GameEngine.Instance.Village != null)
                    GameEngine.Instance.Village.changeBuildngActivity(m_building, 1);
            }
        }
        void disableEverything()
        {
            if (m_building.buildingActive)
            {
                if (GameEngine.Instance.Village != null)
                    GameEngine.Instance.Village.changeBuildngActivity(m_building, 4);
            }
            else
            {
                if (GameEngine.Instance.Village != null)
                    GameEngine.Instance.Village.changeBuildngActivity(m_building, 5);
            }
        }
        void moveThis()
        {
            // Moving requires a premium token; without one an alert is shown and nothing else
            // changes.
            if (!GameEngine.Instance.premiumTokenManager.PremiumInPlay)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_PremiumRequired", "Premium Token Required"));
                return;
            }
            
            if (GameEngine.Instance.Village != null && m_building != null)
            {
                // The location is captured before startMoveBuildings so the placement building can
                // be put on the tile the building occupied when tapped. The placement grid is then
                // refreshed before the placement screen opens.
                Point saveLocation = m_building.buildingLocation;
                GameEngine.Instance.Village.startMoveBuildings(m_building);
                GameEngine.Instance.Village.movePlacementBuildingToTile(saveLocation);
                GameEngine.Instance.Village.updatePlacementGrid();

                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceVillageBuilding());
            }

        }
        void deleteThis()
        {
            if (!m_building.isDeleting())
            {
                // At most three buildings can be pending deletion at once. A further request is
                // ignored without any message, yet the menu still closes below.
                if (GameEngine.Instance.Village.getNumDeleting() < 3)
                    GameEngine.Instance.Village.deleteBuilding(m_building);
            }
            else
            {
                GameEngine.Instance.Village.cancelDeleteBuilding(m_building);
            }
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
