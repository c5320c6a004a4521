/*
 * Screen state that shows the premium features as a touch-overlay popup instead of a docked menu,
 * ignoring DX input while it is open. The popup is sized to its layout's contents. A Go To Store
 * button is added only while the world has not ended and the user's card data has premiumCard 0.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_PremiumFeatures : ScreenState
    {
        public ScreenState_PremiumFeatures()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            CardData card = GameEngine.Instance.cardsManager.UserCardData;

            PremiumPopupLayout layout = new PremiumPopupLayout();
            layout.fitContents();

            TouchPopup p = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, true);
            if (!GameEngine.Instance.World.WorldEnded && card.premiumCard == 0)
            {
                p.AddButton(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(goToStore), SK.Text("Touch_GoToStore", "Go To Store"));
            }
        }

       private void goToStore()
       {
           InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store(2));
       }


        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            // Turns back on the DX input that EnterState switched off.
            ignoreDXInput = false;
        }


    }
}
