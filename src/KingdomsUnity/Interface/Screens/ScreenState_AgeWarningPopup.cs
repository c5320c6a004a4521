/*
 * Shows a warning for eras 4 to 7 inclusive and closes straight away for any other era. The popup
 * stacks a title, a gold underline and a message label vertically inside a container 650 scaled
 * units wide. The container's height is set from the last label so the popup fits its content. OK
 * leaves the menu, while Learn More opens an external page chosen by whether the era is 7.
 */
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;
using UnityEngine;
using CommonTypes;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_AgeWarningPopup : ScreenState
    {
        /// <summary>
        /// Era number passed in by the caller; it picks whether the popup shows, appears in the
        /// message text and selects the page opened by goToWiki.
        /// </summary>
        private int m_currentEra;

        public ScreenState_AgeWarningPopup(int currentEra)
        {
            m_currentEra = currentEra;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Example: era 3 or era 8 goes straight to closePopup without showing the background
            // or building the popup; eras 4, 5, 6 and 7 fall through.
            if (m_currentEra < 4 || m_currentEra > 7)
            {
                closePopup();
                return;
            }

            panel.popupBgd.Visible = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void showPopup()
        {
            CSDControl popupContainer = new CSDControl();
            popupContainer.Width = 650 * InterfaceMgr.UIScale;

            CSDLabel title = CSDLabel.HeaderText();
            title.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            title.SetColor(AssetLoader.styleManager.LightTextColor());
            title.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            // Text: THE FINAL ERA APPROACHES!
            title.Text = SK.Text("TOUCH_Z_EndWorldWarning_Title", "THE FINAL ERA APPROACHES") + "!";
            // Text and font are set before the size is read, because TextSize depends on both.
            title.Width = popupContainer.Width;
            title.Height = title.TextSize.Height;
            popupContainer.addControl(title);

            CSDImage titleUnderline = new CSDImage();
            titleUnderline.Image = GFXLibrary.panel_black_mid_mid;
            titleUnderline.SetColor(ARGBColors.Gold); 
            titleUnderline.Width = popupContainer.Width;
            // The underline sits one border below the title; the message label below is then
            // placed two paddings under the underline.
            titleUnderline.Y = title.Rectangle.Bottom + InterfaceMgr.border;
            popupContainer.addControl(titleUnderline);

            CSDLabel messageLabel = CSDLabel.LabelText();
            messageLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            messageLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            messageLabel.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Italic);
            // Example: for era 5 the first line reads "Current Era: 5", followed by blank lines
            // and the two translated paragraphs.
            messageLabel.Text = SK.Text("TOUCH_Z_CurrentEra", "Current Era") + ": " + m_currentEra;
            messageLabel.Text += "\n\n" + SK.Text("TOUCH_Z_WhatIsGoingToHappen", "What is going to happen?");
            messageLabel.Text += "\n\n" + SK.Text("TOUCH_Z_EndWorldWarning_Message",
                "Each game world goes through seven unique Eras which bring exciting gameplay challenges to test players' skills!" +
                "  Ultimately, the fate of the world is up to you!" +
                "  In the Final Era, Royal Towers will appear across the land. If your House can conquer and capture all the Royal Towers, "+
                "you will get to decide the destiny of the world! Will you choose to maintain the status quo or " + 
                "end the game world and collect the fabulous prizes?!");
            messageLabel.Width = popupContainer.Width;
            messageLabel.Height = messageLabel.TextSize.Height;
            messageLabel.Position = new Point(0, titleUnderline.Rectangle.Bottom + InterfaceMgr.padding * 2);
            popupContainer.addControl(messageLabel);

            // The container ends at the message label's bottom edge, so the popup is sized to the
            // stacked content.
            popupContainer.Height = messageLabel.Rectangle.Bottom;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupContainer, true); 
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.addBorder(ARGBColors.Gold);
            popup.hideCloseButton();
            // Text: OK
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_OK", "OK"));
            // Text: Learn More
            popup.AddButton(goToWiki, SK.Text("TOUCH_Z_LearnMore", "Learn More"));
        }

        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void goToWiki()
        {
            // Era 7 opens the page for the final era; eras 4 to 6 open the general eras page.
            string link = (m_currentEra == 7)
                ? "https://strongholdkingdoms.gamepedia.com/The_Final_Era"
                : "https://strongholdkingdoms.gamepedia.com/Eras";
            Application.OpenURL(link);
        }
    }
}
