/*
 * Shows the attachment menu for the mail links passed in, docked over a visible background.
 * Leaving hides the menu and the background and closes any open popover.
 */
using System.Collections.Generic;
using UnityEngine;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;


namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ViewAttachments : ScreenState
    {
        private List<MailLink> m_Targets;

        public ScreenState_ViewAttachments(List<MailLink> targets)
        {
            m_Targets = targets;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // set the interface state
            panel.attachmentMenu.PopulateMenu(m_Targets);
            // The menu is filled with the targets before it is enabled, so it appears with its
            // content.
            enableDockedMenu(panel.attachmentMenu, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.attachmentMenu.Hide();
            panel.popupBgd.Visible = false;

            InterfaceMgr.Instance.closePopover();
        }
    }
}
