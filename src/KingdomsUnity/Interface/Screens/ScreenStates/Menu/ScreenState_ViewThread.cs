/*
 * Opens the docked thread view and loads the thread whose ID was passed to the constructor.
 * Leaving hides the view and its background.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_ViewThread : ScreenState
    {
        private long m_threadID;

        public ScreenState_ViewThread(long threadID)
        {
            m_threadID = threadID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // The docked menu is enabled before the thread is opened, so the thread loads into a
            // menu that is already showing.
            enableDockedMenu(panel.viewThreadMenu, true);

            panel.viewThreadMenu.OpenThread(m_threadID);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.viewThreadMenu.Hide();
        }
    }
}
