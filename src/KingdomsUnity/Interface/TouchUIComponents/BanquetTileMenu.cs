/*
 * Shows the eight banquet levels as a horizontal row of BanquetButton tiles, with a display of the
 * eight banquet goods above them. populateMenu refreshes the village's banqueting levels, rebuilds
 * every tile, sorts the tiles by honour and lays them out. holdBanquet handles a tile's button: it
 * marks that level as held, starts the banquet and rebuilds the row. The sent array persists
 * between these calls, so held levels stay disabled.
 */
using System;
using System.Collections.Generic;

using CommonTypes;

using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    class BanquetTileMenu : HorizontalTileMenu
    {
        public int[] resourceLevels = new int[8];
        public int[,] banquetLevels = new int[8, 8];

        private TouchResourceDisplay resourceDisplay;

        /// <summary>
        /// Banquet Menu Constructor
        /// </summary>
        public BanquetTileMenu()
        {
            List<GameResource> resources = new List<GameResource>();
            resources.Add(GameResource.VENISON);
            resources.Add(GameResource.FURNITURE);
            resources.Add(GameResource.METALWARE);
            resources.Add(GameResource.CLOTHING);
            resources.Add(GameResource.WINE);
            resources.Add(GameResource.SALT);
            resources.Add(GameResource.SPICES);
            resources.Add(GameResource.SILK);
            resourceDisplay = new TouchResourceDisplay(resources.ToArray());
            addResource(resourceDisplay);
            resourceDisplay.ExtendOffScreen();
        }

        /// <summary>
        /// One flag per banquet level, set when that level is held; a flagged level's tile is built
        /// with a null delegate, so it cannot be held again until a reveal rebuild clears the
        /// flags.
        /// </summary>
        private bool[] sent = new bool[8];

        /// <summary>
        /// Populates the menu
        /// </summary>
        public void populateMenu(bool revealEffect)
        {
            // Only a reveal rebuild clears the flags; the rebuild after a banquet keeps them.
            if (revealEffect)
                sent = new bool[8];

            //Adds every banquet to the menu, sorted by the honour it gives.
            if (GameEngine.Instance.Village == null)
            {
                // Without a village there is nothing to build, so the user is alerted, the menu is
                // closed, and the existing tiles are not cleared.
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_VillageLoadError", "Error: Village has not finished loading"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }
            GameEngine.Instance.Village.banqueting.updateLevels(true);
            MenuContent.clearControls();
            clearTopRow();
            List<MenuTile> tiles = new List<MenuTile>();

            for (int banquetLevel = 0; banquetLevel <= 7; ++banquetLevel)
            {
                if (sent[banquetLevel])
                    tiles.Add(new BanquetButton((Banqueting.Level)banquetLevel, null));
                else
                    tiles.Add(new BanquetButton((Banqueting.Level)banquetLevel, holdBanquet));
            }

            // sort tiles
            tiles.Sort((t1, t2) => ((BanquetButton)t2).honourAmount.CompareTo(((BanquetButton)t1).honourAmount));

            // The tiles arrive here already ordered by honour, highest first, because the comparer
            // compares t2 against t1.
            layoutTiles(tiles);
            
            if (revealEffect)
                revealTiles(tiles, true);

            resourceDisplay.ShowResources();
            AddCardButton(16384);
        }

        /// <summary>
        /// Holds a banquet based on the banquet table to banquet enum
        /// </summary>
        private void holdBanquet()
        {
            // Reads back the level that BanquetButton stored in the clicked button's Data.
            int banquetLevel = CustomSelfDrawPanel.StaticClickedControl.Data;
            // Flagged before the rebuild below, so the new tile for this level gets no delegate.
            sent[banquetLevel] = true;
            double huhHonour = GameEngine.Instance.Village.banqueting.getBanquetHonour((Banqueting.Level)banquetLevel);
            InterfaceMgr.Instance.showAlert(huhHonour.ToString("N", GameEngine.NFI) + " " + SK.Text("GENERIC_Honour", "Honour"));
            GameEngine.Instance.Village.banqueting.holdBanquet(banquetLevel);

            // Rebuilds without the reveal effect, which also leaves sent intact.
            populateMenu(false);
        }
    }
}
