/*
 * Handles the moment a player's village has been lost. If they still own a village they return to
 * the normal world view, and if they were their own last attacker they go straight to picking a
 * new village. Otherwise a popup explains the cause and reassures them that nothing else is lost.
 * From the popup they either continue, which re-checks village ownership, or swap world.
 */
using System;

using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Login;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups {
    class ScreenState_VillageLost : ScreenState {
        TouchPopup m_popup;

        public ScreenState_VillageLost(int age) {
		}
		/// <summary>
		/// The three routes are checked in order, so owning a village wins even when the player was
		/// also the last attacker.
		/// </summary>
		public override void EnterState(TouchInterfacePanel panel) {
            panel.popupBgd.Visible = true;
            
            if (GameEngine.Instance.World.numVillagesOwned() > 0) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
            }
            else if (GameEngine.Instance.World.lastAttacker == RemoteServices.Instance.UserName) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickVillage()); 
            }
            else{
                showPopup();
            }
        }
		
		public override void ExitState(TouchInterfacePanel panel) {
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			panel.popupBgd.Visible = false;
		}


        /// <summary>
        /// Lays out a title naming the cause above a body of reassurance text, both eight button
        /// widths wide, and sizes the container to fit.
        /// </summary>
        void showPopup() {
            CSDControl popout = new CSDControl();

            var titleText = CSDLabel.ButtonText();
            titleText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            titleText.Width = InterfaceMgr.minButtonSize.Width * 8;
            popout.Width = titleText.Width;
            popout.addControl(titleText);
            titleText.Text = SK.Text("WorldSelect_Villages_Lost", "Your village was lost due to") + ": ";
            // An empty last-attacker name is reported as inactivity; any other name except the
            // player's own is shown in brackets after the attacker text.
            if (GameEngine.Instance.World.lastAttacker.Length == 0) {
                titleText.Text += SK.Text("WorldSelect_Inactivity", "Inactivity");
            }
            else if (GameEngine.Instance.World.lastAttacker == RemoteServices.Instance.UserName) {
                titleText.Text += SK.Text("WorldSelect_Abandoning", "You Abandoned Your Village");
            }
            else {
                titleText.Text += SK.Text("WorldSelect_Attacking_Player", "An Attacking Player")+" (" + GameEngine.Instance.World.lastAttacker + ")";
            }
            titleText.Height = titleText.TextSize.Height;
            
            var bodyText = CSDLabel.BodyText();
            // The body starts one padding gap below the title's bottom edge.
            bodyText.Position = new System.Drawing.Point(0, titleText.Rectangle.Bottom+InterfaceMgr.padding);
            bodyText.Size = new System.Drawing.Size(popout.Width, InterfaceMgr.minButtonSize.Height * 8);
            bodyText.Text = SK.Text("WorldSelect_wall_of_text1", "Losing your village is all part of the game and this is only the beginning!") + Environment.NewLine + Environment.NewLine +
                SK.Text("WorldSelect_wall_of_text2", "There are no penalties for losing a village. You have the same amount of Gold, Honour and Faith Points as before and any unused Cards, Card Packs or Premium Tokens remain in your account. Quests, Research and Achievements are all unaffected and your Rank remains the same.")  + Environment.NewLine + Environment.NewLine +
                SK.Text("WorldSelect_wall_of_text3", "With all your resources and abilities intact all that remains is for you to rebuild and rise to fight again!");
            // The body is first given a width and a height of eight button heights, then its
            // height is reset to the measured text height.
            bodyText.Height = bodyText.TextSize.Height;
            popout.addControl(bodyText);

            // The container ends where the body ends, so the popup fits the text exactly.
            popout.Height = bodyText.Rectangle.Bottom;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popout, true);
            // Without a close button the player must pick OK or Swap world.
            popup.hideCloseButton();
            popup.AddButton(confirm, SK.Text("GENERIC_OK", "OK"));
            popup.AddButtonAlt(swapWorld, SK.Text("TOUCH_X_SwapWorld", "Swap world"));
        }

        void swapWorld() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogOutOfWorld());
        }

        /// <summary>
        /// Ownership is checked again when OK is tapped: with no village the player goes on to pick
        /// one, otherwise back to the normal world view.
        /// </summary>
        void confirm() {
            if (GameEngine.Instance.World.numVillagesOwned() == 0) {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickVillage());
            }
            else {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
            }
        }
    }
}
