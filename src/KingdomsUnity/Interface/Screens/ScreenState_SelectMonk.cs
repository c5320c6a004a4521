/*
 * Shows a popover for a moving person on the world map and keeps the map scrolled along with them
 * until they are flagged as dying. The constructor loads the person and builds a name string.
 * EnterState creates Cancel and Info buttons, puts them in a one-column grid, attaches a
 * MonkPopoverLayout and records the starting position. Tick updates refresh the remaining journey
 * time, and frame updates scroll the map and leave the menu once the person is dying.
 */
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
    class ScreenState_SelectMonk : ScreenState
    {
        private string name;
        private LocalPerson personData;
        private MonkPopoverLayout layout;
        private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

        private double lastX;
        private double lastY;

        public ScreenState_SelectMonk(long monkID)
        {
            // The person is read right away, because the home and target village names are built
            // from it.
            personData = GameEngine.Instance.World.getPerson(monkID);
            string homeVillageName = GameEngine.Instance.World.getVillageName(personData.person.homeVillageID);
            string targetVillageName = GameEngine.Instance.World.getVillageName(personData.person.targetVillageID);
            name = "Trader " + homeVillageName + " -> " + targetVillageName;
        }



        public override void EnterState(TouchInterfacePanel panel)
        {
            // what if one of the cities gets conquered while we are viewing the monk

            // set up icons
            mapIconButtons.Clear();
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnCancel, SK.Text("GENERIC_Cancel", "Cancel")));
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, SK.Text("GENERIC_Info", "Info")));


            Rectangle drawRect = GameEngine.Instance.World.getPersonDrawRectangle(personData.personID);
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawRect, true);

            int number_of_columns = 1;

            // The row count is rounded up from the button count divided by the columns. With two
            // buttons and one column this gives two rows and no remainder.
            int number_of_rows = mapIconButtons.Count / number_of_columns;
            if (mapIconButtons.Count % number_of_columns != 0)
            {
                number_of_rows++;
            }
            TouchSmallButton[,] grid = new TouchSmallButton[number_of_rows, number_of_columns];
            UniversalDebugLog.Log("grid = c" + grid.GetLength(0) + ", r" + grid.GetLength(1));

            for (int i = 0; i < mapIconButtons.Count; i++)
            {
                grid[i / number_of_columns, i % number_of_columns] = mapIconButtons[i];
            }

            layout = new MonkPopoverLayout(personData);
            popover.AttachLayout(layout);

            // init move screen
            lastX = personData.displayX;
            // Starting from the current position means the first PerFrameUpdate moves the map by
            // zero.
            lastY = personData.displayY;
        }


        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            double currTime = DXTimer.GetCurrentMilliseconds() / 1000.0;
            double timeLeft = personData.localEndTime - currTime;
            // The remaining time is clamped so the journey display never shows a negative value.
            if (timeLeft < 0) { timeLeft = 0; }
            layout.journey.SetTime(timeLeft);
        }


        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // scroll screen along
            GameEngine.Instance.World.moveMap(personData.displayX - lastX, personData.displayY - lastY);
            // The map is scrolled by the distance moved since the previous frame before the dying
            // check runs, so the view follows the person until the menu closes.
            lastX = personData.displayX;
            lastY = personData.displayY;

            // if the person has gone, do the tapOut (for the monk dissapearing)
            if (personData.dying) { InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu(); }
        }

        private void info_Click() { }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // clean up popup
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        public void btnCancel() { }

    }
}
