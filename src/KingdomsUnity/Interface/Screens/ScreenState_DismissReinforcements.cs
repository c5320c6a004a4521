/*
 * Asks the player to confirm sending a reinforcement army back to its home village, then sends the
 * return request to the server. The constructor looks up the army once by ID. showPopup stacks a
 * heading, a journey indicator from the home village to the target and a row of troop icons,
 * placing each at the popup's current height. Confirm registers the callback and sends the
 * request. The callback adds the returned army data to the world, shows a result alert and leaves
 * the menu.
 */
using System;
using Kingdoms;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_DismissReinforcements : ScreenState
    {
        WorldMap.LocalArmyData army;
        int from, to;
        BattleHonourData m_battleHonourData;
        CSDButton launchButton;

        int attackType = 11;
        /// <summary>
        /// The army is looked up at construction. The home and target village IDs captured here
        /// feed the JourneyIndicator.
        /// </summary>
        public ScreenState_DismissReinforcements(long reinforcementID)
            : base()
        {
            army = GameEngine.Instance.World.getReinforcement(reinforcementID);
            from = army.homeVillageID;
            to = army.targetVillageID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
        }
        void showPopup()
        {
            TroopCount troops = army.GetTroopCount();

            CSDControl popup = new CSDControl();

            //move direction
            CSDLabel moveLabel = CSDLabel.ButtonText();
            moveLabel.Text = SK.Text("TOUCH_X_SendReinforcementsHome", "Send reinforcements home");
            popup.addControl(moveLabel);
            // The popup starts at exactly the heading's size, so setting the indicator's Y to
            // popup.Height places it directly below the heading.
            popup.Size = moveLabel.Size;

            //journey time
            JourneyIndicator indicator = new JourneyIndicator(from, to, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6);
            indicator.Y = popup.Height;
            popup.addControl(indicator);

            // The width grows to the wider of the heading and the indicator. The height is then
            // moved to the indicator's bottom so the next row stacks under it.
            popup.Width = System.Math.Max(popup.Width, indicator.Width);
            popup.Height = indicator.Rectangle.Bottom;

            CSDControl troopCountRow = troopCountDisplay(troops);
            popup.addControl(troopCountRow);
            // The troop row is centred across the popup at its current height, then the height is
            // extended to include it.
            troopCountRow.centerHorizontally(popup.Height);
            popup.Height = troopCountRow.Rectangle.Bottom;

            //Create the popup
            TouchPopup container = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, true);

            // Confirm runs cancelClick, which sends the return request. The popup stays up until
            // the reply arrives.
            container.AddButton(cancelClick, SK.Text("CastleMapPanel_Confirm", "Confirm"));

        }

        /// <summary>
        /// Appends one icon at the display's right edge after a border gap, then grows the display
        /// to cover it. For example, with border 5 and 80x80 icons, the first icon goes at X 5 and
        /// the display becomes 85 wide; the second goes at X 90 and the display becomes 170 wide.
        /// </summary>
        void addTroopIcon(int count, BaseImage image, CSDControl display)
        {
            TouchArtButton icon = new TouchArtButton();
            icon.ImageNorm = image;
            icon.addLabel(count.ToString());
            icon.Position = new Point(display.Width + InterfaceMgr.border, 0);
            display.addControl(icon);
            display.Size = new Size(icon.Rectangle.Right, icon.Rectangle.Bottom);
        }

        /// <summary>
        /// Builds five icons in a fixed order: peasants, archers, pikemen, swordsmen, catapults.
        /// Each icon is added even when its count is zero.
        /// </summary>
        CSDControl troopCountDisplay(TroopCount count)
        {
            CSDControl display = new CSDControl();

            addTroopIcon(count.peasants, GFXLibrary.Btn_Peasant, display);
            addTroopIcon(count.archers, GFXLibrary.Btn_Archer, display);
            addTroopIcon(count.pikemen, GFXLibrary.Btn_Pikeman, display);
            addTroopIcon(count.swordsmen, GFXLibrary.Btn_Swordsman, display);
            addTroopIcon(count.catapults, GFXLibrary.Btn_Catapult, display);

            return display;
        }

        void cancelClick()
        {
            // The callback is registered before the request so the reply is routed to this state.
            RemoteServices.Instance.set_ReturnReinforcements_UserCallBack(returnReinforcementsCallBack);
            RemoteServices.Instance.ReturnReinforcements(army.armyID);
        }

        void returnReinforcementsCallBack(ReturnReinforcements_ReturnType returnData)
        {
            // On success, each of the two returned army records is added to the world only when it
            // is non-null.
            if (returnData.Success)
            {
                if (returnData.armyData != null)
                {
                    GameEngine.Instance.World.addReinforcementArmy(returnData.armyData);
                }
                if (returnData.armyData2 != null)
                {
                    GameEngine.Instance.World.addReinforcementArmy(returnData.armyData2);
                }

                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ReinforcementsDismissed", "Reinforcements dismissed"));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorDismissingReinforcements", "Error dismissing reinforcements"));
            }
            // The menu is left on both outcomes, after the alert has been requested.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }
    }
}
