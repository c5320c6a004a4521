/*
 * Asks the player to confirm cashing in the cards in the discard pile, showing how many there are
 * and the card points they are worth. Each of the three popup buttons moves to the state given to
 * the constructor. Ok first confirms the trade through the cards manager, Cancel trade first
 * cancels it, and Not yet leaves the trade as it is. ExitState removes the popup whichever button
 * was used.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using System;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ConfirmCashIn : ScreenState
    {
        /// <summary>
        /// The state entered after any of the three buttons, supplied by whoever opened this
        /// confirmation.
        /// </summary>
        private ScreenState m_nextState;
        public ScreenState_ConfirmCashIn(ScreenState nextState)
            : base()
        {
            m_nextState = nextState;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;
            showPopup();
        }

        private void showPopup()
        {
            CSDLabel main = CSDLabel.ButtonText();
            main.Alignment = CSD_Text_Alignment.TOP_LEFT;
            main.Width = InterfaceMgr.minButtonSize.Width * 6;
            main.Height = InterfaceMgr.minButtonSize.Height;
            int numCardsInDiscard = GameEngine.Instance.cardsManager.numCardsInDiscardPile();

            main.Text = SK.Text("TOUCH_X_CardsToCashIn", "Cards to Cash In") + " : " + numCardsInDiscard + Environment.NewLine;
            // Points are five per card, so 4 cards in the discard pile show as 20 card points.
            main.Text += SK.Text("TOUCH_X_CardPoints","Card Points")+" : "+(numCardsInDiscard * 5);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(main, true);
            popup.AddButton(onAccept, SK.Text("STR_Misc_003", "Ok!"));
            popup.AddButtonAlt(onClear, SK.Text("TOUCH_X_CancelTrade", "Cancel trade"));
            popup.AddButtonAlt(onDecline, SK.Text("Touch_X_NotYet", "Not yet"));
        }
        
        private void onAccept()
        {
            GameEngine.Instance.cardsManager.confirmTrade();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
        }

        private void onDecline()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);

        }
        private void onClear()
        {
            GameEngine.Instance.cardsManager.cancelTrade();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
    }
}
