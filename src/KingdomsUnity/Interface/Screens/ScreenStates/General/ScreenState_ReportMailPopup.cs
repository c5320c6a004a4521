/*
 * Builds a mail abuse report form and sends it to the server. The popup container holds a
 * description panel on top, with five reason buttons at the lower left and a summary text field at
 * the lower right. Tapping a reason and typing both re-evaluate CanReport, which enables the
 * report button only when a reason is selected and the summary has at least 50 characters.
 * Reporting registers a result callback, sends the mail and thread IDs with the reason text and
 * summary, adds the sender to the blocked list and closes at once. A success alert appears later,
 * only if the server call succeeds.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_ReportMailPopup : ScreenState
    {
        /// <summary>
        /// Created in showPopup; selectReason and onType set its Enabled state, so the popup must
        /// be built before either can run.
        /// </summary>
        private CSDButton reportButton;
        /// <summary>
        /// Null until the first reason is tapped; afterwards it holds the highlighted button, whose
        /// text is sent as the reason.
        /// </summary>
        private CSDButton selectedReasonButton;
        /// <summary>
        /// Created in createReportSummaryPanel; CanReport reads its text, so it must exist before
        /// CanReport is evaluated.
        /// </summary>
        private TouchTextField summaryTextfield;

        private long m_mailID;
        private long m_threadID;
        private string m_username;

        public ScreenState_ReportMailPopup(long mailID, long threadID, string username)
        {
            m_mailID = mailID;
            m_threadID = threadID;
            m_username = username;
        }

        private bool CanReport
        {
            get
            {
                string selectedReason = string.Empty;
                if (selectedReasonButton != null)
                {
                    selectedReason = selectedReasonButton.Text.Text;
                }
                // Both conditions are needed: 49 characters with a reason gives false, and 50
                // characters with no reason gives false.
                return (summaryTextfield.Text.Length >= 50) && !string.IsNullOrEmpty(selectedReason);
            }
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Input and Escape are blocked while the form is open, so the only way out is through
            // the popup's own buttons; ExitState clears both.
            ignoreDXInput = true;
            ignoreEscape = true;

            panel.popupBgd.Visible = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            ignoreEscape = false;

            panel.popupBgd.Visible = false;
        }

        private void showPopup()
        {
            CSDControl popupContainer = new CSDControl();
            // Example: a 1920x1080 screen gives a 1422x800 container, and 1080 / 1.35 is exactly
            // 800.
            popupContainer.Size = new Size((int)(Screen.width / 1.35f), (int)(Screen.height / 1.35f));

            CSDExtendingPanel descrPanel = new CSDExtendingPanel();
            // Continuing the example, the description panel is 1422 wide and 800 / 2.25 = 355 high
            // after truncation.
            descrPanel.Size = new Size(popupContainer.Width, (int)(popupContainer.Height / 2.25f));
            descrPanel.CreateRounded();
            descrPanel.SetColor(AssetLoader.styleManager.DarkTextColor());
            popupContainer.addControl(descrPanel);

            CSDExtendingPanel reasonPanel = new CSDExtendingPanel();
            // One third of the width, here 1422 / 3 = 474, and the height left below the
            // description panel, minus one padding.
            reasonPanel.Size = new Size(popupContainer.Width / 3, popupContainer.Height - descrPanel.Rectangle.Bottom - InterfaceMgr.padding);
            reasonPanel.CreateRounded();
            reasonPanel.Position = new Point(0, descrPanel.Rectangle.Bottom + InterfaceMgr.padding);
            reasonPanel.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            popupContainer.addControl(reasonPanel);

            CSDExtendingPanel summaryPanel = new CSDExtendingPanel();
            // The summary panel takes the width to the right of the reason panel, minus one
            // padding gap, and the same height as the reason panel.
            summaryPanel.Size = new Size(popupContainer.Width - reasonPanel.Width - InterfaceMgr.padding,
                popupContainer.Height - descrPanel.Rectangle.Bottom - InterfaceMgr.padding);
            summaryPanel.CreateRounded();
            summaryPanel.Position = new Point(reasonPanel.Rectangle.Right + InterfaceMgr.padding, descrPanel.Rectangle.Bottom + InterfaceMgr.padding);
            summaryPanel.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            popupContainer.addControl(summaryPanel);
            
            // The panels are sized before they are filled, because each fill method lays out its
            // children from its panel's Width and Height.
            createReportDescrPanel(descrPanel);
            createReportReasonPanel(reasonPanel);
            createReportSummaryPanel(summaryPanel);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupContainer, false);
            popup.hideCloseButton();
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_Close", "Close")); 
            reportButton = popup.AddButtonDelete(reportMail, SK.Text("REPORT_ABUSE_Title", "Report Mail"));
            // Starts disabled because no reason is selected and the summary is empty.
            reportButton.Enabled = false;
        }

        private void createReportDescrPanel(CSDControl descrPanel)
        {
            CSDLabel titleLabel = CSDLabel.HeaderText();
            titleLabel.Text = SK.Text("Report_Mail_Abuse_Heading", "Report Mail Abuse");
            titleLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            titleLabel.Size = new Size(descrPanel.Width - InterfaceMgr.padding * 2, titleLabel.TextSize.Height);
            titleLabel.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
            titleLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            titleLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            descrPanel.addControl(titleLabel);

            CSDLabel adviceLabel = CSDLabel.LabelText();
            adviceLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            adviceLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            adviceLabel.Text = SK.Text("REPORT_ABUSE_Advice", "If you believe that the contents of this mail need to be investigated by the game administration, you may report it using this form. Please select a reason for doing so from the choices listed below, and provide a summary as to why you feel investigation is required. Please note that being attacked through game mechanics is not a valid reason for reporting, and use of this system for inappropriate reasons will not be tolerated.");
            adviceLabel.Text += "\n\n" + SK.Text("REPORT_ABUSE_BlockReminder", "Please note that, on sending the report, the user in question will automatically be added to your 'Blocked Users' list");
            // The advice label takes the space below the title; FitTextInSize then fits the long
            // text into that fixed box.
            adviceLabel.Size = new Size(descrPanel.Width - InterfaceMgr.padding * 2, descrPanel.Height - titleLabel.Rectangle.Bottom - InterfaceMgr.border);
            adviceLabel.Position = new Point(InterfaceMgr.padding, titleLabel.Rectangle.Bottom);
            adviceLabel.FitTextInSize();
            descrPanel.addControl(adviceLabel);
        }


        private void createReportReasonPanel(CSDControl reasonPanel)
        {
            CSDLabel label = CSDLabel.LabelText();
            label.Text = SK.Text("REPORT_ABUSE_SelectReason", "Reason for reporting:");
            label.Font = FontManager.GetFont("Arial", 17 * InterfaceMgr.UIScale, FontStyle.Regular);
            label.Size = new Size(reasonPanel.Width - InterfaceMgr.padding * 2, label.TextSize.Height);
            label.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
            label.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            reasonPanel.addControl(label);

            int buttonWidth = reasonPanel.Width - InterfaceMgr.padding;
            // Five buttons share the space below the label, with six border gaps set aside.
            // Example: panel height 435, label bottom 35, border 5 gives (435 - 35 - 30) / 5 = 74,
            // using integer division.
            int buttonHeight = (reasonPanel.Height - label.Rectangle.Bottom - InterfaceMgr.border * 6) / 5;

            CSDButton button1 = new CSDButton();
            button1.SetAsWideCircle(buttonWidth, buttonHeight);
            button1.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            button1.Text.Text = SK.Text("REPORT_ABUSE_Inappropriate", "Inappropriate Conduct");
            // All five buttons share one handler, which finds the tapped button through the
            // clicked control rather than through its own parameter.
            button1.setClickDelegate(selectReason);
            reasonPanel.addControl(button1);
            button1.centerHorizontally(label.Rectangle.Bottom);

            CSDButton button2 = new CSDButton();
            button2.SetAsWideCircle(buttonWidth, buttonHeight);
            button2.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            button2.Text.Text = SK.Text("REPORT_ABUSE_Personal", "Threats outside the game");
            button2.setClickDelegate(selectReason);
            reasonPanel.addControl(button2);
            // Each button is centred horizontally and placed one border below the previous one, so
            // the five are stacked in order.
            button2.centerHorizontally(button1.Rectangle.Bottom + InterfaceMgr.border);

            CSDButton button3 = new CSDButton();
            button3.SetAsWideCircle(buttonWidth, buttonHeight);
            button3.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            button3.Text.Text = SK.Text("REPORT_ABUSE_Spam", "Advertisements or Links");
            button3.setClickDelegate(selectReason);
            reasonPanel.addControl(button3);
            button3.centerHorizontally(button2.Rectangle.Bottom + InterfaceMgr.border);

            CSDButton button4 = new CSDButton();
            button4.SetAsWideCircle(buttonWidth, buttonHeight);
            button4.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            button4.Text.Text = SK.Text("REPORT_ABUSE_Scam", "Scam or Phishing Attempt");
            button4.setClickDelegate(selectReason);
            reasonPanel.addControl(button4);
            button4.centerHorizontally(button3.Rectangle.Bottom + InterfaceMgr.border);

            CSDButton button5 = new CSDButton();
            button5.SetAsWideCircle(buttonWidth, buttonHeight);
            button5.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            button5.Text.Text = SK.Text("REPORT_ABUSE_Proclamation", "Offensive Proclamation");
            button5.setClickDelegate(selectReason);
            reasonPanel.addControl(button5);
            button5.centerHorizontally(button4.Rectangle.Bottom + InterfaceMgr.border);
        }

        private void createReportSummaryPanel(CSDControl summaryPanel)
        {
            CSDLabel label = CSDLabel.LabelText();
            label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            label.Font = FontManager.GetFont("Arial", 17 * InterfaceMgr.UIScale, FontStyle.Regular);
            label.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            label.Text = SK.Text("REPORT_ABUSE_SummaryTitle", "Summary of the issue (minimum 50 characters):");
            label.Size = new Size(summaryPanel.Width - InterfaceMgr.padding * 2, label.TextSize.Height);
            label.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
            summaryPanel.addControl(label);

            // onType is registered as the change callback, so every edit re-checks whether
            // reporting is allowed.
            summaryTextfield = new TouchTextField("txtReportSummary", onType, string.Empty, false);
            summaryTextfield.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // The field fills the panel below its label, inset by one border on each side.
            summaryTextfield.Size = new Size(summaryPanel.Width - InterfaceMgr.border * 2, summaryPanel.Height - label.Height - InterfaceMgr.border * 2);
            summaryTextfield.Position = new Point(InterfaceMgr.border, label.Rectangle.Bottom);
            summaryPanel.addControl(summaryTextfield);
        }

        private void selectReason()
        {
            if (selectedReasonButton != null)
            {
                // The previous choice goes back to the normal colour, so only one reason is
                // highlighted. Tapping the same button again leaves it selected.
                selectedReasonButton.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            }

            // The tapped control is cast to a button; the shared handler relies on only the reason
            // buttons using it.
            selectedReasonButton = (CSDButton)CustomSelfDrawPanel.StaticClickedControl;
            selectedReasonButton.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
            reportButton.Enabled = CanReport;
        }

        private void onType(object sender, EventArgs e)
        {
            reportButton.Enabled = CanReport;
        }

        private void reportMail()
        {
            // Guards again in case the handler fires while the conditions no longer hold.
            if (!CanReport)
            {
                return;
            }

            // The callback is registered before the request is sent, so the result is delivered to
            // this popup's handler.
            RemoteServices.Instance.set_ReportMail_UserCallBack(reportMailCallback);
            // The translated button text is sent as the reason, and the summary is sent as typed.
            RemoteServices.Instance.ReportMail(m_mailID, m_threadID, selectedReasonButton.Text.Text, summaryTextfield.Text);

            // The user is blocked and the popup closes right away, without waiting for the server
            // reply.
            blockUser();
            closePopup();
        }

        private void reportMailCallback(ReportMail_ReturnType returnData) 
        {
            // A failed report shows nothing; only success raises an alert.
            if (returnData.Success)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("MailScreen_Has_Been_Reported", "This mail has been successfully reported."));
            }
        }

        private void blockUser()
        {
            List<string> blockedList = MailManager.Instance.getBlockedList();
            // Prevents duplicate entries; the list is still written back when the name was already
            // present.
            if (!blockedList.Contains(m_username))
            {
                blockedList.Add(m_username);
            }

            MailManager.Instance.updateBlockedList(blockedList);
        }

        private void closePopup()
        {
            // ExitState does not hide the popup, so it is hidden here before the menu is left.
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
