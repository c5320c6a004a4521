/*
 * Short tutorial step that creates a fake army and at once hands over to
 * ScreenState_FTUEIncomingAttack with the same ID. createTutorialArmy builds an ArmyReturnData
 * that travels from the selected village to that village's parent and registers it through
 * AddFakeArmy.
 */
using CommonTypes;
using DXGraphics;
using Kingdoms;
using System;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUETriggerAttack : ScreenState
    {
        public ScreenState_FTUETriggerAttack()
        {

        }
        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureWorldIsShowing();
            // The ID -1 is shared with the next state, whose constructor looks the army up by it.
            // The army must therefore be added before that constructor runs, or the next state
            // falls back to the normal world view.
            int fakeArmyID = -1;
            createTutorialArmy(fakeArmyID);


            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEIncomingAttack(fakeArmyID));
           
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
        }

        public void createTutorialArmy(int fakeArmyID)
        {
            // The target is the parent of the user's selected village, and the selected village is
            // both home and start point.
            int villageParent = GameEngine.Instance.World.getVillageParent(InterfaceMgr.Instance.OwnSelectedVillage);
            int mainVillageID = InterfaceMgr.Instance.OwnSelectedVillage;

            UniversalDebugLog.Log(villageParent + " > " + mainVillageID);

            ArmyReturnData ard = new ArmyReturnData();
            ard.armyID = fakeArmyID;
            ard.attackType = 13;
            ard.homeVillageID = mainVillageID;
            ard.travelFromVillageID = mainVillageID;
            ard.targetVillageID = villageParent;
            ard.userID = 1;
            ard.startTime = DateTime.Now;
            ard.curTime = DateTime.Now;
            // The journey lasts three seconds from the start time, which sets the countdown the
            // next state shows.
            ard.endTime = ard.startTime + new TimeSpan(0, 0, 3);

            ard.numPeasants = 3;


            GameEngine.Instance.World.AddFakeArmy(ard);

            UniversalDebugLog.Log("leaves " + ard.startTime);
            UniversalDebugLog.Log("arrives " + ard.endTime);
        }
    }
}
