/*
 * Shows a popup where the player types a village ID and jumps to that village on the world map.
 * The text field's change handler enables the Find on map button only when the text parses as an
 * int that the world returns a non-empty village name for. The button's handler parses the text
 * again and switches to the find-on-map state. ExitState hides the popup and background and turns
 * DX input back on.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_FindByID : ScreenState
	{
		private TouchTextField field;
		private CSD.CSDButton confirm;

		public ScreenState_FindByID ()
		{
		}

		/// <summary>
		/// Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			showPopup ();
			// DX input is ignored while the popup is open and turned back on in ExitState.
			ignoreDXInput = true;
			panel.popupBgd.Visible = true;
		}

		/// <summary>
		/// Shows the popup.
		/// </summary>
		private void showPopup()
		{
			CSD.CSDLabel container = CSD.CSDLabel.ButtonText ();
			container.Alignment = CSD.CSD_Text_Alignment.TOP_LEFT;
			container.Width = InterfaceMgr.minButtonSize.Width * 6;
			container.Height = InterfaceMgr.minButtonSize.Height * 2;
            container.Text = CommonTypes.SK.Text("SearchForVillagePopup_search_by_ID", "Search By Village ID");
			
			field = new TouchTextField (new EventHandler (onType), string.Empty);
			field.Position = new Point(0,InterfaceMgr.minButtonSize.Height);
			field.Size = new Size (container.Width, InterfaceMgr.textFieldheight);
			container.addControl (field);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay ().GetPopup (container, true);
            confirm = popup.AddButton(normalLogin, CommonTypes.SK.Text("MarketTradeScreen_Find_On_Map", "Find on map"));
			// Starts disabled because the field starts empty.
			confirm.Enabled = false;
		}

		/// <summary>
		/// Ons the type.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void onType(object sender, EventArgs e)
		{
			if (field.Text.Length > 0)
			{
				int result = 0;
				// For example, "1234" parses to 1234 and enables the button only if
				// getVillageName(1234) is non-empty, while "12a" fails to parse and leaves the
				// button disabled.
				bool parseResult = int.TryParse(field.Text,out result);
				confirm.Enabled = false;
				if (parseResult)
				{
					string name = GameEngine.Instance.World.getVillageName(result);
					if (name != string.Empty)
					{
						confirm.Enabled = true;
					}
				}
			}
		}

		private void normalLogin()
		{
			int result = 0;
			// The ID is parsed again from the field rather than kept from onType, so it matches
			// the text at the moment of the tap.
			bool parseResult = int.TryParse(field.Text,out result);
			if (parseResult)
			{
				InterfaceMgr.Instance.GetTouchInterface ().ChangeState (new ScreenStates.World.ScreenState_FindOnMap (result));
			}
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay ().HidePopup ();
			ignoreDXInput = false;
			panel.popupBgd.Visible = false;
		}
	}
}
