/*
 * Shows a popover for a royal tower village with actions aimed at it from the player's selected
 * village. EnterState builds the button list, lays it out as a one-column grid and passes it, with
 * the village's name or type, to a GenericGridPopoverLayout. Attack hands over to a transition
 * state and starts attack setup, Scout and Info open reversible states, and ExitState hides the
 * popover.
 */
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;
using System.Drawing;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    class ScreenState_SelectRoyalTower : ScreenState
    {
        int villageID;
        private string name = string.Empty;
        private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

        public ScreenState_SelectRoyalTower(int villageid)
        {
            villageID = villageid;
            // The name is read once here, so the popover title is fixed for as long as this state
            // lives.
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
        }


        public override void EnterState(TouchInterfacePanel panel)
        {
            // what if one of the cities gets conquered while we are viewing the tower
            mapIconButtons.Clear();
            // Attack and Scout are offered only when the player's selected village is not a
            // capital, so the grid holds either three buttons or just Info.
            if (!GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, CommonTypes.SK.Text("GENERIC_Attack", "Attack")));
                mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, CommonTypes.SK.Text("GENERIC_Scout", "Scout")));
            }

            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, CommonTypes.SK.Text("GENERIC_Info", "Info")));


            Rectangle drawRect = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawRect, true);

            int number_of_columns = 1;

            // Rows are rounded up from the button count divided by the columns; with one column,
            // three buttons give three rows and one button gives one.
            int number_of_rows = mapIconButtons.Count / number_of_columns;
            if (mapIconButtons.Count % number_of_columns != 0)
            {
                number_of_rows++;
            }
            TouchSmallButton[,] grid = new TouchSmallButton[number_of_rows, number_of_columns];
            string param = "grid = c" + grid.GetLength(0) + ", r" + grid.GetLength(1);
            UniversalDebugLog.Log(param);

            for (int i = 0; i < mapIconButtons.Count; i++)
            {
                grid[i / number_of_columns, i % number_of_columns] = mapIconButtons[i];
            }

            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, grid);
            popover.AttachLayout(layout);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // clean up popup so that buttons are accurate to what is shown.
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        private void btnAttack_Click()
        {
            // The state is switched to a transition before attack setup starts, using the player's
            // selected village for both of the first two arguments and the tower as the target.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());

            GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
        }


        private void btnScout_Click()
        {
            // A reversible change, so the scout screen can return to this state.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
        }


        private void info_Click() 
        {
            string info = CommonTypes.SK.Text("CommonDataTypes_Royal_Tower", "Royal Tower");
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_HelpPopup(info));
        }


    }
}
