/*
 * Drives the touch side menu for composing mail, editing the shared draft held by
 * MailManager.Instance. Each public entry point clears the menu, sets the mail type and send
 * option, and calls createMailBody to build the subject, recipients, targets and body rows. Update
 * copies the edited subject and body back into the draft and refreshes colours, counts and
 * highlights while the draft is unsent. sendMail routes by mail type to SendDraft or
 * SendProclamation, and both callbacks show the result and close the menu.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.RemoteServices;
using CommonTypes;
using Kingdoms;
using AssetLoading;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Messaging
{
	internal class DraftMailMenu : TouchSideMenu
	{
		private MailManager				mailController;
		private TouchSmallButton		sendMailButton;
		
		private EditableMailBody					bodyLine;
		private bool					recipientLimitExceeeded = false;
		
		/// <summary>
		/// Mail type and area passed through to SendProclamation. Only SendProclamation sets them.
		/// </summary>
		private int 					specialType;
		private int						specialArea;
		
		private MailManager.MailType	mailtype;
		private EditableMailSubject 	subjectLine;
		private SideNavItem			recipientsLine;
		private SideNavItem			attachmentsLine;
		private SideNavItem			sendButton;
		
		public DraftMailMenu()
		{
			mailController				= MailManager.Instance;
		}
		
		/// <summary>
		/// The thread ID is set on the draft first. The stored header supplies a read-only subject,
		/// the recipients row is not editable, and the header's other users become recipients. If
		/// the lookup yields null, no rows are built.
		/// </summary>
		public void replyToMail(long ThreadID)
		{
			mailController.CurrentDraft.threadID = ThreadID;
			ClearContent();
			ClearOptions();
			SetTitle(SK.Text("MailScreen_Reply_To_Thread","Reply To Thread"));
			sendMailButton	= addOption(GFXLibrary.TouchSendMail, sendMail);
			mailtype = MailManager.MailType.REPLY;
			MailThreadListItem header = (MailThreadListItem)mailController.storedThreadHeaders[ThreadID];
			if(header != null)
			{
				mailController.CurrentDraft.Subject = header.subject;
				createMailBody(false, false);
				
				// These are added after createMailBody, so the recipients row first shows the
				// earlier count until Update rewrites it.
				foreach(string name in header.otherUser)
				{
					mailController.CurrentDraft.Recipients.AddRecipient(name);
				}
			}
		}
		
		/// <summary>
		/// Works like a reply, except recipients stay editable and none are copied from the header.
		/// Forwards call SendDraft with true.
		/// </summary>
		public void forwardMail(long ThreadID)
		{
			mailController.CurrentDraft.threadID = ThreadID;
			ClearContent();
			ClearOptions();
			SetTitle(SK.Text("MailScreen_Forward_Thread","Forward Thread"));
			sendMailButton	= addOption(GFXLibrary.TouchSendMail, sendMail);
			mailtype = MailManager.MailType.FORWARD;
			MailThreadListItem header = (MailThreadListItem)mailController.storedThreadHeaders[ThreadID];
			if(header != null)
			{
				mailController.CurrentDraft.Subject = header.subject;
				createMailBody(false, true);
			}
		}
		
		/// <summary>
		/// Keeps whatever subject, body and recipients the draft already holds, with subject and
		/// recipients both editable.
		/// </summary>
		public void ContinueDraftMail()
		{
			ClearOptions();
			ClearContent();
			SetTitle(SK.Text("MailScreen_Send_Mail","Send Mail"));
			sendMailButton	= addOption(GFXLibrary.TouchSendMail, sendMail);
			mailtype = MailManager.MailType.NORMAL;
			createMailBody(true, true);
		}
		
		/// <summary>
		/// Adds recipient and target options to the option bar. The subject is editable, but the
		/// recipients row gets no tap action.
		/// </summary>
		public void SendProclamation(int mailType, int areaID)
		{
			ClearContent();
			ClearOptions();
			mailtype		= MailManager.MailType.PROCLAMATION;
			specialType		= mailType;
			specialArea		= areaID;
			addOption(GFXLibrary.TouchPlus, openAddRecipientPopover);
			addOption(GFXLibrary.TouchMailAttachment, openAddTargetPopover);
			sendMailButton	= addOption(GFXLibrary.TouchSendMail, sendMail);
			createMailBody(true, false);
		}
		

		
		private void openAddRecipientPopover()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_MailRecipientSearch(MailManager.Instance.CurrentDraft.Recipients));
		}
		
		private void openAddTargetPopover()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_TargetSearch());
		}

		/// <summary>
		/// The new modifier hides the base Update, so this version runs only when called through a
		/// DraftMailMenu reference.
		/// </summary>
		new public void Update()
		{
			
			if(!mailController.CurrentDraft.Sent)
			{
				if(sendMailButton != null)
				{
					// The send icon is full white only with at least one recipient and a non-empty
					// body. Otherwise it is dimmed to alpha 120.
					if(mailController.CurrentDraft.Recipients.RecipientCount() > 0 && mailController.CurrentDraft.Body.Length > 0)
					{
						sendMailButton.SetColor(Color.FromArgb(255,255,255));
					}
					else
					{
						sendMailButton.SetColor(Color.FromArgb(120,AssetLoader.styleManager.DarkTextColor()));
					}
				}
				
				if(sendButton != null)
				{
					bool sendOK = mailController.CurrentDraft.CanSendDraft();
					sendButton.IsHighlighted = sendOK;
					sendButton.Enabled = sendOK;
					
					if(attachmentsLine != null)
					{
						attachmentsLine.IsHighlighted = sendOK;
					}
				}
				
				
				if(subjectLine != null)
				{
					// The text fields lead while editing. Each pass overwrites the draft's subject
					// and body, and an empty field is dimmed through Valid.
					mailController.CurrentDraft.Subject = subjectLine.Text;
					subjectLine.Valid = subjectLine.Text != string.Empty;
				}
				
				if(bodyLine != null)
				{
					mailController.CurrentDraft.Body = bodyLine.Text;
					bodyLine.Valid = bodyLine.Text != string.Empty;
				}
				
				if (recipientsLine != null)
				{
					int recCount = mailController.CurrentDraft.Recipients.RecipientCount();
					recipientsLine.Text = SK.Text("MailUserPopup_Recipients","Recipients")+" ("+recCount+")";
					recipientsLine.IsHighlighted = recCount > 0;
				}
				
				if (attachmentsLine != null)
				{
					int targCount = mailController.CurrentDraft.TargetCount();
					attachmentsLine.Text = SK.Text("MailScreen_Attachments","Targets")+" ("+targCount+")";
				}
			}
			else
			{
				
			}
		}
		
		private void sendMail()
		{
			
			// check target and recipient lengths
			int recipientLimit = 40;
			
			// Recounted at send time: 41 recipients raises the alert showing (40), and nothing is
			// sent.
			if(mailController.CurrentDraft.Recipients.RecipientCount() > recipientLimit)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("Touch_RecipientLimitExceeded", "You have exceeded the maximum number of recipients")+"("+recipientLimit+")");
				return;
			}
			
			// Send private or reply mail
			if(mailtype == MailManager.MailType.NORMAL)
			{
				mailController.SendDraft(false, sendMailCallback);
			}
			else if(mailtype == MailManager.MailType.FORWARD)
			{
				mailController.SendDraft(true, sendMailCallback);
			}
			else if(mailtype == MailManager.MailType.REPLY)
			{
				mailController.SendDraft(false, sendMailCallback);
			}
			else // Send proclamation
			{
				// Proclamations use a separate call. The target links are rendered to text and
				// appended to the body.
				List<MailLink> targs = mailController.CurrentDraft.GetTargets();
				string subject = mailController.CurrentDraft.Subject;
				string messageText = bodyLine.Text+mailController.generateAttachmentsString(targs);
				mailController.SendProclamation(subject, messageText, specialType, specialArea, sendSpecialMailCallback);
			}
		}
		
		/// <summary>
		/// On success or failure, the menu is closed after the alert. A failure shows the returned
		/// error code.
		/// </summary>
		private void sendMailCallback(SendMail_ReturnType returnData)
		{
			if(returnData.Success)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("Touch_MessageSent","Message sent"));
			}
			else
			{
				InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error")+": "+returnData.m_errorCode);
			}
			
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
		
		private void sendSpecialMailCallback(SendSpecialMail_ReturnType returnData)
		{
			if(returnData.Success)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("Touch_MessageSent","Message sent"));
			}
			else
			{
				InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error")+": "+returnData.m_errorCode);
			}
			
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
		
		
		
		/// <summary>
		/// Rows are added in the order subject, recipients, targets, body. The limit check at the
		/// end only warns; sendMail is where sending is refused.
		/// </summary>
		private void createMailBody(bool editSubject, bool editRecipients)
		{
			UniversalDebugLog.Log("Creating mail body");
			
			subjectLine = new EditableMailSubject();
			subjectLine.Text = mailController.CurrentDraft.Subject;
			subjectLine.ReadOnly = !editSubject;
			subjectLine.Size = new Size(Width, InterfaceMgr.textFieldheight);
			addItem(subjectLine, false);
			
			int recCount = mailController.CurrentDraft.Recipients.RecipientCount();
			int targCount = mailController.CurrentDraft.TargetCount();
			
			if(editRecipients)
			{
				recipientsLine = addNavItem(GFXLibrary.TouchPlayer, SK.Text("MailUserPopup_Recipients","Recipients")+" ("+recCount+")", openAddRecipientPopover);
			}
			else
			{
				// Passes no tap action, so the count is shown without opening the recipient
				// search.
				recipientsLine = addNavItem(GFXLibrary.TouchPlayer, SK.Text("MailUserPopup_Recipients","Recipients")+" ("+recCount+")", null);
			}
			
			attachmentsLine = addNavItem(GFXLibrary.TouchMailAttachment, SK.Text("MailScreen_Attachments","Targets")+" ("+targCount+")", openAddTargetPopover);
			
			// BODY TEXT
			bodyLine = new EditableMailBody();
			bodyLine.Text = mailController.CurrentDraft.Body;
			// The body is three text-field heights tall.
			bodyLine.Size = new Size(Width, InterfaceMgr.textFieldheight*3);
			addItem(bodyLine, false);
			
			int recipientLimit = 40;
			
			if(recCount > recipientLimit)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("Touch_RecipientLimitExceeded", "You have exceeded the maximum number of recipients")+"("+recipientLimit+")");
			}
			
		}
		
		
	}
}
