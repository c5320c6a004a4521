/*
 * Shows the panel's tutorial character with the label passed to the constructor for as long as
 * this state is active. Leaving hides the character and closes any popover through InterfaceMgr.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_HelpPopup : ScreenState
    {
        private string m_label;

        public ScreenState_HelpPopup(string label)
        {
            m_label = label;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.showTutorialGuy(m_label);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.hideTutorialGuy();
            InterfaceMgr.Instance.closePopover();

        }

    }
}
