/*
 * Tutorial step that follows a tutorial army on its way to the player's village. The constructor
 * looks the army up by ID. On entry the state zooms to the army, selects it, opens a popover with
 * an ArmyPopoverLayout and shows the guide. Each tick refreshes the popover's countdown and, once
 * the army is marked dead, passes control to ScreenState_FTUEAttackArrived. Each frame scrolls the
 * map by the army's movement since the previous frame, and a missing army sends the player back to
 * ScreenState_WorldNormal.
 */
using CommonTypes;
using DXGraphics;
using Kingdoms;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEIncomingAttack : ScreenState
    {
        String name;
        /// <summary>
        /// Null when no army has the given ID; EnterState and PerFrameUpdate check this and leave
        /// the state.
        /// </summary>
        LocalArmyData armyData;
        ArmyPopoverLayout armyLayout;
        List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();
        /// <summary>
        /// The army's display position at the previous frame, which turns its absolute position
        /// into a per-frame scroll delta.
        /// </summary>
        double lastX;
        double lastY;

        public ScreenState_FTUEIncomingAttack(long armyid)
        {
            armyData = GameEngine.Instance.World.GetArmyByID(armyid);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {

           
            makeSureWorldIsShowing();
            if (armyData == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());

      


                return;
            }
            GameEngine.Instance.World.startMultiStageZoom(27, armyData.displayX, armyData.displayY);
            InterfaceMgr.Instance.MapSelectedArmy = armyData.armyID;

            string startVillageName = GameEngine.Instance.World.getVillageNameOrType(armyData.travelFromVillageID);
            string targetVillageName = GameEngine.Instance.World.getVillageNameOrType(armyData.targetVillageID);
            GameEngine.Instance.World.getVillageUserID(armyData.travelFromVillageID);
            string defenderName = armyData.userID.ToString();


            if (armyData.isScouts())
            {
                name = startVillageName + " > " + targetVillageName;
            }
            else
            {
                name = startVillageName + " > " + targetVillageName;
            }

            // The popover is anchored to the army's drawn rectangle as it is at entry.
            Rectangle r = GameEngine.Instance.World.getArmyDrawRectangle(armyData.armyID);

            Popover p = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(r, false);

            armyLayout = new ArmyPopoverLayout(armyData);
            p.AttachLayout(armyLayout);




            // Seeded with the current position so the first PerFrameUpdate scrolls by zero.
            lastX = armyData.displayX;
            lastY = armyData.displayY;

            ignoreDXInput = true;



            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
            panel.showTutorialGuy(SK.Text("Touch_FTUEIncomingAttack", "We are about to be attacked. Don't worry, it's only a few of my lads testing our defences."));
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;



            panel.hideTutorialGuy();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();

        }


        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            // The millisecond timer is divided by 1000 to get seconds, which are compared with
            // localEndTime. Example: an end of 105.0 at now 103.5 leaves 1.5; once past the end
            // the value is clamped to 0.
            double now = DXTimer.GetCurrentMilliseconds() / 1000.0;

            double timeLeft = armyData.localEndTime - now;
            if (timeLeft < 0) { timeLeft = 0; }

            armyLayout.journey.SetTime(timeLeft);

            // A dead army is taken as arrived, so the step hands over to the attack-arrived state.
            if (armyData.dead)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEAttackArrived());
            }
       
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {

         

            // Repeats EnterState's guard, because armyData is dereferenced below.
            if (armyData == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
                return;
            }

          




            // Example: an army moving from (100.0, 50.0) to (100.4, 49.8) scrolls the map by (0.4,
            // -0.2), the same delta the army moved.
            GameEngine.Instance.World.moveMap(armyData.displayX - lastX, armyData.displayY - lastY);



            lastX = armyData.displayX;
            lastY = armyData.displayY;
    

        }
    }
}
