/*
 * Shows a popover for a trader travelling between villages and keeps the map scrolled along with
 * them until they are flagged as dying. The constructor loads the trader and builds a localized
 * "home -> target" name. EnterState creates Cancel and Info buttons, fills a one-column grid,
 * attaches a TraderPopoverLayout and records the starting position. Tick updates show the time
 * left, and frame updates scroll the map and tap out of the menu once the trader is dying.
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
    class ScreenState_SelectTrader : ScreenState
    {
        private string name;
        private LocalTrader traderData;
        private TraderPopoverLayout layout;
        private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();

        private double lastX;
        private double lastY;

        public ScreenState_SelectTrader(long traderID)
        {
            // The trader is read right away, because its home and target village IDs are needed
            // for the name.
            traderData = GameEngine.Instance.World.getTrader(traderID);
            string homeVillageName = GameEngine.Instance.World.getVillageName(traderData.trader.homeVillageID);
            string targetVillageName = GameEngine.Instance.World.getVillageName(traderData.trader.targetVillageID);
            name = SK.Text("SelectArmyPanel_Trader", "Trader");
            // The localized prefix is followed by a space and the two village names.
            name += (" " + homeVillageName + " -> " + targetVillageName);
        }



        public override void EnterState(TouchInterfacePanel panel)
        {
            // what if one of the cities gets conquered while we are viewing the trader

            // set up icons
            mapIconButtons.Clear();
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnCancel, SK.Text("GENERIC_Cancel", "Cancel")));
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, SK.Text("GENERIC_Info", "Info")));


            Rectangle drawRect = GameEngine.Instance.World.getTraderDrawRectangle(traderData.traderID);
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(drawRect, true);

            int number_of_columns = 1;

            // Rows are rounded up from the button count divided by the columns; two buttons in one
            // column give two rows.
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

            layout = new TraderPopoverLayout(traderData);
            popover.AttachLayout(layout);
            // Here fitContents is called after the layout is attached to the popover.
            layout.fitContents();

            // init move screen
            lastX = traderData.displayX;
            // Starting from the current position means the first PerFrameUpdate moves the map by
            // zero.
            lastY = traderData.displayY;
        }


        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            double currTime = DXTimer.GetCurrentMilliseconds() / 1000.0;
            double timeLeft = traderData.localEndTime - currTime;
            // The remaining time is clamped so the journey display never shows a negative value.
            if (timeLeft < 0) { timeLeft = 0; }
            layout.journey.SetTime(timeLeft);
        }


        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // scroll screen along
            GameEngine.Instance.World.moveMap(traderData.displayX - lastX, traderData.displayY - lastY);
            // The map is scrolled by the distance moved since the previous frame, and this new
            // position becomes the reference for the next frame.
            lastX = traderData.displayX;
            lastY = traderData.displayY;

            // if the trader has gone, do the tapOut instead (to get rid of the popover)
            if (traderData.dying) { InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu(); }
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
