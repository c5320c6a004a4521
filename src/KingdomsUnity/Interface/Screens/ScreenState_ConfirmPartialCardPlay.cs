/*
 * Shows a message supplied by the caller asking whether to play a card. On Ok it plays the stored
 * card definition on the player's selected village, with the play-card sound. Both Ok and Cancel
 * leave through TapOutOfMenu, and ExitState removes the popup.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ConfirmPartialCardPlay : ScreenState
    {
        private string m_message;
        private CardTypes.CardDefinition m_def;
        public ScreenState_ConfirmPartialCardPlay(string message, CardTypes.CardDefinition def)
            : base()
        {
            m_def = def;
            m_message = message;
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
            main.Width = InterfaceMgr.minButtonSize.Width*6;
            // Three button rows is only a starting height; once the message is set, the label is
            // resized to its measured text height, so a long message makes the popup taller.
            main.Height = InterfaceMgr.minButtonSize.Height*3;
            int numCardsInDiscard = GameEngine.Instance.cardsManager.numCardsInDiscardPile();
            
            main.Text = m_message ;
            main.Height = main.TextSize.Height;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(main, true);
            popup.AddButton(onAccept, SK.Text("STR_Misc_003", "Ok!"));
            popup.AddButtonAlt(onDecline, SK.Text("GENERIC_Cancel", "Cancel"));
        }
        
        /// <summary>
        /// Plays the card on whichever village is selected when Ok is tapped, not the one selected
        /// when this state was created, then closes the menu.
        /// </summary>
        private void onAccept()
        {
            // play it
            GameEngine.Instance.cardsManager.playCard(m_def, InterfaceMgr.Instance.OwnSelectedVillage);
            GameEngine.Instance.playInterfaceSound("PlayCardsPanel_play_card");
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void onDecline()
        {
            // act as if cancelled
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
    }
}
