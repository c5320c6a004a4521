using System;
using CommonTypes;
using Stronghold.AuthClient;

namespace Kingdoms
{
	/// <summary>
	/// The guest account of this device: its IDs, what the last login said about it, and the
	/// profile-server calls that complete it (name and email) or claim its starter pack.
	/// </summary>
	public class GuestAccount
	{
		public delegate void UsernameValidatedDelegate(bool valid);
		public delegate void RenameDoneDelegate(GuestNameChangeRequest request);
		public delegate void StarterPackClaimedDelegate(IStarterPackResponse response);

		/// <summary>
		/// One rename sent to the profile server; Success and Message are filled from its reply.
		/// </summary>
		public class GuestNameChangeRequest
		{
			public string Username;
			public string Email;
			public string Password;
			public bool Success;
			public string Message;
		}

		private static GuestAccount instance;

		private bool m_loggedIn;
		private bool m_renameable;
		private bool m_emailAuthenticated;

		private GuestNameChangeRequest m_renameRequest;
		private RenameDoneDelegate m_renameCallback;
		private StarterPackClaimedDelegate m_starterPackCallback;

		public static GuestAccount Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GuestAccount();
				}
				return instance;
			}
		}

		/// <summary>
		/// The saved guest ID, or a new one for a device that has none yet; it is the account's
		/// login name until the player gives an email address.
		/// </summary>
		public string GetGuestID()
		{
			if (!string.IsNullOrEmpty(Program.mySettings.GuestID))
			{
				return Program.mySettings.GuestID;
			}
			return Guid.NewGuid().ToString("N");
		}

		public string GetDeviceID()
		{
			return UnityEngine.SystemInfo.deviceUniqueIdentifier;
		}

		public bool IsLoggedIn()
		{
			return m_loggedIn;
		}

		public bool IsGuestAccount()
		{
			return Program.mySettings.IsGuestAccount;
		}

		/// <summary>
		/// A guest still has the name the server gave it at signup.
		/// </summary>
		public bool IsRenameable()
		{
			return m_renameable;
		}

		/// <summary>
		/// A guest logs in with its guest ID until it has given an email address.
		/// </summary>
		public bool IsEmailAuthenticated()
		{
			return m_emailAuthenticated;
		}

		public void HandleSignup(XmlRpcAuthResponse response)
		{
			m_renameable = true;
			m_emailAuthenticated = false;
		}

		public void HandleLogin(XmlRpcAuthResponse response)
		{
			m_loggedIn = true;
			if (IsGuestAccount())
			{
				m_renameable = response.Username == Program.mySettings.GuestUsername;
				m_emailAuthenticated = response.EmailAddress != Program.mySettings.GuestID;
			}
			else
			{
				m_renameable = false;
				m_emailAuthenticated = true;
			}
		}

		/// <summary>
		/// The profile server offers no call that checks a name alone, so a name is taken as valid
		/// when it passes the game's string checks; one the server will not take fails the rename.
		/// </summary>
		public void ValidateUsername(string username, UsernameValidatedDelegate callback)
		{
			callback(StringValidation.isValidGameString(username) && StringValidation.notAllSpaces(username));
		}

		/// <summary>
		/// Empty username and password leave those unchanged on the server. On success the new
		/// login details are saved, so the next start logs in with them.
		/// </summary>
		public void BeginRename(string username, string email, string password, bool optIn, RenameDoneDelegate callback)
		{
			m_renameRequest = new GuestNameChangeRequest();
			m_renameRequest.Username = username;
			m_renameRequest.Email = email;
			m_renameRequest.Password = password;
			m_renameCallback = callback;

			XmlRpcGuestRequest request = new XmlRpcGuestRequest();
			request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
			request.SessionID = RemoteServices.Instance.SessionGuidProfileSite;
			request.Username = username;
			request.Email = email;
			request.Password = password;
			request.OptIn = optIn ? "OPT_IN" : "OPT_OUT";

			XmlRpcGuestProvider provider = XmlRpcGuestProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
			provider.SetUsernameAndEmail(request, renameReply, null);
		}

		private void renameReply(IGuestProvider sender, IGuestResponse response)
		{
			m_renameRequest.Success = response.SuccessCode == 1;
			m_renameRequest.Message = response.Message;
			if (m_renameRequest.Success)
			{
				Program.mySettings.Username = m_renameRequest.Email;
				if (m_renameRequest.Password != string.Empty)
				{
					Program.mySettings.Password = m_renameRequest.Password;
				}
				Program.mySettings.Save();
				m_renameable = false;
			}
			m_renameCallback(m_renameRequest);
		}

		public void ClaimStarterPack(StarterPackClaimedDelegate callback)
		{
			m_starterPackCallback = callback;

			XmlRpcStarterPackRequest request = new XmlRpcStarterPackRequest();
			request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
			request.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;

			XmlRpcStarterPackProvider provider = XmlRpcStarterPackProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
			provider.ClaimStarterPack(request, starterPackReply, null);
		}

		private void starterPackReply(IStarterPackProvider sender, IStarterPackResponse response)
		{
			m_starterPackCallback(response);
		}
	}
}
