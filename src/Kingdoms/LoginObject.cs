using UnityEngine;
using AssetLoading;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
	/// <summary>
	/// The start of the game, on the scene's GameObject "LoginObject". It registers the platform
	/// services, runs Program.Main as a coroutine and drives Program's per-frame input, update and
	/// drawing. Program.shutdown sends it AllowQuit once everything is saved.
	/// </summary>
	public class LoginObject : MonoBehaviour
	{
		void Start()
		{
			VersionCheckStandIn.Check();
			BillingStandIn billing = new BillingStandIn();
			Program.billingBehaviour = billing;
			Program.billingValidator = billing;
			Program.notificationsBehaviour = new LocalNotificationStandIn();
			Program.browserBehaviour = new BrowserStandIn();
			Program.clipboardBehaviour = new ClipboardStandIn();
			Program.effectsBehaviour = new EffectsStandIn();
			Program.shareBehaviour = new ShareStandIn();
			Program.inviteBehaviour = new FriendInviteStandIn();
			KingdomsAnalytics.behaviour = new AnalyticsStandIn();
			Advertising.Behaviour = new AdStandIn();

			AssetLoader.styleManager = new StyleManagerPhone();
			AssetLoader.instance.onStartup();

			StartCoroutine(Program.Main());
		}

		void Update()
		{
			Program.InputUpdate();
			Program.GUIAnimationUpdate();
		}

		void FixedUpdate()
		{
			Program.FixedUpdateStuff();
		}

		void OnGUI()
		{
			Program.DrawStuff();
		}

		/// <summary>
		/// The player is closing the app: Program.Main saves and then sends AllowQuit.
		/// </summary>
		void OnApplicationQuit()
		{
			if (GameEngine.Instance != null)
			{
				GameEngine.Instance.requestQuit();
			}
		}

		/// <summary>
		/// Sent by Program.shutdown after the world and settings are saved. Main may send it again
		/// each frame until the app has gone.
		/// </summary>
		void AllowQuit()
		{
			Application.Quit();
		}
	}
}
