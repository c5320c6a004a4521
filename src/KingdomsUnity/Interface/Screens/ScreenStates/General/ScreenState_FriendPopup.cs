/*
 * Shows a welcome or reward popup about friend invitations, built when the state is entered and
 * closed with its OK button. The constructor picks the variant. A player who signed up through an
 * invitation sees a welcome that names the first username as the inviter. An inviter sees which
 * friends have joined, plus the crown-matching reward text. showPopup composes the title and body
 * strings, then lays out a crowns image, title, gold divider and body inside a fixed-width control
 * handed to the overlay popup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_FriendPopup : ScreenState
    {
        private List<string> m_friendUsernames;
        private bool m_isNewPlayer;

        /// <summary>
        /// args holds the friend usernames. The new-player variant reads the first entry, so at
        /// least one must be passed for it.
        /// </summary>
        public ScreenState_FriendPopup(bool hasSignedUpViaInvitation, params string[] args)
        {
            this.m_isNewPlayer = hasSignedUpViaInvitation;
            this.m_friendUsernames = args.ToList();
        }

        /// <summary>
        /// Dims the background and blocks DirectX input and escape while shown. ExitState restores
        /// all three and hides the overlay popup.
        /// </summary>
        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            this.ignoreDXInput = true;
            this.ignoreEscape = true;
            this.showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            this.ignoreDXInput = false;
            this.ignoreEscape = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void showPopup()
        {
            string text = string.Empty;
            string str2 = string.Empty;

            if (this.m_isNewPlayer)
            {
                text = this.m_friendUsernames[0] + " " + SK.Text("TOUCH_Z_Invitee_Title", "welcomes you to the game!");
                str2 =
                    SK.Text("TOUCH_Z_Invitee_Descr",
                            "With your generosity, your friend will receive the same amount of crowns you get on your first purchase!");
            }
            else
            {
                // The title and the list heading switch to plural when more than one username was
                // passed.
                if (this.m_friendUsernames.Count > 1)
                {
                    text = SK.Text("TOUCH_Z_Inviter_Title1", "Your friends have joined!");
                }
                else
                {
                    text = SK.Text("TOUCH_Z_Inviter_Title2", "Your friend has joined!");
                }

                str2 =
                    SK.Text("TOUCH_Z_FriendInviteReward",
                            "We will match each friend's first purchase of crowns up to the value of $99.99! That's up to 1900 crowns free!");

                str2 += "\n\n";

                // With several friends the heading is followed by a line break, while a single
                // name stays on the heading's line.
                if (this.m_friendUsernames.Count > 1)
                {
                    str2 += "<b>" + SK.Text("TOUCH_Z_NewFriends", "New Friends") + ": </b>\n";
                }
                else
                {
                    str2 += "<b>" + SK.Text("TOUCH_Z_NewFriend", "New Friend") + ": </b>";
                }

                // Puts " ; " between names and none after the last: A, B, C gives A ; B ; C.
                for (int i = 0; i < this.m_friendUsernames.Count; i++)
                {
                    str2 += this.m_friendUsernames[i];
                    if(i+1 < this.m_friendUsernames.Count)
                    {
                        str2 += " ; ";
                    }
                }
            }

            CSDControl popup = new CSDControl();
            popup.Width = 650 * InterfaceMgr.UIScale;

            CSDImage img = new CSDImage();
            img.Image = GFXLibrary.store_buy_crowns_7;
            img.Size = new System.Drawing.Size(popup.Width / 3, popup.Width / 3);
            // The crowns image is a square a third of the popup width, placed in the top-right
            // corner with its upper half above the popup's top edge.
            img.Position = new System.Drawing.Point(popup.Width - img.Width, -img.Height/2);
            popup.addControl(img);

            CSDLabel label = CSDLabel.HeaderText();
            label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            label.SetColor(AssetLoader.styleManager.LightTextColor());
            label.Text = text;
            // The title fills the space left of the image and is fitted to one row. It sits so its
            // bottom is one label height above the image's bottom.
            label.Width = img.Rectangle.Left;
            label.FitTextOnRow();
            label.Height = label.TextSize.Height;
            label.Y = img.Rectangle.Bottom - label.Height * 2;

            popup.addControl(label);

            CSDImage image = new CSDImage();
            image.Image = GFXLibrary.panel_black_mid_mid;
            image.SetColor(ARGBColors.Gold);
            image.Width = popup.Width;
            // Only the divider's height is scaled, since its width already spans the popup.
            image.Height *= InterfaceMgr.UIScale;
            image.Y = label.Rectangle.Bottom + InterfaceMgr.border;
            popup.addControl(image);

            //now put down the tooltip:
            CSDLabel tooltipText = CSDLabel.ButtonText();
            tooltipText.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            tooltipText.SetColor(AssetLoader.styleManager.LightTextColor());
            tooltipText.Text = str2;
            tooltipText.Width = popup.Width;
            tooltipText.Height = tooltipText.TextSize.Height;
            tooltipText.Position = new System.Drawing.Point(0, image.Rectangle.Bottom + InterfaceMgr.padding * 2);
            popup.addControl(tooltipText);

            popup.Height = tooltipText.Rectangle.Bottom + InterfaceMgr.padding;

            var touchPopup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, false);
            touchPopup.SetColor(AssetLoader.styleManager.DarkTextColor());
            touchPopup.addBorder(ARGBColors.Gold);

            touchPopup.AddButton(closePopup, SK.Text("GENERIC_OK", "OK"));
            touchPopup.hideCloseButton();
        }
    
        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }

}
