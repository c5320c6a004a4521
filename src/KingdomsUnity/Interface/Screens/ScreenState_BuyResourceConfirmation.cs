/*
 * Asks the player to confirm a purchase, showing the warning text from the caller. The buy action
 * is stored as a delegate and runs only when Buy is tapped; Cancel and Buy both end by leaving the
 * menu.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_BuyResourceConfirmation : ScreenState
    {
        private string m_warningMessage;
        /// <summary>
        /// Supplied by the caller; it is never invoked unless the player taps Buy.
        /// </summary>
        private CSDControl.CSD_ClickDelegate m_buyDelegate;

        public ScreenState_BuyResourceConfirmation(string warningMessage, CSDControl.CSD_ClickDelegate buyDelegate)
        {
            m_warningMessage = warningMessage;
            m_buyDelegate = buyDelegate;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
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
            CSDLabel text = CSDLabel.ButtonText();
            text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            text.SetColor(AssetLoader.styleManager.DarkTextColor());
            text.Text = m_warningMessage;
            text.Width = 400 * InterfaceMgr.UIScale;
            // The width is fixed at 400 scaled units and the height follows from the wrapped text,
            // so long warnings produce a taller popup.
            text.Height = text.TextSize.Height;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(text, true);
            popup.hideCloseButton();
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_Cancel", "Cancel"));
            // Buy runs the stored purchase first and then leaves the menu; Cancel leaves without
            // running it.
            popup.AddButton(delegate
            {
                m_buyDelegate();
                closePopup();
            }, SK.Text("GENERIC_Buy", "Buy"));
        }

        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
