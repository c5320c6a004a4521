/*
 * Shows a connection-error popup whose only action is a Retry button. Entering the state shows the
 * dimmed popup background, suppresses DX input and Escape, and builds the popup. Exiting clears
 * those flags and hides the overlay popup. Retry leaves the menu, forces a logout and switches the
 * touch interface to the login box state, so the player recovers by logging in again.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_ConnectionErrorPopup : ScreenState
    {
        public ScreenState_ConnectionErrorPopup()
            : base()
        {

        }

        /// <summary>
        /// Escape is ignored along with DX input, and showPopup hides the close button, so Retry is
        /// the only way out of this popup.
        /// </summary>
        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            ignoreEscape = true;
            showPopup();
        }

        /// <summary>
        /// Undoes each flag that EnterState set and hides the overlay popup, so the next state
        /// starts with input enabled and no popup left on screen.
        /// </summary>
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            ignoreEscape = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Stacks the content top to bottom in a panel 350 units wide, scaled by UIScale: the
        /// title, then the message two paddings below it, then the Retry button. The panel height
        /// is fixed at the message's bottom before the button is added. The button is then placed
        /// one padding below that height and centred horizontally. For example, with UIScale 1 and
        /// a button width W, the button's x is 175 - W/2.
        /// </summary>
        private void showPopup()
        {
            CSDControl main_panel = new CSDControl();
            main_panel.Width = 350 * InterfaceMgr.UIScale;

            CSDLabel title = CSDLabel.HeaderText();
            title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            title.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            title.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            title.Text = SK.Text("GENERIC_Connection_Error", "Connection Error");
            title.Width = main_panel.Width;
            title.FitTextOnRow();
            // The height is read after FitTextOnRow, so it reflects the fitted title text.
            title.Height = title.TextSize.Height;
            main_panel.addControl(title, -1);

            CSDLabel message = CSDLabel.LabelText();
            message.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            message.Font = FontManager.GetFont("Arial", 17.5f * InterfaceMgr.UIScale, FontStyle.Italic);
            message.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            message.Text = SK.Text("TOUCH_Z_ConnectionErrorMessage", "Please check your internet connection and try again.");
            message.Width = main_panel.Width;
            message.Height = message.TextSize.Height;
            // The message's y comes from the title's bottom edge, so the title must be sized
            // before this line.
            message.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding * 2);
            main_panel.addControl(message, -1);

            main_panel.Height = message.Rectangle.Bottom;

            CSDButton retry_button = CSDButton.StandardButton(InterfaceMgr.minButtonSize.Width * 3);
            retry_button.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
            retry_button.Text.Text = SK.Text("TOUHC_Z_Retry", "Retry");
            retry_button.Position = new Point(main_panel.Width / 2 - retry_button.Width / 2, main_panel.Height + InterfaceMgr.padding);
            retry_button.setClickDelegate(retry);
            main_panel.addControl(retry_button, -1);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(main_panel, false);
            popup.hideCloseButton();
        }

        /// <summary>
        /// Runs from the Retry button. It closes the menu, forces a logout, and only then makes the
        /// login box the active state.
        /// </summary>
        private void retry()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            GameEngine.Instance.forceLogout();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
        }
    }
}
