using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using CommonTypes;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// Client side of the mail system: the folder list, the thread headers and threads fetched so
	/// far (kept per user and world in a local file), the draft being written, the recipient
	/// history and the local list of blocked users.
	/// </summary>
	public class MailManager
	{
		public delegate void GenericUIDelegate();
		public delegate void ThreadUIDelegate(long threadID);

		public enum MailType
		{
			NORMAL,
			REPLY,
			FORWARD,
			SENDTO,
			PROCLAMATION
		}

		/// <summary>
		/// Date ranges of the thread list, ordered from the narrowest to the widest; the value is
		/// also the retrieve mode sent with GetMailThreadList.
		/// </summary>
		public static class MailFilter
		{
			public const int FILTER_YESTERDAY = 1;
			public const int FILTER_3DAYS = 2;
			public const int FILTER_WEEK = 3;
			public const int FILTER_MONTH = 4;
			public const int FILTER_ALL = 5;
		}

		// Attachment link types, the same numbers as MailLink.LINKTYPE_Player/Village/Region.
		public const int USER = 1;
		public const int CASTLE = 2;
		public const int VILLAGE = 3;

		/// <summary>
		/// Marks the start of the attachment lines that generateAttachmentsString appends to a
		/// body; each line is "linkType:objectID:objectName".
		/// </summary>
		const string ATTACHMENT_MARKER = "\n[links]\n";

		static MailManager instance;

		public static MailManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MailManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// True while any stored thread header is unread. Reading it also asks the server for
		/// newer threads once a minute, so the mail counter follows new mail.
		/// </summary>
		public static bool HasUnreadMail
		{
			get
			{
				Instance.pollNewThreads();
				foreach (MailThreadListItem header in Instance.storedThreadHeaders.Values)
				{
					if (header != null && !header.readStatus)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The mail being written. Recipients, subject and body are kept between visits until
		/// ClearDraftMail.
		/// </summary>
		public class MailDraft
		{
			public RecipientList Recipients = new RecipientList();
			public string Subject = string.Empty;
			public string Body = string.Empty;
			public long threadID = -1;
			public bool Sent;
			List<MailLink> targets = new List<MailLink>();

			public void ClearDraftMail()
			{
				Subject = string.Empty;
				Body = string.Empty;
				threadID = -1;
				Sent = false;
				targets.Clear();
			}

			/// <summary>
			/// A draft needs a recipient, a subject and a body before it is sent.
			/// </summary>
			public bool CanSendDraft()
			{
				return Recipients.RecipientCount() > 0 && Subject.Length > 0 && Body.Length > 0;
			}

			public int TargetCount()
			{
				return targets.Count;
			}

			public List<MailLink> GetTargets()
			{
				return targets;
			}

			/// <summary>
			/// Adds the link, or removes it when a link of the same type and name is already
			/// attached.
			/// </summary>
			public void ToggleTarget(MailLink link)
			{
				MailLink existing = targets.Find(delegate(MailLink t) { return t.linkType == link.linkType && t.objectName == link.objectName; });
				if (existing != null)
				{
					targets.Remove(existing);
				}
				else
				{
					targets.Add(link);
				}
			}
		}

		public MailDraft CurrentDraft = new MailDraft();

		/// <summary>
		/// Thread ID to MailThreadListItem, and thread ID to MailThreadItem[] (newest first). A
		/// deleted thread is set to null rather than removed.
		/// </summary>
		public Hashtable storedThreadHeaders = new Hashtable();
		public Hashtable storedThreads = new Hashtable();

		/// <summary>
		/// Headers of the selected folder inside the opened date ranges, newest first; rebuilt by
		/// preSortThreadHeaders.
		/// </summary>
		public List<MailThreadListItem> preSortedHeaders = new List<MailThreadListItem>();
		public List<MailFolderItem> mailFolders = new List<MailFolderItem>();
		public long selectedFolderID = -1;

		public bool openYesterday = true;
		public bool open3Days;
		public bool openThisWeek;
		public bool openThisMonth;
		public bool openAll;

		public bool AggressiveBlocking;

		public List<string> recipientHistory = new List<string>();
		public List<string> favourites = new List<string>();

		List<string> blockedList = new List<string>();
		DateTime lastRetrieved = DateTime.MinValue;
		DateTime lastUpdate = DateTime.MinValue;
		string loadedMailFile;

		GenericUIDelegate threadListCallback;
		GenericUIDelegate foldersCallback;
		GenericUIDelegate createFolderCallback;
		GenericUIDelegate removeFolderCallback;
		ThreadUIDelegate threadCallback;

		public void resetUpdateTimer()
		{
			lastUpdate = DateTime.Now;
		}

		void pollNewThreads()
		{
			if ((DateTime.Now - lastUpdate).TotalSeconds > 60 && RemoteServices.Instance.UserID > 0)
			{
				resetUpdateTimer();
				loadMail();
				RemoteServices.Instance.set_GetMailThreadList_UserCallBack(onGotThreadList);
				RemoteServices.Instance.GetMailThreadList(false, MailFilter.FILTER_YESTERDAY, lastRetrieved);
			}
		}

		#region Threads

		public void GetMailThreadList(bool initialRequest, int mode, GenericUIDelegate callback)
		{
			resetUpdateTimer();
			loadMail();
			threadListCallback = callback;
			RemoteServices.Instance.set_GetMailThreadList_UserCallBack(onGotThreadList);
			RemoteServices.Instance.GetMailThreadList(initialRequest, mode, lastRetrieved);
		}

		void onGotThreadList(GetMailThreadList_ReturnType returnData)
		{
			if (returnData.Success)
			{
				if (returnData.items != null)
				{
					foreach (MailThreadListItem item in returnData.items)
					{
						storedThreadHeaders[item.mailThreadID] = item;
					}
				}
				if (returnData.currentSystemTime > lastRetrieved)
				{
					lastRetrieved = returnData.currentSystemTime;
				}
				saveMail();
			}

			// The callback is used once, so a later background poll does not redraw a menu.
			GenericUIDelegate callback = threadListCallback;
			threadListCallback = null;
			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Fetches the messages of one thread that are not stored yet and merges them into
		/// storedThreads before calling back with the thread ID.
		/// </summary>
		public void getMailThread(long threadID, ThreadUIDelegate callback)
		{
			MailThreadItem[] stored = (MailThreadItem[])storedThreads[threadID];
			long highestID = -1;
			if (stored != null)
			{
				foreach (MailThreadItem item in stored)
				{
					highestID = Math.Max(highestID, item.mailID);
				}
			}
			threadCallback = callback;
			RemoteServices.Instance.set_GetMailThread_UserCallBack(onGotMailThread);
			RemoteServices.Instance.GetMailThread(threadID, stored != null ? stored.Length : 0, highestID);
		}

		void onGotMailThread(GetMailThread_ReturnType returnData)
		{
			if (returnData.Success)
			{
				List<MailThreadItem> items = new List<MailThreadItem>();
				MailThreadItem[] stored = (MailThreadItem[])storedThreads[returnData.threadID];
				if (stored != null)
				{
					items.AddRange(stored);
				}
				if (returnData.items != null)
				{
					foreach (MailThreadItem item in returnData.items)
					{
						if (items.Find(delegate(MailThreadItem m) { return m.mailID == item.mailID; }) == null)
						{
							items.Add(item);
						}
					}
				}
				items.Sort(delegate(MailThreadItem a, MailThreadItem b) { return b.mailTime.CompareTo(a.mailTime); });
				storedThreads[returnData.threadID] = items.ToArray();
				saveMail();
			}

			if (threadCallback != null)
			{
				threadCallback(returnData.threadID);
			}
		}

		/// <summary>
		/// Marks the stored messages of the thread read. The header and the server are updated
		/// by SetThreadReadStatus once the thread is shown.
		/// </summary>
		public void SetMailRead(long threadID)
		{
			MailThreadItem[] stored = (MailThreadItem[])storedThreads[threadID];
			if (stored != null)
			{
				foreach (MailThreadItem item in stored)
				{
					item.readStatus = true;
				}
			}
		}

		public void SetThreadReadStatus(long threadID, bool read)
		{
			MailThreadListItem header = (MailThreadListItem)storedThreadHeaders[threadID];
			if (header != null)
			{
				header.readStatus = read;
			}
			if (read)
			{
				RemoteServices.Instance.FlagThreadRead(threadID);
			}
			else
			{
				RemoteServices.Instance.FlagThreadUnread(threadID);
			}
		}

		/// <summary>
		/// Fills preSortedHeaders with the stored headers of the selected folder that fall inside
		/// the widest opened date range, newest first.
		/// </summary>
		public void preSortThreadHeaders()
		{
			DateTime now = VillageMap.getCurrentServerTime();
			int days = openAll ? int.MaxValue : openThisMonth ? 31 : openThisWeek ? 7 : open3Days ? 3 : openYesterday ? 1 : 0;

			preSortedHeaders.Clear();
			foreach (MailThreadListItem header in storedThreadHeaders.Values)
			{
				if (header != null && header.folderID == selectedFolderID && (days == int.MaxValue || (now - header.mailTime).TotalDays <= days))
				{
					preSortedHeaders.Add(header);
				}
			}
			preSortedHeaders.Sort(delegate(MailThreadListItem a, MailThreadListItem b) { return b.mailTime.CompareTo(a.mailTime); });
		}

		public string GetSubject(MailThreadListItem header)
		{
			return header.readOnly ? languageSplitString(header.subject) : header.subject;
		}

		#endregion

		#region Folders

		public void getFolders(GenericUIDelegate callback)
		{
			foldersCallback = callback;
			RemoteServices.Instance.set_GetMailFolders_UserCallBack(onGotFolders);
			RemoteServices.Instance.GetMailFolders();
		}

		void onGotFolders(GetMailFolders_ReturnType returnData)
		{
			if (returnData.Success && returnData.folders != null)
			{
				mailFolders = new List<MailFolderItem>(returnData.folders);
			}
			if (foldersCallback != null)
			{
				foldersCallback();
			}
		}

		public string GetFolderName(long folderID)
		{
			MailFolderItem folder = mailFolders.Find(delegate(MailFolderItem f) { return f.mailFolderID == folderID; });
			return folder != null ? folder.title : SK.Text("MailScreen_Inbox", "Inbox");
		}

		public bool DoesFolderAlreadyExist(string name)
		{
			return mailFolders.Exists(delegate(MailFolderItem f) { return string.Compare(f.title, name, true) == 0; });
		}

		public void CreateFolder(string name, GenericUIDelegate callback)
		{
			createFolderCallback = callback;
			RemoteServices.Instance.set_CreateMailFolder_UserCallBack(onCreatedFolder);
			RemoteServices.Instance.CreateMailFolder(name);
		}

		void onCreatedFolder(CreateMailFolder_ReturnType returnData)
		{
			if (returnData.Success && returnData.folders != null)
			{
				mailFolders = new List<MailFolderItem>(returnData.folders);
				// The mailbox only reloads its folder pane on a full refresh.
				KingdomsUnity.Interface.TouchUIComponents.MailboxMenu.NeedsRefresh = true;
			}
			if (createFolderCallback != null)
			{
				createFolderCallback();
			}
		}

		/// <summary>
		/// Threads of the removed folder go back to the inbox.
		/// </summary>
		public void RemoveFolder(long folderID, GenericUIDelegate callback)
		{
			foreach (MailThreadListItem header in storedThreadHeaders.Values)
			{
				if (header != null && header.folderID == folderID)
				{
					header.folderID = -1;
				}
			}
			saveMail();
			removeFolderCallback = callback;
			RemoteServices.Instance.set_RemoveMailFolder_UserCallBack(onRemovedFolder);
			RemoteServices.Instance.RemoveMailFolder(folderID);
		}

		void onRemovedFolder(RemoveMailFolder_ReturnType returnData)
		{
			if (returnData.Success && returnData.folders != null)
			{
				mailFolders = new List<MailFolderItem>(returnData.folders);
			}
			if (removeFolderCallback != null)
			{
				removeFolderCallback();
			}
		}

		#endregion

		#region Sending

		/// <summary>
		/// Sends the current draft with its targets appended to the body. A draft without a
		/// recipient, subject or body is refused with an alert and nothing is sent.
		/// </summary>
		public void SendDraft(bool forward, RemoteServices.SendMail_UserCallBack callback)
		{
			string[] recipients = CurrentDraft.Recipients.GetRecipients();
			foreach (string name in recipients)
			{
				if (!recipientHistory.Contains(name))
				{
					recipientHistory.Add(name);
				}
			}
			RemoteServices.Instance.set_SendMail_UserCallBack(delegate(SendMail_ReturnType returnData)
			{
				CurrentDraft.Sent = returnData.Success;
				if (callback != null)
				{
					callback(returnData);
				}
			});
			RemoteServices.Instance.SendMail(CurrentDraft.Subject, CurrentDraft.Body + generateAttachmentsString(CurrentDraft.GetTargets()), recipients, CurrentDraft.threadID, forward);
		}

		public void SendProclamation(string subject, string body, int mailType, int area, RemoteServices.SendSpecialMail_UserCallBack callback)
		{
			RemoteServices.Instance.set_SendSpecialMail_UserCallBack(callback);
			RemoteServices.Instance.SendSpecialMail(mailType, area, subject, body);
		}

		#endregion

		#region Attachments and special texts

		public string generateAttachmentsString(List<MailLink> links)
		{
			if (links == null || links.Count == 0)
			{
				return string.Empty;
			}
			StringBuilder text = new StringBuilder(ATTACHMENT_MARKER);
			foreach (MailLink link in links)
			{
				text.Append(link.linkType).Append(':').Append(link.objectID).Append(':').Append(link.objectName).Append('\n');
			}
			return text.ToString();
		}

		public List<MailLink> parseAttachmentString(string body)
		{
			List<MailLink> links = new List<MailLink>();
			int start = body == null ? -1 : body.IndexOf(ATTACHMENT_MARKER);
			if (start >= 0)
			{
				foreach (string line in body.Substring(start + ATTACHMENT_MARKER.Length).Split('\n'))
				{
					string[] parts = line.Split(new char[] { ':' }, 3);
					int linkType, objectID;
					if (parts.Length == 3 && int.TryParse(parts[0], out linkType) && int.TryParse(parts[1], out objectID))
					{
						MailLink link = new MailLink();
						link.linkType = linkType;
						link.objectID = objectID;
						link.objectName = parts[2];
						links.Add(link);
					}
				}
			}
			return links;
		}

		public string getBodyTextFromString(string body)
		{
			int start = body == null ? -1 : body.IndexOf(ATTACHMENT_MARKER);
			return start >= 0 ? body.Substring(0, start) : body;
		}

		/// <summary>
		/// System mails hold one text per language as "en:text|de:text|..."; the part for the
		/// chosen language is returned, else the first part, else the whole string.
		/// </summary>
		public static string languageSplitString(string text)
		{
			if (string.IsNullOrEmpty(text) || text.IndexOf('|') < 0)
			{
				return text;
			}
			string[] parts = text.Split('|');
			string prefix = Program.mySettings.LanguageIdent + ":";
			foreach (string part in parts)
			{
				if (part.StartsWith(prefix))
				{
					return part.Substring(prefix.Length);
				}
			}
			int colon = parts[0].IndexOf(':');
			return colon >= 0 ? parts[0].Substring(colon + 1) : parts[0];
		}

		/// <summary>
		/// The new-user guide mail sent when the tutorial ends has a subject starting with
		/// "Tutorial"; its text is taken from the localised tutorial strings.
		/// </summary>
		public static bool isSplitStringTutorialMessage(string subject)
		{
			return subject != null && subject.StartsWith("Tutorial", StringComparison.OrdinalIgnoreCase);
		}

		#endregion

		#region Recipients and blocking

		public void getRecipientHistory()
		{
			RemoteServices.Instance.set_GetMailRecipientsHistory_UserCallBack(delegate(GetMailRecipientsHistory_ReturnType returnData)
			{
				if (returnData.Success)
				{
					recipientHistory = new List<string>(returnData.mailUsersHistory ?? new string[0]);
					favourites = new List<string>(returnData.mailFavourites ?? new string[0]);
				}
			});
			RemoteServices.Instance.GetMailRecipientsHistory();
		}

		public bool IsBlocked(string userName)
		{
			return userName != null && blockedList.Contains(userName);
		}

		/// <summary>
		/// The blocked list is kept on this device, in the same store as the mail settings.
		/// </summary>
		public void loadBlockedList()
		{
			string stored = PlayerPrefs.GetString("MYSETTINGS_BlockedUsers");
			blockedList = new List<string>(stored.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		public List<string> getBlockedList()
		{
			return new List<string>(blockedList);
		}

		public void updateBlockedList(List<string> users)
		{
			blockedList = new List<string>(users);
			PlayerPrefs.SetString("MYSETTINGS_BlockedUsers", string.Join("\n", blockedList.ToArray()));
			PlayerPrefs.Save();
		}

		#endregion

		#region Local store

		string mailFileName()
		{
			return Path.Combine(Application.persistentDataPath, "mail_" + RemoteServices.Instance.UserID + "_" + RemoteServices.Instance.ProfileWorldID + ".dat");
		}

		/// <summary>
		/// Writes the headers, threads and last retrieve time of this user and world to the local
		/// store.
		/// </summary>
		public void saveMail()
		{
			try
			{
				using (FileStream file = File.Create(mailFileName()))
				{
					new BinaryFormatter().Serialize(file, new object[] { storedThreadHeaders, storedThreads, lastRetrieved });
				}
			}
			catch (Exception e)
			{
				UniversalDebugLog.Log("Mail not saved: " + e.Message);
			}
		}

		/// <summary>
		/// Reads the local store once per user and world; another user or world starts empty.
		/// </summary>
		void loadMail()
		{
			string fileName = mailFileName();
			if (fileName == loadedMailFile)
			{
				return;
			}
			loadedMailFile = fileName;
			storedThreadHeaders = new Hashtable();
			storedThreads = new Hashtable();
			lastRetrieved = DateTime.MinValue;
			try
			{
				if (File.Exists(fileName))
				{
					using (FileStream file = File.OpenRead(fileName))
					{
						object[] data = (object[])new BinaryFormatter().Deserialize(file);
						storedThreadHeaders = (Hashtable)data[0];
						storedThreads = (Hashtable)data[1];
						lastRetrieved = (DateTime)data[2];
					}
				}
			}
			catch (Exception e)
			{
				UniversalDebugLog.Log("Mail not loaded: " + e.Message);
			}
		}

		#endregion
	}
}
