/*
 * Screen state that opens the mail drafting menu, with the branch chosen by the MailManager mail
 * type given to its constructor. Each constructor fills only the fields its type needs: recipient
 * names for SENDTO, a thread ID for FORWARD and REPLY, and a proclamation type and area for
 * PROCLAMATION. The NORMAL and fallback branches work on MailManager's shared CurrentDraft, so
 * that draft outlives this state. EnterState picks the branch, PerFrameUpdate drives the menu, and
 * ExitState hides it and closes any popover.
 */
using System.Collections.Generic;
using Kingdoms;
namespace KingdomsUnity.Interface.Screens
{
    internal class ScreenState_DraftMail : ScreenState
    {
        /// <summary>
        /// Names added to the draft on entry; the list stays empty unless a SENDTO constructor
        /// filled it.
        /// </summary>
        private List<string> mailTo = new List<string>();
        public MailManager.MailType type;
        /// <summary>
        /// These stay -1 unless the proclamation constructor set them, and only the PROCLAMATION
        /// branch reads them.
        /// </summary>
        private int proclamationType = -1;
        private int proclamationArea = -1;

        /// <summary>
        /// Read only by the FORWARD and REPLY branches; it is -1 when the caller passes no thread.
        /// </summary>
        private long m_threadID = -1;
        public ScreenState_DraftMail(MailManager.MailType mailType, long threadID = -1)
        {
            m_threadID = threadID;
            type = mailType;
        }
        public ScreenState_DraftMail()
        {
            type = MailManager.MailType.NORMAL;
        }
        public ScreenState_DraftMail(string userName)
        {
            type = MailManager.MailType.SENDTO;
            mailTo = new List<string>();
            mailTo.Add(userName);
        }

        public ScreenState_DraftMail(string[] userNames)
        {
            type = MailManager.MailType.SENDTO;
            mailTo = new List<string>(userNames);
        }

        public ScreenState_DraftMail(string subject, string[] userNames)
        {
            type = MailManager.MailType.SENDTO;
            mailTo = new List<string>(userNames);
            // The subject goes into the shared draft at construction, before EnterState. The
            // SENDTO branch keeps it because that branch does not clear the draft.
            MailManager.Instance.CurrentDraft.Subject = subject;
        }

        public ScreenState_DraftMail(int mailType, int areaID)
        {
            type = MailManager.MailType.PROCLAMATION;
            proclamationType = mailType;
            proclamationArea = areaID;
        }


        public override void EnterState(TouchInterfacePanel panel)
        {
            if (type == MailManager.MailType.PROCLAMATION)
            {
                panel.draftMailMenu.SendProclamation(proclamationType, proclamationArea);
            }
            else if (type == MailManager.MailType.NORMAL)
            {
                // A NORMAL entry starts from an empty draft and recipient list, then adds mailTo,
                // which is empty for the constructors that take a NORMAL type.
                MailManager.Instance.CurrentDraft.ClearDraftMail();
                MailManager.Instance.CurrentDraft.Recipients.ClearRecipients();
                foreach (string mailToName in mailTo)
                {
                    MailManager.Instance.CurrentDraft.Recipients.AddRecipient(mailToName);
                }
                panel.draftMailMenu.ContinueDraftMail();
                // Coming back from the recipient search continues this draft instead of wiping it.
                type = MailManager.MailType.SENDTO;
            }
            else if (type == MailManager.MailType.FORWARD)
            {
                panel.draftMailMenu.forwardMail(m_threadID);
            }
            else if (type == MailManager.MailType.REPLY)
            {
                panel.draftMailMenu.replyToMail(m_threadID);
            }
            else
            {
                // SENDTO falls through here, keeping whatever the shared draft already holds and
                // adding the names it was opened for.
                foreach (string mailToName in mailTo)
                {
                    MailManager.Instance.CurrentDraft.Recipients.AddRecipient(mailToName);
                }
                panel.draftMailMenu.ContinueDraftMail();
            }

            enableDockedMenu(panel.draftMailMenu, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.draftMailMenu.Hide();
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }

        /// <summary>
        /// Passes every per-frame update on to the draft menu.
        /// </summary>
        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            panel.draftMailMenu.Update();
        }
    }
}
