/*
 * Builds a round, translucent button for a faction ID. When the world returns the faction, the ID
 * goes into the control's Data, a scaled flag is centred on the circle, and a tap opens a nested
 * members screen for that ID. An unknown ID leaves a bare circle with no tap handler.
 */
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	//Can be either a clan, a house or a religion - any type of faction
	internal class TouchFactionButton : CSDImage
	{
		public TouchFactionButton ( int factionID ) : base()
		{
			
			image = GFXLibrary.CircleGradient;
			
			SetColor( System.Drawing.Color.FromArgb( 120, AssetLoader.styleManager.ButtonNormalColor() ) );
			
			Size = InterfaceMgr.minButtonSize;
			
			var fData = GameEngine.Instance.World.getFaction ( factionID );
			
			if ( fData != null )
			{
				this.Data = fData.factionID;
				
				this.setClickDelegate ( this.openMembers );

				CSDFactionFlagImage flag = new CSDFactionFlagImage();
				flag.createFromFlagData(fData.flagData);
				// Divides the flag's size by 4 / UIScale, so at UIScale 2 the flag is halved and
				// at UIScale 1 it is quartered.
				flag.Size = new Size((int)(flag.Width / (4 / InterfaceMgr.UIScale)), (int)(flag.Height / (4 / InterfaceMgr.UIScale)));
				flag.Position = new Point(this.Width/2 - flag.Width/2, this.Height/2 - flag.Height/2);
				
				
				
				this.addControl(flag);
			}
		}
		
		private void openMembers ()
		{
			CSDControl control = StaticClickedControl;
			
			if ( control != null )
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested ( new ScreenState_ViewMembers ( control.Data ) );
			}
		}
		
	}
}
