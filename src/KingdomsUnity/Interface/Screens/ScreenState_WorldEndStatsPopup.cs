/*
 * Fetches end-of-world statistics from the server and shows them in a touch popup that compares
 * the player's own figures with global ones. Entering the state shows the popup background and
 * sends the request. The reply callback stores the result in m_stats and only then builds the
 * layout, so the layout never reads stats before they arrive. A failed reply goes through the same
 * exit path as the Close button. Each row is a WorldEndStatLabel whose columns line up with X
 * positions at 40% and 70% of the popup width, and exiting the state hides both the background and
 * the popup.
 */
using System;
using System.Drawing;
using Kingdoms;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    /// <summary>
    /// The popup is not built in EnterState but later, when the server reply arrives; ExitState
    /// tears down whatever was shown.
    /// </summary>
    class ScreenState_WorldEndStatsPopup : ScreenState
    {
        /// <summary>
        /// Holds the last successful reply. getEndOfWorldStatsCallback writes it just before
        /// showStatsPopup reads it, and nothing clears it on exit.
        /// </summary>
        EndOfTheWorldStats_ReturnType m_stats;

        public ScreenState_WorldEndStatsPopup()
            : base()
        {
            
        }
        
        public override void EnterState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // The request is sent on every entry, so re-entering the state fetches the figures
            // again rather than reusing m_stats.
            getEndOfWorldStats();
        }
        
        public override void ExitState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            // Runs even when the request failed and no popup was ever built.
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Builds the popup as a vertical stack in which each element's Y comes from the Bottom of
        /// the element above it. Inserting or reordering a row therefore means re-chaining the Y of
        /// the row that follows.
        /// </summary>
        void showStatsPopup()
        {
            CSDControl mainControl = new CSDControl();
            mainControl.Width = 750 * InterfaceMgr.UIScale;

            // These column anchors are shared by the two column headers and every stat row. At a
            // scale of 1 the width is 750, giving 300 for own stats and 525 for global stats.
            int ownStatsXPos = (int)(mainControl.Width * 0.4f);
            int globalStatsXPos = (int)(mainControl.Width * 0.7f);

            CSDLabel header = CSDLabel.HeaderText();
            header.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            header.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
            header.SetColor(AssetLoader.styleManager.LightTextColor());
            header.Text = SK.Text("TOUCH_Z_EndWorldStats", "End of the World Stats");
            header.Width = mainControl.Width;
            // The height comes from the measured text, so the next row starts directly below the
            // header.
            header.Height = header.TextSize.Height;
            mainControl.addControl(header);

            // The elapsed time runs from the world's start date to the end time reported by the
            // server.
            TimeSpan ts = m_stats.globalData.endTime - GameEngine.Instance.World.m_worldStartDate;
            // The cast truncates, so 12.9 elapsed days is shown as day 12.
            int day = (int)ts.TotalDays;

            CSDLabel timesLbl = CSDLabel.LabelText();
            timesLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            timesLbl.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale);
            timesLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            // The text holds two lines: the day number, then endTime as a short clock time.
            timesLbl.Text = SK.Text("EOW_WorldEnded", "World Ended on Day") + ": " + day + "\n" + SK.Text("EOW_AtTime", "At Time") + " : " + m_stats.globalData.endTime.ToShortTimeString();
            // The width is capped at the own-stats X so this text stays clear of the column
            // headers on the same row.
            timesLbl.Width = ownStatsXPos;
            timesLbl.Height = timesLbl.TextSize.Height;
            timesLbl.Y = header.Rectangle.Bottom + InterfaceMgr.padding * 2;
            mainControl.addControl(timesLbl);

            CSDLabel ownStatsLbl = CSDLabel.ButtonText();
            ownStatsLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            ownStatsLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale);
            ownStatsLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            ownStatsLbl.Text = SK.Text("TOUCH_Z_YourStats", "Your Stats");
            ownStatsLbl.Width = (int)(mainControl.Width * 0.3f);
            // The header borrows the two-line times label's height, so it is vertically centred
            // against that block.
            ownStatsLbl.Height = timesLbl.Height;
            // This uses the same Y as the times label, so both column headers sit on the row
            // beside the end-time text.
            ownStatsLbl.Position = new Point(ownStatsXPos, header.Rectangle.Bottom + InterfaceMgr.padding * 2);
            mainControl.addControl(ownStatsLbl);

            CSDLabel globalStatsLbl = CSDLabel.ButtonText();
            globalStatsLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            globalStatsLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale);
            globalStatsLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            globalStatsLbl.Text = SK.Text("TOUCH_Z_GlobalStats", "Global Stats");
            globalStatsLbl.Width = (int)(mainControl.Width * 0.3f);
            globalStatsLbl.Height = timesLbl.Height;
            globalStatsLbl.Position = new Point(globalStatsXPos, header.Rectangle.Bottom + InterfaceMgr.padding * 2);
            mainControl.addControl(globalStatsLbl);

            CSDImage line = new CSDImage();
            line.Image = (UnityImage)GFXLibrary.panel_black_mid_mid;
            line.SetColor(ARGBColors.Gold);
            line.Width = mainControl.Width;
            // The gold separator sits under the times label, whose height the column headers also
            // share.
            line.Y = timesLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(line);

            // Each row receives the full width and both column X positions and lays out its own
            // columns.
            WorldEndStatLabel attacksStatLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_attacks", "Battles Fought"), m_stats.yourData.numAttacks, m_stats.globalData.numAttacks, mainControl.Width, ownStatsXPos, globalStatsXPos);
            attacksStatLbl.Y = line.Rectangle.Bottom + InterfaceMgr.border * 2;
            mainControl.addControl(attacksStatLbl);

            WorldEndStatLabel scoutStatLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_scouts", "Scouts Sent"), m_stats.yourData.numScouts, m_stats.globalData.numScouts, mainControl.Width, ownStatsXPos, globalStatsXPos);
            scoutStatLbl.Y = attacksStatLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(scoutStatLbl);

            WorldEndStatLabel gloryStatLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_glory", "Glory Gained"), m_stats.yourData.gloryGained, m_stats.globalData.gloryGained, mainControl.Width, ownStatsXPos, globalStatsXPos);
            gloryStatLbl.Y = scoutStatLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(gloryStatLbl);

            WorldEndStatLabel numCapturedLbl = new WorldEndStatLabel(SK.Text("Stats_Villages_Captured", "Villages Captured"), m_stats.yourData.numCaptures, m_stats.globalData.numCaptures, mainControl.Width, ownStatsXPos, globalStatsXPos);
            numCapturedLbl.Y = gloryStatLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(numCapturedLbl);

            WorldEndStatLabel numRazedLbl = new WorldEndStatLabel(SK.Text("Stats_Villages_Razed", "Villages Razed"), m_stats.yourData.numRazes, m_stats.globalData.numRazes, mainControl.Width, ownStatsXPos, globalStatsXPos);
            numRazedLbl.Y = numCapturedLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(numRazedLbl);

            // Pillage figures are multiplied by 500 and truncated to long before display, so 3 is
            // shown as 1,500.
            WorldEndStatLabel pillagedLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_Pillaged", "Goods Pillaged"), (long)(m_stats.yourData.numGoodsPillaged * 500.0), (long)(m_stats.globalData.numGoodsPillaged * 500.0), mainControl.Width, ownStatsXPos, globalStatsXPos);
            pillagedLbl.Y = numRazedLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(pillagedLbl);

            WorldEndStatLabel ransackedLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_ransacked", "Buildings Ransacked"), m_stats.yourData.numBuildingsRansacked, m_stats.globalData.numBuildingsRansacked, mainControl.Width, ownStatsXPos, globalStatsXPos);
            ransackedLbl.Y = pillagedLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(ransackedLbl);

            WorldEndStatLabel aiLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_AITroops", "AI Troops Killed"), m_stats.yourData.numAITroopsKilled, m_stats.globalData.numAITroopsKilled, mainControl.Width, ownStatsXPos, globalStatsXPos);
            aiLbl.Y = ransackedLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(aiLbl);

            WorldEndStatLabel banditLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_bandits", "Bandits Killed"), m_stats.yourData.numBanditsKilled, m_stats.globalData.numBanditsKilled, mainControl.Width, ownStatsXPos, globalStatsXPos);
            banditLbl.Y = aiLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(banditLbl);

            WorldEndStatLabel wolfLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_wolves", "Wolves Killed"), m_stats.yourData.numWolvesKilled, m_stats.globalData.numWolvesKilled, mainControl.Width, ownStatsXPos, globalStatsXPos);
            wolfLbl.Y = banditLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(wolfLbl);

            WorldEndStatLabel transferLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_transfers", "Supply Carts Sent"), m_stats.yourData.numMarketTransfers, m_stats.globalData.numMarketTransfers, mainControl.Width, ownStatsXPos, globalStatsXPos);
            transferLbl.Y = wolfLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(transferLbl);

            WorldEndStatLabel tradesLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_trades", "Market Trades"), m_stats.yourData.numTradesSent, m_stats.globalData.numTradesSent, mainControl.Width, ownStatsXPos, globalStatsXPos);
            tradesLbl.Y = transferLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(tradesLbl);

            WorldEndStatLabel stashesLbl = new WorldEndStatLabel(SK.Text("EOW_Stats_stashes", "Stashes Uncovered"), m_stats.yourData.numStashesUncovered, m_stats.globalData.numStashesUncovered, mainControl.Width, ownStatsXPos, globalStatsXPos);
            stashesLbl.Y = tradesLbl.Rectangle.Bottom + InterfaceMgr.border;
            mainControl.addControl(stashesLbl);

            // The popup height ends exactly at the last row's bottom, with no padding under it.
            mainControl.Height = stashesLbl.Rectangle.Bottom;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(mainControl, true);
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_Close", "Close"));
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.addBorder(ARGBColors.Gold);
            // With the built-in close button hidden, the added Close button is the explicit way
            // out, and it goes through closePopup.
            popup.hideCloseButton();
        }

        /// <summary>
        /// Both the Close button and a failed request leave through here. TapOutOfMenu is called
        /// instead of hiding the popup directly; the hiding itself lives in ExitState.
        /// </summary>
        void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        void getEndOfWorldStats()
        {
            // The callback is registered before the request is sent, so the reply is routed to
            // this instance's handler.
            RemoteServices.Instance.set_EndOfTheWorldStats_UserCallBack(getEndOfWorldStatsCallback);
            RemoteServices.Instance.EndOfTheWorldStats();
        }

        void getEndOfWorldStatsCallback(EndOfTheWorldStats_ReturnType returnData)
        {
            // On failure no popup is built, and m_stats keeps whatever value it held before.
            if (returnData.Success)
            {
                m_stats = returnData;
                showStatsPopup();
            }
            else
            {
                closePopup();
            }
        }
    }

    /// <summary>
    /// One stats row made of three side-by-side labels: the stat name, the player's value and the
    /// global value.
    /// </summary>
    class WorldEndStatLabel : CSDControl
    {
        CSDLabel nameLbl;
        CSDLabel ownLbl;
        CSDLabel globalLbl;

        /// <summary>
        /// The columns are chained left to right. The name label is ownStatsXPos wide, the own
        /// value starts at the name's Right, and the global value starts at the own value's Right.
        /// With width 750 and ownStatsXPos 300, the columns span 0–300, 300–525 and 525–750. This
        /// matches the header anchor at 70% without the constructor reading globalStatsXPos.
        /// </summary>
        public WorldEndStatLabel(string statName, long ownStat, long globalStat, int width, int ownStatsXPos, int globalStatsXPos)
        {
            nameLbl = CSDLabel.LabelText();
            nameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            // The name is bold and both values are italic at the same size.
            nameLbl.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Bold);
            nameLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            nameLbl.Text = statName;
            nameLbl.Width = ownStatsXPos;
            nameLbl.Height = nameLbl.TextSize.Height;
            addControl(nameLbl);
            
            ownLbl = CSDLabel.LabelText();
            ownLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            ownLbl.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Italic);
            ownLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            // The "N" format with the game's NumberFormatInfo adds digit grouping, so large totals
            // are shown with separators.
            ownLbl.Text = ownStat.ToString("N", GameEngine.NFI);
            ownLbl.Width = (int)(width * 0.3f);
            ownLbl.Height = ownLbl.TextSize.Height;
            ownLbl.X = nameLbl.Rectangle.Right;
            addControl(ownLbl);
            
            globalLbl = CSDLabel.LabelText();
            globalLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            globalLbl.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Italic);
            globalLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            globalLbl.Text = globalStat.ToString("N", GameEngine.NFI);
            globalLbl.Width = (int)(width * 0.3f);
            globalLbl.Height = globalLbl.TextSize.Height;
            globalLbl.X = ownLbl.Rectangle.Right;
            addControl(globalLbl);

            // The row height comes from the name label alone, and the caller stacks the next row
            // using this height.
            Size = new Size(width, nameLbl.Height);
        }
    }
}
