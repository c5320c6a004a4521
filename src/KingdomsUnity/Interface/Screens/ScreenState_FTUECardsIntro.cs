/*
 * Tutorial step that prompts the player to open the cards panel. On entry it ends tutorial stage 5
 * and shows either the village or the castle, depending on the constructor flag. It then enables
 * the cards button with a focus arrow and advisor text, and a tap on that button moves to the
 * woodsmanship card selection step. ExitState lifts the input and popup suppression and hides the
 * button, advisor, arrow and popover.
 */
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUECardsIntro : ScreenState
    {
        /// <summary>
        /// Set once at construction; false, the default, makes EnterState show the castle instead
        /// of the village.
        /// </summary>
        private bool m_ShowVillage;

        public ScreenState_FTUECardsIntro(bool showVillage = false)
        {
            m_ShowVillage = showVillage;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.FTUEAdvisors.EndFTUEStage(5);

            ignoreDXInput = true;

            if (m_ShowVillage)
                makeSureVillageIsShowing();
            else
                makeSureCastleIsShowing();

            enableControl(panel.cardsButton);
            panel.cardsButton.setClickDelegate(openCards);

            panel.showTutorialGuy(SK.Text("Touch_FTUEOpenCards", "We've received a strategy card, lets open the CARDS panel and use it now."));

            TouchResourceCircle.AllInfoPopupsDisabled = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.cardsButton.Rectangle, FocusArrow.Direction.LEFT);
        }

        private void openCards()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUESelectWoodsmanshipCard());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            TouchResourceCircle.AllInfoPopupsDisabled = false;

            panel.cardsButton.Visible = false;
            panel.hideTutorialGuy();

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

    }
}
