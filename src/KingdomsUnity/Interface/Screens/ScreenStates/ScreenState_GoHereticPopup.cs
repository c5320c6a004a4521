/*
 * Runs a two-step confirmation in a popup for joining the heretic faction. The first tap on Go
 * Heretic rewrites the warning and swaps the button's handler. Only the second tap disables both
 * buttons, blocks escape and sends the request. The reply callback clears the escape block; on
 * success it stores the new faction data and replaces the popup with a closing message and an OK
 * button that leaves the menu.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System;
using System.Drawing;
using System.Windows.Forms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    class ScreenState_GoHereticPopup : ScreenState
    {
        /// <summary>
        /// Holds the current popup: first the confirmation, later the result message.
        /// </summary>
        private TouchPopup popup;

        public ScreenState_GoHereticPopup() {
            
        }

        #region ScreenState Members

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
        }



        #endregion

        #region Layout for Errors
        private void showPopup() {
            CSDControl c = new CSDControl();
            // Only the width is fixed here. The height is set after the labels are laid out, to
            // the bottom of the info label.
            c.Width = 500 * InterfaceMgr.UIScale;

            CSDLabel title = CSDLabel.HeaderText();
            title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            title.SetColor(AssetLoader.styleManager.LightTextColor());
            title.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
            title.Text = SK.Text("FactionsSidebar_Heretic","Go Heretic!");
            title.Width = c.Width;
            title.Height = title.TextSize.Height;
            c.addControl(title);
            
            CSDLabel info_label = CSDLabel.ButtonText();
            info_label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            info_label.SetColor(AssetLoader.styleManager.LightTextColor());
            info_label.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Italic);
            info_label.Text = SK.Text("FactionsPanel_go_heretic_1a", "Beware, going 'Heretic' will put you in the Wolfs faction. He will not let you leave, ever!") + Environment.NewLine + Environment.NewLine;
            info_label.Text += SK.Text("FactionsPanel_go_heretic_1b", "You will win no prizes and not be permitted to attack the wolf or his allies, only his enemies. Consider this choice carefully, it is a hard and lonely road to take.");
            info_label.Width = c.Width;
            info_label.Height = info_label.TextSize.Height;
            info_label.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
            c.addControl(info_label);
            c.Height = info_label.Rectangle.Bottom;            

            popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(c, true);
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.addBorder(ARGBColors.Gold);
            popup.hideCloseButton();

            // Stay Free leaves the menu through TapOutOfMenu at either step, until the second Go
            // tap disables it.
            CSDButton cancelBtn = popup.AddButtonAlt(() => {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }, SK.Text("FactionsSidebar_StayFree", "Stay Free"));
            
            CSDButton goBtn = popup.AddButtonDelete(null, SK.Text("FactionsSidebar_Heretic", "Go Heretic!"));
            // The first tap only rewrites the warning and installs the real handler, so committing
            // takes two taps on the same button.
            goBtn.setClickDelegate(()=>
            {
                info_label.Text = SK.Text("FactionsPanel_go_heretic_2a", "Are you really sure you want to do this?") + Environment.NewLine + Environment.NewLine;
                info_label.Text += SK.Text("FactionsPanel_go_heretic_2b", "This is your last chance, clicking 'Go Heretic' again, will permanently put you in the clutches of the wolf");

                goBtn.setClickDelegate(() =>
                {
                    // Both buttons are disabled and escape is blocked while the request is
                    // pending; GoHereticCallback clears ignoreEscape. The callback is registered
                    // before the request is sent, so it is in place before any reply.
                    goBtn.Enabled = false;
                    cancelBtn.Enabled = false;
                    this.ignoreEscape = true;
                    RemoteServices.Instance.set_FactionApplicationProcessing_UserCallBack(GoHereticCallback);
                    RemoteServices.Instance.FactionApplicationGoHeretic();
                });
            });
        }


        private void GoHereticCallback(FactionApplicationProcessing_ReturnType returnData)
        {
            ignoreEscape = false;
            // Only a successful reply with a member list changes anything besides ignoreEscape.
            // The world's faction members and own faction are replaced before the popup changes.
            if (returnData.Success && returnData.members != null)
            {
                GameEngine.Instance.World.FactionMembers = returnData.members;
                GameEngine.Instance.World.YourFaction = returnData.yourFaction;

                CSDLabel msg_label = CSDLabel.LabelText();                
                msg_label.SetColor(AssetLoader.styleManager.LightTextColor());
                msg_label.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Italic);
                msg_label.Text = SK.Text("FactionsPanel_go_heretic_3b", "You are now in the service of the Wolf, good hunting..");
                msg_label.Width = 250 * InterfaceMgr.UIScale;
                msg_label.Height = msg_label.TextSize.Height;

                // All popups, including the confirmation, are hidden before the message popup is
                // shown. Its OK button leaves the menu.
                InterfaceMgr.Instance.getTouchOverlay().HideAllPopups();
                popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(msg_label, true);
                popup.SetColor(AssetLoader.styleManager.DarkTextColor());
                popup.hideCloseButton();
                popup.AddButtonAlt(() => {
                    InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                }, SK.Text("GENERIC_OK","OK"));
            }
        }
        #endregion

    }
}
