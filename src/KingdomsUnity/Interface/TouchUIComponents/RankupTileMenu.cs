/*
 * Builds the rank-up screen as a horizontal row of 23 tiles, one per rank, from the world's
 * current rank, sub-level and honour. populateMenu picks a detailed tile for the current rank and
 * a summary tile for every other rank; ranks below the current one are unlocked, and ranks above
 * it are locked. The current tile's button is enabled only when honour meets the threshold.
 * Pressing it sends an upgrade request through RemoteServices, and upgradeRankCallBack applies the
 * returned world data and rebuilds the whole menu. The inUpgrade flag spans that request and its
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.GameWorld.WorldMap;
using KingdomsUnity.UnityHelpers;
using AssetLoading;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class RankupTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Resource display for honour; populateMenu creates a new one on every rebuild.
        /// </summary>
        TouchResourceDisplay honour;
        /// <summary>
        /// Set by upgradeClick and cleared only in upgradeRankCallBack, so repeated taps send at
        /// most one request until a reply arrives.
        /// </summary>
        bool inUpgrade = false;
        bool ignoreSetCurrent = false;

        TouchSmallButton debugButton;

        public RankupTileMenu() {
        }


        /// <summary>
        /// Builds the summary content for a rank other than the current one; `rank` is zero-based
        /// and is shown on the frame as rank + 1.
        /// </summary>
        private CustomSelfDrawPanel.CSDControl otherRankLayout(int rank, List<RankupRewards> rewards, bool unlocked) {
            CustomSelfDrawPanel.CSDImage layout = new CustomSelfDrawPanel.CSDImage();

            BaseImage rankBadge;
            // An index equal to the array length is one past its end, so that rank uses
            // RankAnim_Images23 instead of indexing the array.
            if (rank == GFXLibrary.RankAnim_Images.Length) {
                rankBadge = GFXLibrary.RankAnim_Images23;
            }
            else {
                rankBadge = GFXLibrary.RankAnim_Images[rank];
            }

            CircleFrame frame = new CircleFrame(true);
            layout.addControl(frame);
            frame.Position = new Point(InterfaceMgr.padding * 2, 0);

            CircleFramePage back = new CircleFramePage(null, frame.Size);

            CustomSelfDrawPanel.CSDImage rImg = new CustomSelfDrawPanel.CSDImage();
            rImg.Image = rankBadge;
            // The badge is drawn at half its image size, then multiplied by UIScale; integer
            // division happens before scaling.
            rImg.Size = new Size(rankBadge.Width / 2 * InterfaceMgr.UIScale, rankBadge.Height / 2 * InterfaceMgr.UIScale);
            rImg.Position = new Point(back.Width / 2 - rImg.Width / 2, InterfaceMgr.padding);

            back.addControl(rImg);
            frame.addPage(back);

            CircleTextOverlay rankNumber = frame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
            rankNumber.Text = (rank + 1).ToString();

            // Only locked ranks show their reward counts beside the badge; unlocked ranks show the
            // badge alone.
            if (!unlocked) {
                // some stuff to gray out the image
                rImg.Colorise = ARGBColors.Black;
                rImg.Alpha = 0.25f;

                // overlay some stuff for lower tiles
                TouchResourceCircle tKP = new TouchResourceCircle(GameResource.RESEARCH_POINTS);
                tKP.ShowCustom("3", AssetLoader.styleManager.DarkTextColor().DarkTint());
                tKP.Position = new Point(frame.Rectangle.Right + InterfaceMgr.border + InterfaceMgr.border, frame.Rectangle.Top);
                layout.addControl(tKP);

                int techUnlocks = 0;
                int polUnlocks = 0;
                // Every reward that is not RESEARCH is counted as a politics unlock. For example,
                // three RESEARCH rewards and one other give "x1" politics and "x3" tech.
                foreach (RankupRewards ru in rewards) {
                    if (ru.rType == RankupRewards.RewardType.RESEARCH) {
                        techUnlocks++;
                    }
                    else {
                        polUnlocks++;
                    }
                }

                TouchResourceCircle tPol = new TouchResourceCircle(GameResource.POLITICS_UNLOCKS);
                tPol.ShowCustom("x" + polUnlocks, AssetLoader.styleManager.DarkTextColor().DarkTint());
                // The three circles stack downward in one column aligned to tKP's X, each one
                // border below the last.
                tPol.Position = new Point(tKP.X, tKP.Rectangle.Bottom + InterfaceMgr.border);
                layout.addControl(tPol);

                TouchResourceCircle tTech = new TouchResourceCircle(GameResource.TECH_UNLOCKS);
                tTech.ShowCustom("x" + techUnlocks, AssetLoader.styleManager.DarkTextColor().DarkTint());
                tTech.Position = new Point(tKP.X, tPol.Rectangle.Bottom + InterfaceMgr.border);
                layout.addControl(tTech);

                // The layout width ends just past the right-hand column, so the centring in
                // otherRankTile accounts for the circles.
                layout.Size = new Size(tTech.Rectangle.Right + InterfaceMgr.padding * 2, frame.Height);
            }
            else {
                //  move the image so it looks decent.
                frame.X = InterfaceMgr.padding + InterfaceMgr.padding;
                layout.Size = new Size(frame.Rectangle.Right + InterfaceMgr.padding * 2, frame.Height);
            }

            return layout;
        }

        /// <summary>
        /// Builds the content for the current rank: badge, reward counts, one vertical bar per
        /// sub-level, and the honour requirement on the frame.
        /// </summary>
        private CustomSelfDrawPanel.CSDControl currentRankLayout(int rank, List<RankupRewards> rewards, int subranks, int rankSubLevel, double honourCost) {

            // Clamped to at least 1, so the bar height division below never divides by zero.
            subranks = Math.Max(subranks, 1);

            CustomSelfDrawPanel.CSDImage layout = new CustomSelfDrawPanel.CSDImage();

            BaseImage rankBadge;
            if (rank == GFXLibrary.RankAnim_Images.Length) {
                rankBadge = GFXLibrary.RankAnim_Images23;
            }
            else {
                rankBadge = GFXLibrary.RankAnim_Images[rank];
            }

            CircleFrame frame = new CircleFrame(true);
            layout.addControl(frame);
            frame.Position = new Point(InterfaceMgr.padding * 2, 0);

            CircleFramePage back = new CircleFramePage(null, frame.Size);

            CustomSelfDrawPanel.CSDImage rImg = new CustomSelfDrawPanel.CSDImage();
            rImg.Image = rankBadge;
            rImg.Size = new Size(rankBadge.Width / 2 * InterfaceMgr.UIScale, rankBadge.Height / 2 * InterfaceMgr.UIScale);
            rImg.Position = new Point(back.Width / 2 - rImg.Width / 2, InterfaceMgr.padding);

            CircleTextOverlay rankNumber = frame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
            rankNumber.Text = (rank + 1).ToString();

            back.addControl(rImg);

            TouchResourceCircle tKP = new TouchResourceCircle(GameResource.RESEARCH_POINTS);
            tKP.ShowCustom("3", AssetLoader.styleManager.DarkTextColor().DarkTint());
            tKP.Position = new Point(frame.Rectangle.Right + InterfaceMgr.border + InterfaceMgr.border, frame.Rectangle.Top);
            layout.addControl(tKP);

            int techUnlocks = 0;
            int polUnlocks = 0;
            foreach (RankupRewards ru in rewards) {
                if (ru.rType == RankupRewards.RewardType.RESEARCH) {
                    techUnlocks++;
                }
                else {
                    polUnlocks++;
                }
            }

            TouchResourceCircle tPol = new TouchResourceCircle(GameResource.POLITICS_UNLOCKS);
            tPol.ShowCustom("x" + polUnlocks, AssetLoader.styleManager.DarkTextColor().DarkTint());
            tPol.Position = new Point(tKP.X, tKP.Rectangle.Bottom + InterfaceMgr.border);
            layout.addControl(tPol);

            TouchResourceCircle tTech = new TouchResourceCircle(GameResource.TECH_UNLOCKS);
            tTech.ShowCustom("x" + techUnlocks, AssetLoader.styleManager.DarkTextColor().DarkTint());
            tTech.Position = new Point(tKP.X, tPol.Rectangle.Bottom + InterfaceMgr.border);
            layout.addControl(tTech);

            // honour bar
            int barWidth = InterfaceMgr.padding;
            int barHeight = frame.Height;
            // Bars share the frame height by integer division. For example, a 120-pixel frame with
            // 4 sub-ranks gives four 30-pixel bars; the 2*UIScale gaps make the stack a little
            // taller than the frame.
            if (subranks > 1) {
                barHeight = frame.Height / subranks;
            }

            int barY = 0;
            int barX = tKP.Rectangle.Right + InterfaceMgr.padding;

            if (subranks > 0) {
                for (int i = 0; i < subranks; i++) {
                    CustomSelfDrawPanel.CSDFillBar hBar = new CustomSelfDrawPanel.CSDFillBar();
                    hBar.direction = CustomSelfDrawPanel.CSDFillBar.CSDFillBarDirection.VERTICAL;
                    hBar.Size = new Size(barWidth, barHeight);
                    hBar.Position = new Point(barX, barY);
                    barY = hBar.Rectangle.Bottom + 2 * InterfaceMgr.UIScale; // gap to next bar

                    // get values
                    double curHonour = 0.0;
                    // Bars are all-or-nothing. With rankSubLevel 2 of 4, bars 0 and 1 are full and
                    // bars 2 and 3 are empty.
                    if (rankSubLevel > i) {
                        curHonour = 1.0;
                    }

                    hBar.setValues(curHonour, 1.0);

                    layout.addControl(hBar);
                }
            }

            TouchResourceCircle tHono = frame.addResourceOverlay(InterfaceMgr.Corner.BOTTOMLEFT, GameResource.HONOUR);
            // honourCost is the threshold computed in currentRankTile, so the number shown matches
            // the one that enables the button.
            tHono.ShowRequirement(honourCost);

            frame.addPage(back);

            // Width is taken from the bar column, the rightmost element, plus trailing padding.
            layout.Size = new Size(barX + barWidth + (InterfaceMgr.padding * 2), frame.Height);

            return layout;
        }

        /// <summary>
        /// Wraps currentRankLayout in a MenuTile and enables Rank Up only when curHonour reaches
        /// the threshold for this rank and sub-level.
        /// </summary>
        private MenuTile currentRankTile(int rank, int subranks, int rankSubLevel, double curHonour, List<RankupRewards> rewards) {

            // get the honour threshold
            double honourThresh = 0.0;
            // Three cases choose the threshold. Rank index 21 at sub-level 24 or above gets a
            // fixed value, ranks below 22 read the per-rank table, and rank 22 and above uses the
            // crown prince formula keyed on sub-level.
            if (rank == 21 && rankSubLevel >= 24) {
                honourThresh = 10000000; // this is when we exit rank 22
            }
            else if (rank < 22) {
                honourThresh = GameEngine.Instance.LocalWorldData.ranks_HonourPerLevel[rank];
            }
            else {
                // this is for crown prince
                honourThresh = CommonTypes.Rankings.calcHonourForCrownPrince(rankSubLevel);
            }

            CustomSelfDrawPanel.CSDControl layout = currentRankLayout(rank, rewards, subranks, rankSubLevel, honourThresh);

            MenuTile tile = new MenuTile();
            // Tiles have a fixed height of 380 * UIScale; only the width follows the content.
            tile.changeSize(new Size(layout.Width + InterfaceMgr.padding + InterfaceMgr.padding, 380 * InterfaceMgr.UIScale));

            // Centres the content horizontally and places it below a band of minButtonSize height
            // at the top of the tile.
            layout.Position = new Point(tile.Width / 2 - layout.Width / 2, InterfaceMgr.minButtonSize.Height);
            tile.addControl(layout);

            tile.tileImage.Position = new Point(tile.Width / 2 - tile.tileImage.Width / 2, 115 * InterfaceMgr.UIScale - tile.tileImage.Height / 2);
            // Unlike otherRankTile, the name here also depends on the world data and the
            // sub-level.
            tile.tileName.Text = CommonTypes.Rankings.getRankingName(GameEngine.Instance.LocalWorldData, rank, rankSubLevel, false, AvatarManager.Instance.StoredAvatar.male);

            // lastly the button
            bool meetsReq = (curHonour >= honourThresh);
            // The comparison is inclusive, so honour exactly at the threshold enables the button.
            if (meetsReq) {
                tile.addGenericButton(CommonTypes.SK.Text("Touch_RankUp", "Rank Up"), upgradeClick);
                tile.setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
            }
            else {
                // The alternate button gets a null action, so it shows the label but starts
                // nothing.
                tile.addGenericButtonAlt(CommonTypes.SK.Text("Touch_RankUp", "Rank Up"), null);
                tile.setBorderColour(AssetLoader.styleManager.ButtonCancelColor());
            }

            return tile;
        }

        /// <summary>
        /// Wraps otherRankLayout in a MenuTile of the same fixed height and centring as the
        /// current-rank tile.
        /// </summary>
        private MenuTile otherRankTile(int rank, int subranks, bool unlocked, List<RankupRewards> rewards) {
            CustomSelfDrawPanel.CSDControl layout = otherRankLayout(rank, rewards, unlocked);

            MenuTile tile = new MenuTile();
            tile.changeSize(new Size(layout.Width + InterfaceMgr.padding + InterfaceMgr.padding, 380 * InterfaceMgr.UIScale));

            layout.Position = new Point(tile.Width / 2 - layout.Width / 2, InterfaceMgr.minButtonSize.Height);
            tile.addControl(layout);

            tile.tileImage.Position = new Point(tile.Width / 2 - tile.tileImage.Width / 2, 115 * InterfaceMgr.UIScale - tile.tileImage.Height / 2);
            tile.tileName.Text = CommonTypes.Rankings.getRankingName(rank, AvatarManager.Instance.StoredAvatar.male);

            // lastly the button
            if (unlocked) {
                // check if this tile and the current rank are the same, then set this deisgn to be forced anchor
                if (rank == GameEngine.Instance.World.getRank() - 1) {
                    // This matches only the unlocked tile directly below the current rank.
                    tile.forceAnchor = true;
                }

            }
            else {
                // Locked tiles get a dark red button with no action and a matching border.
                tile.addGenericButtonAlt(CommonTypes.SK.Text("Touch_Locked", "Locked"), null).SetColor(ARGBColors.DarkRed);
                tile.setBorderColour(ARGBColors.DarkRed);
            }

            return tile;
        }

        /// <summary>
        /// Rebuilds everything from scratch: it clears the content and top row, recreates all tiles
        /// and the honour display, and stores the callback used by upgradeClick.
        /// </summary>
        public void populateMenu(bool revealEffect, onRankUpDelegate onRankUp) {
            m_onRankUp = onRankUp;
            MenuContent.clearControls();
            clearTopRow();

            List<MenuTile> tiles = new List<MenuTile>();

            int curSubrank = GameEngine.Instance.World.getRankSubLevel();
            int curRank = GameEngine.Instance.World.getRank();
            double curHonour = GameEngine.Instance.World.getCurrentHonour();

            // Covers rank indices 0 to 22; the index equal to curRank becomes the interactive
            // tile.
            for (int rI = 0; rI < 23; rI++) {
                // get the levels
                int levels = 0;
                if (curRank < 22) { // crown princes subranks are handled differently so set to zero
                    // The level count is read for curRank, not rI, and is passed to every tile.
                    levels = GameEngine.Instance.LocalWorldData.ranks_Levels[curRank];
                }

                List<RankupRewards> rewards = KingdomsUnity.GameWorld.WorldMap.RankupRewards.getRewards(rI);

                if (rI == curRank) {
                    MenuTile t = currentRankTile(curRank, levels, curSubrank, curHonour, rewards);
                    tiles.Add(t);
                }
                else {
                    // `rI < curRank` sets the lock state, so every lower rank is unlocked and
                    // every higher rank is locked.
                    MenuTile t = otherRankTile(rI, levels, (rI < curRank), rewards);
                    tiles.Add(t);
                }
            }

            layoutTiles(tiles);

            if (revealEffect) {
                // Reveal is optional; upgradeRankCallBack rebuilds with false, so the menu does
                // not animate again after each upgrade.
                revealTiles(tiles);
            }

            // resources
            honour = new TouchResourceDisplay(GameResource.HONOUR);
            honour.ShowResources();
            this.addResource(honour);
            adjustResourceSpacing();

            // stop it from overscrolling and looking crap.
            honour.ExtendOffScreen();

            AddCardButton(InterfaceMgr.CardsButton.DONT_SHOW);
        }

        private void testClick() {
            // Sends fixed values to the stored callback and throws if populateMenu has not set
            // one.
            m_onRankUp(15, 1);
        }

        /// <summary>
        /// Rank Up handler. It registers the reply handler, sends the request, then chooses between
        /// the rank-up callback and a sub-rank sound from the pre-request values.
        /// </summary>
        private void upgradeClick() {

            if (inUpgrade) {
                return;
            }
            // Set before the request is sent, so a second tap arriving before the reply returns at
            // the guard.
            inUpgrade = true;

            int curSubrank = GameEngine.Instance.World.getRankSubLevel();
            int curRank = GameEngine.Instance.World.getRank();

            // The handler is set before UpgradeRank is called, so the reply is routed to
            // upgradeRankCallBack.
            RemoteServices.Instance.set_UpgradeRank_UserCallBack(upgradeRankCallBack);
            RemoteServices.Instance.UpgradeRank(curRank, curSubrank);

            // Decides locally whether this step completes the rank. For example, with 3 levels,
            // sub-level 2 gives 2 + 1 >= 3 and calls m_onRankUp(rank + 1, 3), while sub-level 0
            // gives 1 < 3 and plays the sub-rank sound.
            if (curSubrank + 1 >= GameEngine.Instance.LocalWorldData.ranks_Levels[curRank]) {
                if (m_onRankUp != null) {
                    // This is called here from the local values, not from upgradeRankCallBack, so
                    // it does not depend on the reply's contents.
                    m_onRankUp(curRank + 1, curSubrank + 1);
                }
            }
            else {
                GameEngine.Instance.playInterfaceSound("RankingsPanel_subrank_up");
            }
        }

        /// <summary>
        /// Clears inUpgrade whether the reply succeeded or failed. On success it copies honour,
        /// ranking, research and points into the world, then rebuilds the menu from them.
        /// </summary>
        private void upgradeRankCallBack(CommonTypes.UpgradeRank_ReturnType returnData) {
            inUpgrade = false;

            if (returnData.Success) {
                GameEngine.Instance.World.setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
                // Honour is updated in both the world and the interface, so the rebuilt honour
                // display and thresholds agree.
                InterfaceMgr.Instance.setHonour(returnData.currentHonourLevel, returnData.rank);

                GameEngine.Instance.World.setRanking(returnData.rank, returnData.rankSubLevel);

                // research data
                GameEngine.Instance.World.setResearchData(returnData.researchData);
                InterfaceMgr.Instance.researchDataChanged(returnData.researchData);

                GameEngine.Instance.World.setPoints(returnData.currentPoints);

                // force a recalc of crown generation
                GameEngine.Instance.World.LastUpdatedCrowns = DateTime.MinValue;

                // redo everything
                this.populateMenu(false, m_onRankUp);

                if (returnData.rankSubLevel == 0) { // received a whole rank jump
                    // Only these listed rank values are logged as major events.
                    if (returnData.rank == 3 || returnData.rank == 5 || returnData.rank == 8 || returnData.rank == 12 || returnData.rank == 15 || returnData.rank == 18 || returnData.rank == 22) {
                        Kingdoms.Unity.Helper.KingdomsAnalytics.behaviour.logMajorEvent("RANK_UP_" + returnData.rank.ToString());
                    }

                    // Only called on a whole-rank jump, never on a sub-level step.
                    checkForRatingPrompt(returnData.rank);

                }
            }
            else {
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("GENERIC_Error", "Error") + ": Rank up failed");
            }
        }

        private void checkForRatingPrompt(int newRank) {

            // PlayerPrefs.GetInt returns 0 for a missing key, so the prompt stays enabled unless
            // the key holds exactly 1.
            int defDisable = UnityEngine.PlayerPrefs.GetInt("MYSETTINGS_RatingPromptDisabled");

            if (defDisable == 1) {
                return;
            }

            // The prompt count is read here but never changed by this class.
            int promptCount = UnityEngine.PlayerPrefs.GetInt("MYSETTINGS_RatingPromptCount");

            // Each milestone allows one more prompt. For example, at rank 8 with a count of 1, the
            // second branch opens the rate-app screen; at rank 16 or above, prompting stops once
            // the count reaches 3.
            if (newRank == 5 && promptCount < 1) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_RateApp(newRank));
            }
            else if (newRank == 8 && promptCount < 2) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_RateApp(newRank));
            }
            else if (newRank >= 16 && promptCount < 3) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_RateApp(newRank));
            }

        }

        /// <summary>
        /// Set on every populateMenu call; upgradeClick checks it for null, but testClick does not.
        /// </summary>
        onRankUpDelegate m_onRankUp;
        public delegate void onRankUpDelegate(int rank, int subrank);
    }
}
