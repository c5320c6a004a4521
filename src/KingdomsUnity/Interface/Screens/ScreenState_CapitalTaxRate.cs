/*
 * Shows the capital tax popup for the selected village, with three parts: the total capital tax
 * income at the current rate, a list of parish members with the amount each pays or receives, and
 * Raise/Lower buttons. EnterState builds the popup through showPopup and shows the popup
 * background. ExitState hides the popup and clears ignoreDXInput again. The raise and lower
 * handlers change the rate by one step through changeStats and rebuild only the total line. The
 * two nested comparers order a copy of the parish list so that the largest payers or the largest
 * receivers come first, depending on the sign of the rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using CommonTypes;

using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_CapitalTaxRate : ScreenState
    {
        /// <summary>
        /// Kept as a field so raiseTaxes and lowerTaxes can rewrite its text after the popup is
        /// built.
        /// </summary>
        private CSDButton totalTax = new CSDButton();
        /// <summary>
        /// Names and amounts are two labels laid over the same rectangle: this one is left-aligned
        /// with one name per line, and topPayerAmounts is right-aligned with one amount per line,
        /// so line N of each belongs to the same person.
        /// </summary>
        private CSDLabel topPayers = CSDLabel.BodyText();
        private CSDLabel topPayerAmounts = CSDLabel.BodyText();
        /// <summary>
        /// The comparers are created once and reused by showPopup each time it sorts.
        /// </summary>
        private ParishTaxComparerPositive parishTaxComparerPositive = new ParishTaxComparerPositive();
        private ParishTaxComparerNegative parishTaxComparerNegative = new ParishTaxComparerNegative();

        public ScreenState_CapitalTaxRate() { }

        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();

            panel.popupBgd.Visible = true;		
			// Set while the popup is up and cleared again in ExitState.
			ignoreDXInput = true;
        }

        private void showPopup()
        {
            // With no village loaded nothing is built; the menu is closed and no popup appears.
            if (GameEngine.Instance.Village == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            CSDControl holder = new CSDControl();

            // Header
            CSDLabel header = CSDLabel.ButtonText();
            header.Alignment = CSD_Text_Alignment.TOP_LEFT;
            header.Width = InterfaceMgr.minButtonSize.Width * 6;
            header.Text = SK.Text("TOUCH_X_Taxes", "Taxes");
            header.Height = header.TextSize.Height;	// enough to fit one line of text and no more
            holder.addControl(header);

            // Starting size comes from the header only; the height is recalculated at the end,
            // once the tax circle and the lists are placed.
            holder.Size = new Size(header.Width, header.Rectangle.Bottom);

            totalTax.SetAsWideResourceCircle(200 * InterfaceMgr.UIScale, GFXLibrary.GameResourceImage(GameResource.GOLD));
            holder.addControl(totalTax);
            totalTax.Position = new Point(0, header.Rectangle.Bottom + InterfaceMgr.padding);

            int taxRate = GameEngine.Instance.Village.m_capitalTaxRate;
            // The "\n\r" splits the circle text over two lines; e.g. a rate of 3 gives "Total tax
            // revenue (x3):" above the value from calcParishCapitalTaxIncome.
            totalTax.Text.Text = SK.Text("TOUCH_X_TotalTaxRevenue", "Total tax revenue") + " (x" + taxRate.ToString() + "):\n\r" + GameEngine.Instance.Village.calcParishCapitalTaxIncome();

            // Top Payers or Receivers
            topPayers.Position = new Point(totalTax.Rectangle.Right + InterfaceMgr.padding, totalTax.Y);
            // The lists take the width from the right of the tax circle to the holder's edge; the
            // height of 800 is only a start and is shrunk to the text height further down.
            topPayers.Size = new Size(holder.Width - topPayers.X, 800);

            topPayerAmounts.Alignment = CSD_Text_Alignment.TOP_RIGHT;
            topPayerAmounts.Position = new Point(totalTax.Rectangle.Right + InterfaceMgr.padding, totalTax.Y);
            topPayerAmounts.Size = new Size(holder.Width - topPayers.X, 800);

            // Sorting works on a copy, so the village's own m_parishPeople order is left
            // unchanged.
            List<ParishTaxCalc> parishMemberCopy = new List<ParishTaxCalc>();
            parishMemberCopy.AddRange(GameEngine.Instance.Village.m_parishPeople);

            int currentTaxRate = GameEngine.Instance.Village.m_capitalTaxRate;

            // The sign of the rate picks both the order and the title: positive sorts the largest
            // payers first, negative sorts the largest receivers first, and zero keeps the list in
            // its stored order.
            if (currentTaxRate > 0)
            {
                parishMemberCopy.Sort(parishTaxComparerPositive);
                topPayers.Text = SK.Text("VillageMapPanel_Top_Givers", "Top Tax Payers");
            }
            else if (currentTaxRate < 0)
            {
                parishMemberCopy.Sort(parishTaxComparerNegative);
                topPayers.Text = SK.Text("VillageMapPanel_Top_Receivers", "Top Receivers");
            }
            else
            {
                topPayers.Text = SK.Text("VillageMapPanel_Parish_Members", "Parish Members");
            }

            System.Globalization.NumberFormatInfo nfi = GameEngine.NFI;

            topPayers.Text += Environment.NewLine;
            // The amounts label gets one newline to match the title line of topPayers, which keeps
            // each amount level with its name.
            topPayerAmounts.Text += Environment.NewLine;

            if (GameEngine.Instance.Village.m_parishPeople != null)
            {
                foreach (ParishTaxCalc parishPerson in parishMemberCopy)
                {
                    topPayers.Text += parishPerson.userName + ": " + Environment.NewLine;

                    int taxPaid = parishPerson.tax;

                    // Under Alternate_Ruleset 1 the shown amount is doubled; e.g. a tax of -750
                    // becomes -1500 before formatting.
                    if(GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1) 
                    {
                    	taxPaid *= 2;
                    } 

                    // Only the magnitude is printed, since the title already says whether the list
                    // holds payers or receivers; -1500 is printed as 1500, formatted with "N" and
                    // GameEngine.NFI.
                    if (taxPaid >= 0)
                    {
                        topPayerAmounts.Text += taxPaid.ToString("N", nfi);
                    }
                    else
                    {
                        topPayerAmounts.Text += (-taxPaid).ToString("N", nfi);
                    }

                    topPayerAmounts.Text += Environment.NewLine;
                }
            }

            topPayers.Height = topPayers.TextSize.Height;
            topPayerAmounts.Height = topPayerAmounts.TextSize.Height;

            holder.addControl(topPayers);
            holder.addControl(topPayerAmounts);

            // The height covers whichever is taller, the tax circle or the name list.
            holder.Height = Math.Max(totalTax.Rectangle.Bottom, topPayers.Rectangle.Bottom);


            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(holder, true);

            // Only show buttons if the player is elected leader, otherwise show buttons but don't do anything
            if (InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage())
            {
                popup.AddButtonAlt(raiseTaxes, SK.Text("Touch_Raise", "Raise"));
                popup.AddButtonAlt(lowerTaxes, SK.Text("Touch_Lower", "Lower"));
            }
            else
            {
                // Non-leaders still see both buttons, but they are disabled and wired to notLeader
                // instead of the rate handlers.
                CSDButton raiseButton = popup.AddButtonAlt(notLeader, SK.Text("Touch_Raise", "Raise"));
                CSDButton lowerButton = popup.AddButtonAlt(notLeader, SK.Text("Touch_Lower", "Lower"));

                raiseButton.Enabled = false;
                lowerButton.Enabled = false;
            }
        }

        /// <summary>
        /// Lowers the rate by one step, then reads m_capitalTaxRate back to rebuild the total line;
        /// the parish lists keep the order and amounts from when the popup opened.
        /// </summary>
        private void lowerTaxes()
        {
            if (GameEngine.Instance.Village != null)
            {
                GameEngine.Instance.Village.changeStats(0, 0, 0, -1);
            }

            totalTax.Text.Text = SK.Text("VillageMapPanel_Tax_Income", "Tax Income") + " (x" + GameEngine.Instance.Village.m_capitalTaxRate.ToString() + "):\n\r" + GameEngine.Instance.Village.calcParishCapitalTaxIncome();
        }

        /// <summary>
        /// Same as lowerTaxes but passes +1 to changeStats.
        /// </summary>
        private void raiseTaxes()
        {
            if (GameEngine.Instance.Village != null)
            {
                GameEngine.Instance.Village.changeStats(0, 0, 0, 1);
            }

            totalTax.Text.Text = SK.Text("VillageMapPanel_Tax_Income", "Tax Income") + " (x" + GameEngine.Instance.Village.m_capitalTaxRate.ToString() + "):\n\r" + GameEngine.Instance.Village.calcParishCapitalTaxIncome();
        }

        /// <summary>
        /// Builds the required office name from the kind of capital OwnSelectedVillage is. The
        /// checks run region, county, province, country, and the first match wins; with no match it
        /// falls back to the plain "leader".
        /// </summary>
        private void notLeader()
        {
            string title = "leader";

            if (GameEngine.Instance.World.isRegionCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                title = SK.Text("ParishWallPanel_Steward", "Steward");
            }
            else if (GameEngine.Instance.World.isCountyCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                title = SK.Text("ParishWallPanel_Sheriff", "Sheriff");
            }
            else if (GameEngine.Instance.World.isProvinceCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                title = SK.Text("ParishWallPanel_Governor", "Governor");
            }
            else if (GameEngine.Instance.World.isCountryCapital(InterfaceMgr.Instance.OwnSelectedVillage))
            {
                title = SK.Text("ParishWallPanel_King", "King");
            }

            InterfaceMgr.Instance.showAlert(SK.Text("Touch_MustBe", "Must be") + " " + title);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            ignoreDXInput = false;

            panel.popupBgd.Visible = false;
        }

        #region PARISH SORTING
        /// <summary>
        /// Orders by tax, highest first, so the biggest payer leads; e.g. taxes 10, 40, 25 sort to
        /// 40, 25, 10. Null entries sort before all others.
        /// </summary>
        public class ParishTaxComparerPositive : IComparer<ParishTaxCalc>
        {
            public int Compare(ParishTaxCalc x, ParishTaxCalc y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }

                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                if (x.tax < y.tax)
                {
                    return 1;
                }

                if (x.tax > y.tax)
                {
                    return -1;
                }

                return 0;
            }
        }

        /// <summary>
        /// The parameters are declared as (y, x), so for non-null items this returns the reverse of
        /// ParishTaxComparerPositive: tax ascending, with the most negative (largest receiver)
        /// first. For example, -5, -30, -12 sort to -30, -12, -5. Null entries sort after all
        /// others.
        /// </summary>
        public class ParishTaxComparerNegative : IComparer<ParishTaxCalc>
        {
            public int Compare(ParishTaxCalc y, ParishTaxCalc x)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }

                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                if (x.tax < y.tax)
                {
                    return 1;
                }

                if (x.tax > y.tax)
                {
                    return -1;
                }

                return 0;
            }
        }
        #endregion
    }
}
