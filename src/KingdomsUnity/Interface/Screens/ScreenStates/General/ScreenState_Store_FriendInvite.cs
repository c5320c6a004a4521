/*
 * Store screen for inviting a friend. Entering shows the store main menu underneath, adds a
 * background image whose tap goes back, and builds a store popup sized from the screen with an
 * invite button, crown image, title and reward text. Pressing invite replaces the popup's content
 * with a wait message, disables the background tap and escape, and asks the invite behaviour for a
 * link from the user GUID. When the link arrives, a PlayerPrefs flag is set and the state goes
 * back. ExitState hides the store menu and removes the background and the popup.
 */
using AssetLoading;
using CommonTypes;
using System;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;
using UnityEngine.Events;
using Color = UnityEngine.Color;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_Store_FriendInvite : ScreenState
    {
        /// <summary>
        /// Added to the panel by showPopup and removed by ExitState.
        /// </summary>
        TouchStorePopup m_popup;
        /// <summary>
        /// Full background whose tap calls goBack, until generateInvite swaps in an empty handler.
        /// </summary>
        CSDImage m_backgroundImg;
        Color BackgroundColor = new Color(24f/255f, 33f/255f, 38f/255f);

        public ScreenState_Store_FriendInvite()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Escape is not ignored here, so it works until an invite is requested.
            ignoreDXInput = true;

            panel.storeMenu_MainMenu.Visible = true;

            m_backgroundImg = TouchStorePopup.CreateBackgroundImg(goBack);
            panel.addControl(m_backgroundImg);
            
            showPopup(panel);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.storeMenu_MainMenu.Visible = false;
            panel.removeControl(m_backgroundImg);
            panel.removeControl(m_popup);
        }

        void showPopup(TouchInterfacePanel panel)
        {
            // The popup is the screen size divided by 2.3, so 1920×1080 gives 834×469 after
            // truncation.
            Size size = new Size((int)(Screen.width / 2.3f), (int)(Screen.height / 2.3f));

            m_popup = new TouchStorePopup(size);
            m_popup.SetColor(TouchStorePanel.Blue);
            // Gives the popup an empty click handler, so tapping it does nothing in itself.
            m_popup.setClickDelegate(delegate { });
            panel.addControl(m_popup);
            CSDButton closeButton = m_popup.AddCloseButton(goBack);

            // The invite button is half the popup's width and a third of its height.
            Size buyCrownsSize = new Size(m_popup.Width / 2, m_popup.Height / 3);
            TouchStoreButton inviteButton = m_popup.AddButton(SK.Text("TOUCH_Z_Invite", "Invite") + "!", buyCrownsSize, generateInvite);
            inviteButton.SetColor(TouchStoreButton.Blue);

            CSDImage crownImage = new CSDImage();
            crownImage.Image = GFXLibrary.store_buy_crowns_7;
            crownImage.Size = new Size((int)(m_popup.Width * 0.35f), (int)(m_popup.Width * 0.35f));
            // The crown sits just left of the close button, raised a sixth of its height above the
            // popup's top.
            crownImage.Position = new Point(closeButton.Rectangle.Left - crownImage.Width, -crownImage.Height/6);
            m_popup.addControl(crownImage);

            CSDLabel titleLbl = CSDLabel.ButtonText();
            titleLbl.Alignment = CSD_Text_Alignment.BOTTOM_LEFT;
            titleLbl.Font = FontManager.GetFont("Arial", m_popup.Height / 13, FontStyle.Regular);
            titleLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            titleLbl.Text = SK.Text("MENU_Invite_A_Friend", "Invite a Friend");
            // The title spans from the left padding to the crown's left edge and is fitted onto
            // one row.
            titleLbl.Width = crownImage.Rectangle.Left - m_popup.GetPadding().X;
            titleLbl.FitTextOnRow();
            titleLbl.Height = titleLbl.TextSize.Height;
            // The title's top is two title heights above the crown's bottom, so its bottom sits
            // one title height above that edge.
            titleLbl.Position = new Point(m_popup.GetPadding().X, crownImage.Rectangle.Bottom - titleLbl.Height * 2);
            m_popup.addControl(titleLbl);

            CSDLabel infoLbl = CSDLabel.LabelText();
            infoLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            // The info font is 75% of the title's font size.
            infoLbl.Font = FontManager.GetFont("Arial", titleLbl.FontUnityStyle.fontSize * 0.75f, FontStyle.Regular);
            infoLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            infoLbl.Text = SK.Text("TOUCH_Z_FriendInviteReward", "We will match each friend's first purchase of crowns up to the value of $99.99! That's up to 1900 crowns free!");
            infoLbl.Text += "\n\n<i><b>(" + SK.Text("TOUCH_Z_MaximumFriends", "You can have up to 30 friends") + ")</b></i>";
            infoLbl.Width = m_popup.Width - m_popup.GetPadding().X * 2;
            // The info text fills the height left below the title minus the bottom padding;
            // FitTextInSize runs only after the size and position are set.
            infoLbl.Height = m_popup.Height - titleLbl.Rectangle.Bottom - m_popup.GetPadding().Y;
            infoLbl.Position = new Point(m_popup.Width / 2 - infoLbl.Width / 2, titleLbl.Rectangle.Bottom);
            infoLbl.FitTextInSize();
            m_popup.addControl(infoLbl);
        }

        #region Communications with the server

        void generateInvite()
        {
            // Taps on the background and escape are blocked while the link is being made; goBack
            // clears these flags.
            m_backgroundImg.setClickDelegate(delegate { });
            ignoreDXInput = true;
            ignoreEscape = true;

            string labelString = SK.Text("TOUCH_Z_GeneratingInvite", "Generating an invite for your friend") + "!\n\n";
            labelString += SK.Text("TOUCH_X_PleaseWait", "Please wait") + "...";

            CSDLabel infoLbl = CSDLabel.HeaderText();
            infoLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            infoLbl.Font = FontManager.GetFont("Arial", Screen.height / 25, FontStyle.Regular);
            infoLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            infoLbl.Text = labelString;
            infoLbl.Width = infoLbl.TextSize.Width;
            infoLbl.Height = infoLbl.TextSize.Height;
            // Replaces the popup's contents with the wait label alone, then recentres the popup.
            m_popup.SetLabelOnly(infoLbl);
            m_popup.CenterPanel();
            
            // The default GUID string has four dashes, so stripping them leaves 32 hex characters.
            string userGuidString = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty);
            Program.inviteBehaviour.GenerateInvite(userGuidString, onGeneratedInviteLink);
        }

        void onGeneratedInviteLink(string inviteLink)
        {
            // Records in PlayerPrefs that an invite was generated, then leaves the screen.
            PlayerPrefs.SetInt("MYSETTINGS_QuestIAF_WaitForInvite", 1);
            goBack();
        }

        void goBack()
        {
            // Shared by the background tap, the close button and the link callback, this clears
            // both input flags before tapping out.
            ignoreDXInput = false;
            ignoreEscape = false;
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
        #endregion
    }
}
