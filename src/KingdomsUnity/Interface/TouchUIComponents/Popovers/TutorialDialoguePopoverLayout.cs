/*
 * Tutorial text box with a fixed-width label sized to its text. The box's height is trimmed to the
 * label plus, by default, half a minimum button height of room. One of the Set methods then adds a
 * button at the bottom right. They differ in the label, in whether the button becomes the
 * IsolatedControl, and in whether a tap changes screen state or runs a delegate. Each call creates
 * a new button and overwrites continueButton, so calling two of them adds two buttons.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
	internal class TutorialDialoguePopoverLayout : CSDControl
	{
	
		CSDLabel currentLabel = CSDLabel.TutorialText();
		CSDButton continueButton;

		public TutorialDialoguePopoverLayout ( string text , bool addButtonMargin = true ) : base()
		{
			Size = new Size( 450 * InterfaceMgr.UIScale , 150 * InterfaceMgr.UIScale );
			currentLabel.Size = new Size( Width , Height );
			currentLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
			currentLabel.Text = text;
			currentLabel.Height = currentLabel.TextSize.Height;
			
			addControl( currentLabel );

			Height = currentLabel.Rectangle.Bottom;
			
			if ( addButtonMargin )
				Height += InterfaceMgr.minButtonSize.Height / 2;
		}
		
		private KingdomsUnity.Interface.Screens.ScreenState m_nextState;
		private CSDControl.CSD_ClickDelegate continueCallback;

		public void SetContinueOnTap ( KingdomsUnity.Interface.Screens.ScreenState nextState )
		{
			m_nextState = nextState;
			
			

			continueButton = CSDButton.StandardButton ( InterfaceMgr.minButtonSize.Width * 3 );

			continueButton.tint = AssetLoader.styleManager.ButtonConfirmColor();

			continueButton.Text.Text = SK.Text( "GENERIC_Continue" , "Continue" );

			// The button's top sits padding plus border above the box's bottom, for example 185
			// for height 200, padding 10 and border 5. The rest of the button extends below the
			// box.
			continueButton.Position = new Point ( Width - continueButton.Width - InterfaceMgr.padding , Height - InterfaceMgr.padding - InterfaceMgr.border );

			addControl( continueButton );

			IsolatedControl = continueButton;

			continueButton.setClickDelegate( this.continueTutorial );
		}
		
		/// <summary>
		/// The callback is stored, and tapping releases the isolation and runs it with no state
		/// change.
		/// </summary>
		public void SetContinueOnTap ( CSD_ClickDelegate callback)
		{
			continueCallback = callback;

			continueButton = CSDButton.StandardButton ( InterfaceMgr.minButtonSize.Width * 3 );

			continueButton.tint = AssetLoader.styleManager.ButtonConfirmColor();

			continueButton.Text.Text = SK.Text( "GENERIC_Continue" , "Continue" );

			continueButton.Position = new Point ( Width - continueButton.Width - InterfaceMgr.padding , Height - InterfaceMgr.padding - InterfaceMgr.border );

			addControl( continueButton );

			IsolatedControl = continueButton;

			continueButton.setClickDelegate( this.continueWithCallback );
		}
		
		/// <summary>
		/// Like the state-based continue, but labelled Skip and without setting IsolatedControl;
		/// continueTutorial still clears it on tap.
		/// </summary>
		public void SetSkipOnTap ( KingdomsUnity.Interface.Screens.ScreenState nextState )
		{
			m_nextState = nextState;
			
			

			continueButton = CSDButton.StandardButton ( InterfaceMgr.minButtonSize.Width * 3 );

			continueButton.tint = AssetLoader.styleManager.ButtonConfirmColor();

			continueButton.Text.Text = SK.Text( "Touch_X_Skip" , "Skip" );

			continueButton.Position = new Point ( Width - continueButton.Width - InterfaceMgr.padding , Height - InterfaceMgr.padding - InterfaceMgr.border );

			addControl( continueButton );

			continueButton.setClickDelegate( this.continueTutorial );
		}
		
		/// <summary>
		/// Runs the given delegate directly, with no isolation and no state change.
		/// </summary>
		public void SetCloseOnTap ( CSD_ClickDelegate del )
		{
			continueButton = CSDButton.StandardButton ( InterfaceMgr.minButtonSize.Width * 3 );

			continueButton.tint = AssetLoader.styleManager.ButtonConfirmColor();

			continueButton.Text.Text = SK.Text( "GENERIC_Continue" , "Continue" );

			continueButton.Position = new Point ( Width - continueButton.Width - InterfaceMgr.padding , Height - InterfaceMgr.padding - InterfaceMgr.border );

			addControl( continueButton );


			continueButton.setClickDelegate( del );

		}

		private void continueTutorial()
		{
			IsolatedControl = null;
			// Clears IsolatedControl first, then switches to the stored state without nesting.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState ( m_nextState);	
		}

		private void continueWithCallback()
		{
			// Release the isolation before running the stored callback.
			IsolatedControl = null;
			continueCallback();
		}



	}
}
