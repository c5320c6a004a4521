/*
 * Shows one card, chosen by its type number, in the docked card menu over a dimmed backdrop. The
 * card is loaded into the menu before the menu is docked. ExitState hides the menu, clears its
 * cash-in initialised flag, hides the backdrop and closes any popover.
 */
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_ViewCard : ScreenState
    {
        int m_cardType;
        public ScreenState_ViewCard(int cardType): base ()
        {
            m_cardType = cardType;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.viewCardMenu.viewCard(m_cardType);
            
            enableDockedMenu(panel.viewCardMenu,true);

            panel.popupBgd.Visible = true;
            
        }
        
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.viewCardMenu.Hide();
            panel.viewCardMenu.isCashInInitialised = false;    

            panel.popupBgd.Visible = false;   
            
            InterfaceMgr.Instance.closePopover();             
        }
    }
}
