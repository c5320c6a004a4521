/*
 * Lets the player choose how much of one resource to donate, then passes the choice back to a
 * DonationTileMenu. The constructor seeds the amount with what is still needed, capped at the
 * stockpile. showPopup lays out the resource icon, the required and available totals, and an
 * editable amount field. onChange validates and clamps each edit and enables Donate only for a
 * non-zero amount. onDonate hands the resource ID and m_currentAmount, the state shared by the
 * field, the button and the donation, to the menu's btnDonate_Click and leaves the menu.
 */
using System;
using System.Linq;
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_DonateAmountPopup : ScreenState
    {
        /// <summary>
        /// These four values are copied from the constructor arguments and never refreshed here.
        /// The labels therefore show the totals as they stood when the popup was created.
        /// </summary>
        private int m_resourceID;
        private int m_amountInStockpile;
        private int m_amountDonated;
        private int m_amountNeeded;

        private DonationTileMenu m_menu;
        /// <summary>
        /// The amount that will be donated; every accepted edit clamps it to between 0 and
        /// m_amountInStockpile.
        /// </summary>
        private int m_currentAmount;

        private CSDButton m_donateButton;
        private TouchTextField m_donateAmountTextfield;

        public ScreenState_DonateAmountPopup(int resource_ID, int amountInStockpile, int amountDonated, int amountNeeded, DonationTileMenu menu)
            : base()
        {
            m_resourceID = resource_ID;
            m_amountInStockpile = amountInStockpile;
            m_amountDonated = amountDonated;
            m_amountNeeded = amountNeeded;
            m_menu = menu;
            // The amount starts at what is still needed, floored at 0. For example, needed 1000
            // and donated 400 gives 600; a stockpile of 250 then caps it to 250. If more than the
            // needed amount has been donated already, it starts at 0.
            m_currentAmount = Math.Max(0, amountNeeded - amountDonated);

            if (m_currentAmount > m_amountInStockpile)
            {
                m_currentAmount = m_amountInStockpile;
            }
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void showPopup()
        {
            CSDControl root = new CSDControl();
            // A fixed 525 by 350 area scaled by UIScale; every later size is derived from it.
            root.Size = new Size(525, 350) * InterfaceMgr.UIScale;

            CSDLabel title = CSDLabel.HeaderText();
            title.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            title.Text = SK.Text("CapitalDonate_Donate", "Donate") + " " + VillageBuildingsData.getResourceNames(m_resourceID);
            title.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            title.Size = new Size(root.Width, title.TextSize.Height);
            root.addControl(title, -1);

            CSDExtendingPanel donatePanel = new CSDExtendingPanel();
            // The panel fills the height left under the title. The rows below each take a third of
            // this height: required, available, and donation amount.
            donatePanel.Size = new Size(root.Width, root.Height - title.Height);
            donatePanel.CreateRounded();
            donatePanel.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            root.addControl(donatePanel, -1);
            donatePanel.centerHorizontally(title.Rectangle.Bottom);

            CSDImage image = new CSDImage();
            image.Image = (UnityImage)GFXLibrary.getCommodity64DSImage(m_resourceID);
            image.Size = new Size(InterfaceMgr.IconSize.Width * 2, InterfaceMgr.IconSize.Height * 2);
            // The icon's centre sits on the one-third line of the panel. For example, with a panel
            // height of 300 it is centred at y = 100, between the first two rows.
            image.Position = new Point(InterfaceMgr.border, donatePanel.Height / 3 - image.Height / 2);
            donatePanel.addControl(image, -1);

            CSDLabel requiredLabel = CSDLabel.ButtonText();
            requiredLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            requiredLabel.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            requiredLabel.Text = SK.Text("Touch_Required","Required")+": " + m_amountDonated + " / " + m_amountNeeded;
            requiredLabel.Size = new Size(donatePanel.Width - image.Width - InterfaceMgr.padding, donatePanel.Height / 3);
            requiredLabel.Position = new Point(image.Rectangle.Right + InterfaceMgr.padding, 0);
            donatePanel.addControl(requiredLabel, -1);

            CSDLabel stockpileAmount = CSDLabel.ButtonText();
            stockpileAmount.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            stockpileAmount.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            stockpileAmount.Text = SK.Text("Touch_AvailableDonation","Available for donation") + ": " + m_amountInStockpile;
            stockpileAmount.Size = new Size(donatePanel.Width - image.Width - InterfaceMgr.padding, donatePanel.Height / 3);
            stockpileAmount.Position = new Point(image.Rectangle.Right + InterfaceMgr.padding, requiredLabel.Rectangle.Bottom);
            donatePanel.addControl(stockpileAmount, -1);

            CSDLabel amountLabel = CSDLabel.ButtonText();
            amountLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            amountLabel.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            amountLabel.Text = SK.Text("TOUCH_Z_DonationAmount", "Donation amount")+":";
            // Only the height is set. The text field is positioned from this label's right edge,
            // so it follows whatever width the label has.
            amountLabel.Height = donatePanel.Height / 3;            
            amountLabel.Position = new Point(InterfaceMgr.padding, stockpileAmount.Rectangle.Bottom);
            donatePanel.addControl(amountLabel, -1);

            m_donateAmountTextfield = new TouchTextField("txtDonationAmount", onChange, m_currentAmount.ToString());
            m_donateAmountTextfield.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_donateAmountTextfield.Size = new Size(InterfaceMgr.minButtonSize.Width * 2, donatePanel.Height / 3 - InterfaceMgr.padding);
            // Vertically centres the field on the amount label: the label's top plus half its
            // height, minus half the field's height.
            m_donateAmountTextfield.Position = new Point(amountLabel.Rectangle.Right + InterfaceMgr.padding, amountLabel.Rectangle.Top + amountLabel.Height / 2 - m_donateAmountTextfield.Height / 2);
            donatePanel.addControl(m_donateAmountTextfield, -1);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(root, true);
            popup.hideCloseButton();
            m_donateButton = popup.AddButton(onDonate, SK.Text("CapitalDonate_Donate", "Donate"));
        }

        /// <summary>
        /// Empty text counts as 0. Text containing any non-digit character, or digits that
        /// Int32.TryParse cannot parse, is rejected: the field reverts to the last accepted amount,
        /// and the button is left untouched. Otherwise the amount is clamped to the stockpile and
        /// written back. For example, typing 900 with 250 available shows 250, and clearing the
        /// field shows 0.
        /// </summary>
        private void onChange(object sender, System.EventArgs args)
        {
            int proposedDonationAmount = 0;
            if (!String.IsNullOrEmpty(m_donateAmountTextfield.Text))
            {
                // The digit test rejects signs, spaces and decimal points before parsing. TryParse
                // then fails on values too large for Int32, which also reverts the field.
                if (!m_donateAmountTextfield.Text.All(Char.IsDigit) || !Int32.TryParse(m_donateAmountTextfield.Text, out proposedDonationAmount))
                {
                    m_donateAmountTextfield.Text = m_currentAmount.ToString();
                    return;
                }
            }
            proposedDonationAmount = Math.Max(0, proposedDonationAmount);
            m_currentAmount = Math.Min(proposedDonationAmount, m_amountInStockpile);
            // Writes the clamped value back, so the field always shows exactly what will be
            // donated.
            m_donateAmountTextfield.Text = m_currentAmount.ToString();
            m_donateButton.Text.Text = SK.Text("CapitalDonate_Donate", "Donate");           
            // A zero amount disables Donate, so onDonate never sends zero after an edit has
            // settled on 0.
            if (m_currentAmount == 0)
            {
                m_donateButton.Enabled = false;
            }
            else
            {
                m_donateButton.Enabled = true;
            }
        }

        /// <summary>
        /// Sends the last clamped amount rather than re-reading the text field, then closes the
        /// menu.
        /// </summary>
        private void onDonate()
        {
            m_menu.btnDonate_Click(m_resourceID, m_currentAmount);
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
