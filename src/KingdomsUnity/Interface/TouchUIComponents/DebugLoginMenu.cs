/*
 * Builds a debug side menu of login shortcuts: log in with the saved credentials, open the login
 * box, open the new-player screen, or toggle the retina setting. Each entry changes the touch
 * interface state except the retina toggle. That toggle only flips the setting and raises a flag.
 * The next unityOverridableUpdate applies the scale and resolution change and then clears the
 * flag, so the work runs once per toggle.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Helper;
using KingdomsUnity.Interface.Screens;



namespace KingdomsUnity.Interface.TouchUIComponents
{
	internal class DebugLoginMenu : TouchSideMenu
	{
		
		
		public DebugLoginMenu()
		{
		}
		public void populateMenu()
		{
			
			this.SetTitle("Debug login menu");
			this.ClearContent();
			
			//truncate username so we don't overflow and create a mutant button...
			string userName = Program.mySettings.Username;
			if(userName.Length > 20)
			{
				// A 25-character name is shown as its first 20 characters followed by "...".
				userName = userName.Substring(0,20)+"...";
			}
			addNavItem(GFXLibrary.TouchCardCategory_Recent, "Log into last account:\n\r"+userName, autologin);
			addNavItem(GFXLibrary.TouchSleep, "Switch account", goToLoginScreen);
			addNavItem(GFXLibrary.TouchVassal, "Go to new player prompt", newPlayer);
			addMenuItem(GFXLibrary.SettingsButton, "Toggle retina", toggleRetina).IsHighlighted = PlatformSettings.RetinaDisplay;
			
			
			
		}
		
		private void goToLoginScreen()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
		}
		private void newPlayer()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_NewPlayer());
		}
		
		private void autologin()
		{
			// Both saved fields must be non-empty. Otherwise an alert is shown and the state stays
			// unchanged.
			if(Program.mySettings.Username != string.Empty && Program.mySettings.Password !=string.Empty)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_ProfileLogin(Program.mySettings.Username, Program.mySettings.Password));
			}
			else
			{
				InterfaceMgr.Instance.showAlert("No saved username and/or password");
			}
		}
		
		private bool updateUIScale;
		private float UIScale = 1;
		private void toggleRetina()
		{
			
			PlatformSettings.RetinaDisplay 	= !PlatformSettings.RetinaDisplay;
			
			UIScale = UIScalingFactor.DEFAULT;
			
			updateUIScale = true;
			
		}
		
		public override void unityOverridableUpdate(System.Drawing.Point parentLocation)
		{
			if (updateUIScale)
			{
				InterfaceMgr.UIScale = (UIScalingFactor)UIScale;
				Program.ChangeResolution();
				updateUIScale = false;
			}
		}
		
	}
}
