/*
 * Base for full-screen alerts, built from two screen-sized layers: a hidden solid fill that routes
 * taps to the overridable onTap, and a content layer that holds the alert itself. Subclasses show
 * the fill with startPizazzGreyout and build the rosette and two text lines with mainText. They
 * then add a button with confirmButton, which places itself from the rosette that mainText
 * created. hideContent slides the content layer away and empties it when the slide ends.
 */
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.Pizazz
{
	//For things like rank up messages and region created messages and alert messages
	public class FullScreenAlert : CSDControl
	{
	
		protected CSDLabel subLabel;
		protected CSDLabel rankLabel;
		
		protected Rosette alertRosette;

		protected CSDImage pizazzFill = new CSDImage();
		protected CSDControl content = new CSDControl();

		public FullScreenAlert() : base()
		{
			Size = new Size( UnityEngine.Screen.width , UnityEngine.Screen.height );

			UnityEngine.Color tmpColour = UnityImage.ColourUnityConverter( AssetLoader.styleManager.LightTextColor() );
			// Alpha is forced to 1 so that only the fill's own Alpha, 0.8 in startPizazzGreyout,
			// sets how see-through it is.
			tmpColour.a = 1;

			pizazzFill.Image = new BaseImage( tmpColour );
			pizazzFill.Size = Size;
			pizazzFill.Visible = false;

			addControl( pizazzFill );
			pizazzFill.setClickDelegate( this.onTap );

			content.Size = Size;
			addControl( content );
		}

		protected void startPizazzGreyout()
		{
			pizazzFill.Visible = true;
			pizazzFill.Alpha = 0.8f;
		}

		protected void hidePizazzGreyout()
		{
			if ( pizazzFill.Visible )
			{
				pizazzFill.clearControls();

				pizazzFill.Visible = false;
			}
		}

		protected void hideContent()
		{
			// Moves the content layer down by the full screen height in 0.5 s, out of view, before
			// onFinishHideContent clears it.
			EaseController ec = new EaseMoveBy( EaseController.EaseEquation.EXPO , EaseController.EaseDirection.IN , EaseController.EaseLoop.NONE , 0.5f , new Point( 0 , Height ) );
			ec.onComplete = onFinishHideContent;
			content.SetEasingController( ec );
		}

		private void onFinishHideContent()
		{
			content.clearControls();
		}
		
		protected virtual void onTap()
		{
			
		}
		
		/// <summary>
		/// Requires nothing added yet; it creates alertRosette, which confirmButton then uses for placement,
		/// so call it first.
		/// </summary>
		protected void mainText( string sub , string name , float duration)
		{

			alertRosette = new Rosette( duration);
			alertRosette.Position = new Point( Width/2 - alertRosette.Width/2 , Height/2 - alertRosette.Height/2 );
			// The rosette starts centred on screen and eases up by one minimum button height over
			// 2 s. The labels below are placed from its starting rectangle.
			alertRosette.SetEasingController( new EaseMoveBy ( EaseController.EaseEquation.BACK , EaseController.EaseDirection.OUT , EaseController.EaseLoop.NONE , 2f , new Point ( 0, -InterfaceMgr.minButtonSize.Height ) ) );
			content.addControl( alertRosette );
			
			
			subLabel = CSDLabel.ButtonText ();
			subLabel.Color = AssetLoader.styleManager.DarkTextColor();
			
			
			subLabel.Size = new Size( this.Width, InterfaceMgr.bigButtonSize.Height);
			subLabel.Y = alertRosette.Rectangle.Bottom - InterfaceMgr.minButtonSize.Height + InterfaceMgr.padding;
			subLabel.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
			
			subLabel.Text = sub;
			subLabel.Height = subLabel.TextSize.Height;
			content.addControl( subLabel );
			

			CSDImage textBG = new CSDImage();
			textBG.Image = AssetLoader.styleManager.ButtonNormal();
			// The strip starts zero wide at the horizontal centre, and the EaseSizeBy below grows
			// it by the full width in 0.4 s.
			textBG.Size = new Size ( 0 , 100 * InterfaceMgr.UIScale );
			textBG.X = Width / 2;
			textBG.Y = subLabel.Rectangle.Bottom + InterfaceMgr.padding;
			content.addControl( textBG );

			EaseController ec = new EaseSizeBy( EaseController.EaseEquation.EXPO , EaseController.EaseDirection.IN , EaseController.EaseLoop.NONE , 0.4f , new Size ( Width , 0 ) );
			
			textBG.SetEasingController( ec );
			
			rankLabel = CSDLabel.HeaderText();
			rankLabel.Color = AssetLoader.styleManager.LightTextColor();
			
			rankLabel.Size = new Size ( Width , 100 * InterfaceMgr.UIScale );
			rankLabel.Y = subLabel.Rectangle.Bottom + InterfaceMgr.padding;
			rankLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			rankLabel.Text = name.ToString();
			
			content.addControl( rankLabel );
		}
		
		protected void confirmButton(string buttonLabel)
		{
		
			CSDButton confirm = CSDButton.StandardButton ( buttonLabel );
			confirm.SetColor( AssetLoader.styleManager.ButtonConfirmColor() );

			content.addControl ( confirm );

			// The vertical position is the rosette's bottom less two minimum button heights. A
			// bottom of 500 with 60-high buttons gives 380, so the button overlaps the rosette's
			// lower part.
			confirm.centerHorizontally( alertRosette.Rectangle.Bottom - InterfaceMgr.minButtonSize.Height - InterfaceMgr.minButtonSize.Height );
			
		}
	}
}
