using System;

namespace Kingdoms
{
	/// <summary>
	/// Where the profile (sign-in), cards and web servers are. All of them are read from one
	/// setting, the profile server's address as "protocol://host:port": the command line option
	/// --profile-server=... or else the environment variable KINGDOMS_PROFILE_SERVER, and this
	/// machine (https://127.0.0.1:8443) when neither is given.
	/// </summary>
	public static class URLs
	{
		private static readonly Uri profileServer = new Uri(setting("--profile-server=", "KINGDOMS_PROFILE_SERVER", "https://127.0.0.1:8443"));

		public static string ProfileProtocol = profileServer.Scheme;
		public static string ProfileServerAddressLogin = profileServer.Host;
		public static string ProfileServerAddressCards = profileServer.Host;
		public static string ProfileServerPort = profileServer.Port.ToString();
		/// <summary>
		/// Host and port, for URLs written as ProfileProtocol + "://" + ProfileServerAddressWeb + path.
		/// </summary>
		public static string ProfileServerAddressWeb = profileServer.Host + ":" + profileServer.Port;
		public static string ProfilePath = "/services/auth.php";
		public static string ProfileCardPath = "/services/cardserver.php";

		public static string AccountInfoURL = ProfileProtocol + "://" + ProfileServerAddressWeb + "/account/";
		public static string shieldDesignerURL = ProfileProtocol + "://" + ProfileServerAddressWeb + "/shield/";
		public static string PrivacyPolicy = ProfileProtocol + "://" + ProfileServerAddressWeb + "/privacy/";
		public static string TermsAndConditions = ProfileProtocol + "://" + ProfileServerAddressWeb + "/terms/";
		public static string IPSharingPage = ProfileProtocol + "://" + ProfileServerAddressWeb + "/ipsharing/";

		/// <summary>
		/// The game server of the world last entered.
		/// </summary>
		public static string GameRPCAddress;

		private static string setting(string option, string variable, string fallback)
		{
			foreach (string arg in Environment.GetCommandLineArgs())
			{
				if (arg.StartsWith(option, StringComparison.Ordinal))
				{
					return arg.Substring(option.Length);
				}
			}
			return Environment.GetEnvironmentVariable(variable) ?? fallback;
		}
	}
}
