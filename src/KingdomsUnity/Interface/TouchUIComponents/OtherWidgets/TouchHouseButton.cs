/*
 * Builds a small round button for a house ID, with the house icon, the faction colour and a label
 * such as "H4" for house 4. The ID is kept in Data, and a tap opens a nested factions screen for
 * it.
 */
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	internal class TouchHouseButton : TouchSmallButton
	{
		public TouchHouseButton ( int houseID ) : base()
		{
			

			
			buttonBase = GFXLibrary.TouchResourceCircle;
			
			ImageNorm = GFXLibrary.GetHouseIcon ( houseID );
			
			Size = InterfaceMgr.minButtonSize;
			
			SetColor ( GameEngine.Instance.World.getColorFromFaction ( houseID ) );
			
			if(houseID == 3 || houseID == 9)
				this.textColor = ColorTransforms.SysDrawToUnityColor( AssetLoader.styleManager.DarkTextColor() );
			
			addLabel ( "H" + houseID );
			
			Data = houseID;
			
			this.setClickDelegate( this.openHouse );
			
		}
		
		private void openHouse ()
		{
			// The handler reads the clicked control's Data, so the house ID set at construction
			// reaches the screen; with no clicked control nothing happens.
			CSDControl control = StaticClickedControl;
			
			if ( control != null )
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested ( new ScreenState_ViewFactions ( control.Data ) );
			}
		}
		
	}
}
