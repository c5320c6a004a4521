/*
 * Opens the docked mailbox menu and loads its contents on every entry. The content scroll
 * positions are reset only on the first entry, then kept on later returns. Each entry also reloads
 * the aggressive-blocking setting, the blocked list and the recipient history.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Mailbox : ScreenState
    {
        /// <summary>
        /// Public and only ever set to true here, so the reset happens at most once per instance
        /// unless other code clears it.
        /// </summary>
        public bool isReturning;

        public ScreenState_Mailbox()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            enableDockedMenu(panel.mailboxMenu, false);

            // The mailbox is loaded before the positions are reset, so the reset applies to the
            // loaded content.
            panel.mailboxMenu.LoadMailbox();

            if(!isReturning)
            {
                panel.mailboxMenu.ResetLeftContentPosition();
                panel.mailboxMenu.ResetRightContentPosition();
            }

            isReturning = true;

            // Load these so we always have the latest version
            MailManager.Instance.AggressiveBlocking = (MySettings.Int2Bool(PlayerPrefs.GetInt("MYSETTINGS_AggressiveBlocking")));
            MailManager.Instance.loadBlockedList();

            MailManager.Instance.getRecipientHistory();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.mailboxMenu.Hide();
        }
    }
}
