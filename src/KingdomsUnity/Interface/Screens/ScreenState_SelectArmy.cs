/*
 * Shows a popover for one army moving on the world map, keeps the map scrolled along with it, and
 * lets the owner cancel the attack while that is still allowed. EnterState looks up the army,
 * builds the popover layout and remembers the army's position. After that, PerTickUpdate refreshes
 * the remaining journey time and the cancel button, and PerFrameUpdate moves the map. A cancel tap
 * sends a server request. Its callback swaps the old army for the one the server returns and
 * rebuilds the popover through refreshArmy, which reuses the same popover and cancel button.
 */
using System;
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.WorldMap;
using CommonTypes;
using DXGraphics;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_SelectArmy : ScreenState
    {
        private string name;
        /// <summary>
        /// Looked up by ID in the constructor and replaced only in refreshArmy after a successful
        /// cancel; every update reads the army's state through this field.
        /// </summary>
        private LocalArmyData armyData;
        private ArmyPopoverLayout armyLayout;
        /// <summary>
        /// Created once in EnterState and added again to each rebuilt layout, so tick updates keep
        /// driving the same button's Enabled flag.
        /// </summary>
        private TouchSmallButton cancelButton;
        private Popover popover;

        private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

        /// <summary>
        /// Army display position at the previous frame; PerFrameUpdate scrolls the map by the
        /// change from these values.
        /// </summary>
        private double lastX;
        private double lastY;

        public ScreenState_SelectArmy(long armyid)
        {
            // Can be null when no army has this ID; EnterState and PerFrameUpdate both fall back
            // to the normal world view in that case.
            armyData = GameEngine.Instance.World.GetArmyByID(armyid);

        }


        public override void EnterState(TouchInterfacePanel panel)
        {
            if (armyData == null) // dead
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
                return;
            }

            // Records the army as the selected one on the map while this popover is open.
            InterfaceMgr.Instance.MapSelectedArmy = armyData.armyID;

            // what if one of the cities gets conquered while this panel is open???
            // but then all the cancel buttons would be disabled
            string startVillageName = GameEngine.Instance.World.getVillageNameOrType(armyData.travelFromVillageID);
            string endVillageName = GameEngine.Instance.World.getVillageNameOrType(armyData.targetVillageID);
            int startVillageUserID = GameEngine.Instance.World.getVillageUserID(armyData.travelFromVillageID);
            string armyUserID = armyData.userID.ToString();

            if (armyData.isScouts()) { name = startVillageName + " > " + endVillageName; }
            else { name = startVillageName + " > " + endVillageName; }


            cancelButton = new TouchSmallButton(GFXLibrary.TouchCross, btnCancel, SK.Text("GENERIC_Cancel", "Cancel"));

            // hide cancel button when it is not current player's army
            bool isCurrentPlayerArmy = armyData.userID == RemoteServices.Instance.UserID;

            // The popover is anchored to the rectangle the army is drawn in on the world map.
            Rectangle drawRect = GameEngine.Instance.World.getArmyDrawRectangle(armyData.armyID);
            popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawRect, true); 

            armyLayout = new ArmyPopoverLayout(armyData);

            // fitContents runs first so that Rectangle.Right is the right edge of the fitted
            // contents; the cancel button goes just past it and the layout is widened to end at
            // the button's right edge.
            armyLayout.fitContents();
            if (isCurrentPlayerArmy)
            {
                armyLayout.addControl(cancelButton);
                cancelButton.X = armyLayout.Rectangle.Right;
                armyLayout.Width = cancelButton.Rectangle.Right;
            }
            popover.AttachLayout(armyLayout);

            // init move screen
            lastX = armyData.displayX;
            // Starting from the current position means the first PerFrameUpdate moves the map by
            // zero.
            lastY = armyData.displayY;
        }


        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            // update the time remaining (dont need to regenerate icon as time comes from this)
            double currTime = DXTimer.GetCurrentMilliseconds() / 1000.0;
            double timeLeft = armyData.localEndTime - currTime;
            // Once the army is past its end time the displayed time stays at zero instead of going
            // negative.
            if (timeLeft < 0) { timeLeft = 0; }

            armyLayout.journey.SetTime(timeLeft);


            // if the army has died, tap out of the Select army screen
            if (armyData.dead) { InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu(); }

            // work out if cancel is available
            double currTime2 = DXTimer.GetCurrentMilliseconds() / 1000.0;
            // AttackCancelDuration is multiplied by 60 and added to a start time in seconds. For
            // example, with a start of 1000 s and a duration of 5, cancel stays enabled until 1300
            // s. It also needs lootType below zero, the same test btnCancel checks again before
            // sending.
            bool cancel = (armyData.localStartTime) + GameEngine.Instance.LocalWorldData.AttackCancelDuration * 60 >= currTime2 && armyData.lootType < 0;
            cancelButton.Enabled = cancel;
        }


        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            if (armyData == null) // dead
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
            }
            else
            {
                // scroll screen along
                GameEngine.Instance.World.moveMap(armyData.displayX - lastX, armyData.displayY - lastY);
                // Storing the new position makes the next frame move the map only by the distance
                // covered since this frame. For example, an army going from x 100 to x 103 scrolls
                // the map 3 units.
                lastX = armyData.displayX;
                lastY = armyData.displayY;
            }
        }

        private void info_Click() { }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // clean up popup
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }


        private void btnCancel()
        {
            if (armyData != null)
            {
                double currTime = DXTimer.GetCurrentMilliseconds() / 1000.0;
                double timeSinceStart = armyData.localEndTime - currTime;
                // The cancel window is checked again at tap time, because the button's Enabled
                // state is only refreshed once per tick.
                if ((armyData.localStartTime) + GameEngine.Instance.LocalWorldData.AttackCancelDuration * 60 >= currTime && armyData.lootType < 0)
                {
                    // The callback is registered before the request is sent, so the reply is
                    // routed to cancelCastleAttackCallBack.
                    RemoteServices.Instance.set_CancelCastleAttack_UserCallBack(new RemoteServices.CancelCastleAttack_UserCallBack(cancelCastleAttackCallBack));
                    RemoteServices.Instance.CancelCastleAttack(armyData.armyID);
                }

            }
        }


        /// <summary>
        /// Callback that does nothing but throw up message panel informing user of what has occured
        /// </summary>
        private void cancelCastleAttackCallBack(CommonTypes.CancelCastleAttack_ReturnType returnData)
        {
            // A failed cancel, or one without army data, leaves the current army and popover as
            // they are.
            if (returnData.Success && returnData.armyData != null)
            {
                // This local array hides the armyData field; the field is only replaced later,
                // inside refreshArmy.
                CommonTypes.ArmyReturnData[] armyData = new CommonTypes.ArmyReturnData[1];
                armyData[0] = returnData.armyData;
                GameEngine.Instance.World.doGetArmyData(armyData, null, false);
                // The returned army has its own ID; it is added and the army under oldArmyID is
                // deleted, so the map holds only the new entry.
                GameEngine.Instance.World.addExistingArmy(returnData.armyData.armyID);
                GameEngine.Instance.World.deleteArmy(returnData.oldArmyID);
                // When the target is a treasure castle, the last treasure-castle attack time is
                // reset to DateTime.MinValue.
                if (SpecialVillageTypes.IS_TREASURE_CASTLE(GameEngine.Instance.World.getSpecial(returnData.armyData.targetVillageID)))
                {
                    GameEngine.Instance.World.setLastTreasureCastleAttackTime(DateTime.MinValue);
                }
                refreshArmy(returnData.armyData.armyID);    // reload the popup to reflect the change
            }
        }


        private void refreshArmy(long armyID)
        {
            // Loads the new army by ID and rebuilds the layout with the same steps as EnterState,
            // including the owner-only cancel button.
            armyData = GameEngine.Instance.World.GetArmyByID(armyID);
            armyLayout = new ArmyPopoverLayout(armyData);

            armyLayout.fitContents();
            bool isCurrentPlayerArmy = armyData.userID == RemoteServices.Instance.UserID;

            if (isCurrentPlayerArmy)
            {
                armyLayout.addControl(cancelButton);
                cancelButton.X = armyLayout.Rectangle.Right;
                armyLayout.Width = cancelButton.Rectangle.Right;
            }

            // The popover's old controls are cleared before the new layout is attached, so the old
            // army's layout does not stay on screen.
            popover.clearControls();
            popover.AttachLayout(armyLayout);
        }

    }
}
