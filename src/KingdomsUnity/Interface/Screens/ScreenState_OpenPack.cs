/*
 * Reveals the cards of one opened pack. The array passed to the constructor is handed to the
 * reveal panel, which is made visible and shown over the popup background, and ignoreDXInput is
 * set for the state. ExitState hides the panel and the background again.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_OpenPack : ScreenState
    {
        private UICard[] m_cards;
        public ScreenState_OpenPack(UICard[] cards)
            : base()
        {
            m_cards = cards;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.singlePackRevealPanel.Visible = true;
            panel.singlePackRevealPanel.setCards(m_cards);
            panel.singlePackRevealPanel.show();
            ignoreDXInput = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.singlePackRevealPanel.Visible = false;
        }
    }
}
