/*
 * Lists the player's veteran levels as menu tiles and lets them unlock the next one through an
 * XML-RPC call to the cards server. populateMenu reads the free card info from the game world and
 * lays out up to three kinds of tile. These are the current level with a countdown to the next
 * free card, the next level with an unlock or buy-crowns action, and each later level shown as
 * locked. Unlocking goes through increaseLevel, whose callback imports the server's answer into
 * the world and calls populateMenu again. Update refreshes the countdown label and opens the free
 * cards screen once a card is due.
 */
using System;
using System.Collections.Generic;   // List<T>
using System.Linq;                  // LINQ queries

using System.Drawing;
using CommonTypes;
using Kingdoms;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using Stronghold.AuthClient;
using KingdomsUnity.Interface.Screens;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    class VeteranLevelTileMenu : HorizontalTileMenu
    {
        // Freecards "Design"
        CustomSelfDrawPanel.CSDLabel freeCardTimer = CustomSelfDrawPanel.CSDLabel.ButtonText();

        // References for RPCs
        bool inIncreaseLevel = false;
        /// <summary>
        /// Time of the last unlock request; together with inIncreaseLevel it blocks repeat requests
        /// for 60 seconds while no reply has come back.
        /// </summary>
        DateTime lastIncreaseLevelClick = DateTime.MinValue;
        public VeteranLevelTileMenu() : base()
        {

        }

        public void populateMenu()
        {
            // Generate Menu Tiles
            MenuContent.clearControls();
            // Tiles are collected in display order and laid out together at the end.
            List<MenuTile> tiles = new List<MenuTile>();

            // Create reference Menu Tile
            MenuTile worksheet = new MenuTile();

            // Set Timer Size appropriately
            freeCardTimer.Size = new Size(worksheet.Width, 50 * InterfaceMgr.UIScale);            
            // The label is a single field added to a new worksheet tile on every call; its text is
            // rebuilt from the prefix here so no earlier time is kept.
            freeCardTimer.Text = SK.Text("FreeCardsPanel_Next_Free_Card", "Next Free Card") + ": ";
            freeCardTimer.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;

            // Add Timer to dummy Menu Tile
            worksheet.addControl(freeCardTimer);
            // Placed under the tile name and centred across the tile.
            freeCardTimer.centerHorizontally(worksheet.tileName.Rectangle.Bottom);

            // Get current veteran level
            int currentLevel = GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel;            
            // Get player's current level
            if (currentLevel > 0)
            {
                // The worksheet tile holding the timer is shown only from level 1 up; at level 0
                // it is built but never added to the list.
                worksheet.tileName.Text = SK.Text("TOUCH_Y_CurrentVeteranLevel", "Current Veteran Level");
                worksheet.tileName.Text += ": " + currentLevel;
                worksheet.tileName.Color = ARGBColors.Black;
                worksheet.setColor(ARGBColors.Gold);
                worksheet.addInfo(GFXLibrary.TouchScreenCards, SK.Text("FreeCardsPanel_Cards_Per_Week", "Cards per week") + ": " +
                    GameEngine.Instance.World.FreeCardInfo.freeCardsPerWeek(currentLevel));


                worksheet.setBorderColour(AssetLoading.AssetLoader.styleManager.DarkTextColor());

                // Whole seconds until the next free card, formatted into the label; Update keeps
                // this text current afterwards.
                int pendingSecondsForFreeCard =
                        (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;

                freeCardTimer.Text += VillageMap.createBuildTimeVariable(pendingSecondsForFreeCard);

                tiles.Add(worksheet);
            }
            else
            {
                // At level 0 the label gets a dash instead of a time.
                freeCardTimer.Text += " - ";
            }
            // Show next level and how to increase
            if (currentLevel < 10)
            {
                // Create a tile for next level
                MenuTile tile = new MenuTile();
                // The next-level tile appears only below level 10, the same cap increaseLevel
                // checks.
                tile.tileName.Text = SK.Text("TOUCH_Y_NextVeteranLevel", "Next Veteran Level");
                tile.tileName.Text += ": " + (currentLevel + 1);
                tile.addInfo(GFXLibrary.TouchScreenCards, SK.Text("FreeCardsPanel_Cards_Per_Week", "Cards per week") + ": " +
                    GameEngine.Instance.World.FreeCardInfo.freeCardsPerWeek(currentLevel + 1));

                CustomSelfDrawPanel.CSDButton upgrade = new CustomSelfDrawPanel.CSDButton();
                // VeteranStages is indexed from zero, so the entry at currentLevel is the flag for
                // the next level: a level-2 player checks index 2, which is level 3. Only when it
                // is set does the tile get an Unlock button wired to increaseLevel and confirm
                // colouring.
                if (GameEngine.Instance.World.FreeCardInfo.VeteranStages[currentLevel])
                {
                    tile.addGenericButton(SK.Text("Touch_Unlock", "Unlock"), increaseLevel);
                    upgrade.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.TouchTick);
                    upgrade.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
                    tile.setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
                }
                else
                {
                    upgrade.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
                    upgrade.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                    // When the next level is not yet available, a Buy Crowns button is offered
                    // only at levels 3 and 8; it opens the store screen.
                    if (currentLevel == 3 || currentLevel == 8)
                    {
                        tile.addGenericButton(SK.Text("BuyCrownsPanel_Buy_Crowns", "Buy Crowns"), buyCrowns);
                    }
                }
                // Descriptions use the zero-based index too, so getDescription(currentLevel)
                // describes level currentLevel + 1.
                upgrade.Text.Text = FreeCardsData.getDescription(currentLevel);
                tile.addControl(upgrade);
                upgrade.centerHorizontally(tile.tileName.Rectangle.Bottom + InterfaceMgr.padding);
                tiles.Add(tile);
            }
            // Show next locked levels
            for (int i = currentLevel + 1; i < GameEngine.Instance.World.FreeCardInfo.VeteranStages.Length; ++i)
            {
                // Create a tile for next level
                MenuTile tile = new MenuTile();
                // Later levels start one past the next-level tile: at level 2 with ten stages, i
                // runs 3 to 9 and the tiles are named levels 4 to 10, each with cancel-coloured
                // lock styling and its own cards per week.
                tile.tileName.Text = SK.Text("FreeCardsPanel_Level", "Kingdoms Veteran Level") + " " + (i + 1);
                tiles.Add(tile);

                CustomSelfDrawPanel.CSDButton lockButton = new CustomSelfDrawPanel.CSDButton();
                lockButton.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
                lockButton.SetColor(AssetLoader.styleManager.ButtonCancelColor());

                lockButton.Text.Text = FreeCardsData.getDescription(i);

                tile.setBorderColour(AssetLoader.styleManager.ButtonCancelColor());

                tile.addControl(lockButton);
                lockButton.centerHorizontally(tile.tileName.Rectangle.Bottom + InterfaceMgr.padding);
                tile.addInfo(GFXLibrary.TouchScreenCards, SK.Text("FreeCardsPanel_Cards_Per_Week", "Cards per week") + ": " +
                    GameEngine.Instance.World.FreeCardInfo.freeCardsPerWeek(i + 1));

            }

            // Draw the tiles
            layoutTiles(tiles);

        }

        /// <summary>
        /// Sends the level-up request unless the player is already at level 10 or an earlier
        /// request is still pending.
        /// </summary>
        private void increaseLevel()
        {
            if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel < 10)
            {
                // A pending request blocks new clicks for 60 seconds; after that a click sends
                // again even if no reply arrived, so a lost reply cannot block unlocking for good.
                if (inIncreaseLevel)
                {
                    // Old watchdog   
                    if ((DateTime.Now - lastIncreaseLevelClick).TotalSeconds < 60) return;
                }
                // The flag and timestamp are set before the call so that repeat taps are caught at
                // once; increaseLevelCallback clears the flag.
                inIncreaseLevel = true;
                lastIncreaseLevelClick = DateTime.Now;

                // Authentication
                var provider = XmlRpcCardsProvider.CreateForEndpoint(
                    URLs.ProfileProtocol,
                    URLs.ProfileServerAddressCards,
                    URLs.ProfileServerPort,
                    URLs.ProfileCardPath,
                    RPCGlobals.XMLRPC);

                // Construct and populate request
                XmlRpcCardsRequest request = new XmlRpcCardsRequest(
                    RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty));

                // Increase Level
                provider.veteranLevelUp(
                    request,
                    increaseLevelCallback,
                    this);
            }

        }


        /// <summary>
        /// Opens the store as a nested screen state; the Buy Crowns button calls it.
        /// </summary>
        private void buyCrowns()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store(0));
        }
        /// <summary>
        /// Runs when the level-up call returns and clears the pending flag whether or not the call
        /// succeeded.
        /// </summary>
        private void increaseLevelCallback(ICardsProvider provider, ICardsResponse response)
        {
                          
            inIncreaseLevel = false;

            // Only a success code of exactly 1 counts; a missing code or any other value shows the
            // alert below. On success the reply's level, ten unlock flags and the next free card
            // time are imported. Each flag is true only if its value is present and equal to 1,
            // and the card time is now plus the seconds left.
            if (response.SuccessCode.HasValue && response.SuccessCode.Value == 1)
            {
                // Parse response
                GameEngine.Instance.World.importFreeCardData(
                    (int)((XmlRpcCardsResponse)response).VeteranCurrentLevel,
                    new bool[]
                                {
                                    ((XmlRpcCardsResponse)response).VeteranLevel1.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel1.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel2.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel2.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel3.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel3.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel4.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel4.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel5.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel5.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel6.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel6.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel7.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel7.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel8.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel8.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel9.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel9.Value == 1,
                                    ((XmlRpcCardsResponse)response).VeteranLevel10.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel10.Value == 1,

                                }, DateTime.Now.AddSeconds((((XmlRpcCardsResponse)response).VeteranSecondsLeft.Value)),
                                    DateTime.Now);

                // Rebuilds the tiles from the imported data, so the newly unlocked level moves
                // into the current-level tile.
                populateMenu();

            }
            else
            {
                // Inform the player that we are unable to increase their level
                InterfaceMgr.Instance.showAlert(
                    SK.Text("FreeCardsPanel_Unable_Increase", "Unable to increase level."));
            }
        }
        /// <summary>
        /// Refreshes only the countdown text and never rebuilds tiles, so a level change needs
        /// populateMenu.
        /// </summary>
        public void Update()
        {
            int pendingSecondsForFreeCard =
                        (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
            // Nothing happens at level 0, where no timer tile is displayed.
            if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel > 0)
            {
                // Once the wait reaches zero or below, the free cards screen is opened instead of
                // updating the label.
                if (pendingSecondsForFreeCard <= 0)
                {
                    // Free card is ready!! Move to Free Cards State (which already does this)
                    InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_FreeCards());
                }
                else
                {
                    // Same format populateMenu builds: the prefix, a colon and the formatted
                    // remaining seconds.
                    freeCardTimer.Text = SK.Text("FreeCardsPanel_Next_Free_Card", "Next Free Card")

                + ": ";
                    freeCardTimer.Text += VillageMap.createBuildTimeVariable(pendingSecondsForFreeCard);
                }
            }
        }
    }
}
