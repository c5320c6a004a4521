/*
 * Shows a popup for renaming the selected own village, with a title, the current name, a text
 * field and a Confirm button. Confirm checks the entry locally, registers testCallback and sends
 * the rename request. The callback reports the result, updates the local world copy of the name on
 * success and leaves the menu either way.
 */
using System;
using System.Drawing;
using Kingdoms;
using UnityEngine;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
	public class ScreenState_RenameVillage : ScreenState
	{
		/// <summary>
		/// Kept as fields because onChange, onConfirm and testCallback use them after showPopup
		/// returns.
		/// </summary>
		private TouchTextField textfield;
		private CSDLabel oldname;
		private CSDButton confirm;
		
		public ScreenState_RenameVillage()
		{
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			showPopup();
			panel.popupBgd.Visible = true;
			ignoreDXInput = true;
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			ignoreDXInput = false;
			panel.popupBgd.Visible = false;
		}
		
		private void showPopup()
		{
			CSDControl csd = new CSDControl();

			CSDLabel titleLabelText = CSDLabel.ButtonText();
			titleLabelText.Alignment = CSD_Text_Alignment.TOP_LEFT;
			// This width is replaced two lines down, when Size is set to the measured text.
			titleLabelText.Width = 1024 * InterfaceMgr.UIScale;
			titleLabelText.Text = SK.Text("ReinforcementsRetrieval_Rename_Village", "Rename Village");
			titleLabelText.Size = titleLabelText.TextSize;
			csd.addControl(titleLabelText);
			
			oldname = CSDLabel.LabelText();
			// Shows the name as the world data holds it; onConfirm rejects an entry equal to this
			// text.
			oldname.Text = GameEngine.Instance.World.getVillageNameOnly(InterfaceMgr.Instance.OwnSelectedVillage);
			oldname.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.textFieldheight);
			oldname.Height = oldname.TextSize.Height;
			oldname.Position = new Point(0, titleLabelText.Rectangle.Bottom + InterfaceMgr.padding);
			csd.addControl(oldname);
			
			textfield = new TouchTextField(onChange, string.Empty);
			textfield.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.textFieldheight);
			textfield.Position = new Point(0, oldname.Rectangle.Bottom + InterfaceMgr.padding);
			csd.addControl(textfield);
			// Content is as wide as the text field or as the title plus one minimum button width,
			// whichever is larger, and ends at the text field's bottom.
			csd.Size = new Size(Math.Max(textfield.Width, titleLabelText.Width + InterfaceMgr.minButtonSize.Width), textfield.Rectangle.Bottom);
			
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(csd, true);
			// Kept so onChange and onConfirm can enable and disable it.
			confirm = popup.AddButton(onConfirm, SK.Text("CastleMapPanel_Confirm", "Confirm"));
		}
		
		void onChange(object sender, EventArgs e)
		{
			confirm.Enabled = true;
		}
		
		void onConfirm()
		{
			// Disabled on first tap to avoid duplicate rename requests; a change to the name
			// enables it again, so invalid input can be corrected.
			confirm.Enabled = false;
			GameEngine.Instance.playInterfaceSound("RenameVillagePopup_rename");
			// Accepted names are 1 to 32 characters, pass both game-string checks, differ from the
			// current name and need a selected village ID of 0 or more; otherwise nothing is sent.
			if (textfield.Text.Length > 0 &&
			    textfield.Text.Length <= 32 &&
			    StringValidation.isValidGameString(textfield.Text) &&
			    StringValidation.notAllSpaces(textfield.Text) &&
			    textfield.Text != oldname.Text &&
			    InterfaceMgr.Instance.OwnSelectedVillage >= 0)
			{
				// Registered before the request, so the reply is routed to testCallback.
				RemoteServices.Instance.set_VillageRename_UserCallBack(testCallback);
				RemoteServices.Instance.VillageRename(InterfaceMgr.Instance.OwnSelectedVillage, textfield.Text);
			}
		}
		
		void testCallback(VillageRename_ReturnType returndata)
		{
			if (returndata.Success)
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VillageRenamed","Village renamed"));
				// Uses the village ID and name returned by the server, not the field's text.
				GameEngine.Instance.World.setVillageName(returndata.villageID, returndata.renamedName);
			}
			else
			{
				InterfaceMgr.Instance.showAlert( SK.Text("MENU_Rename_Error", "Rename Error"));
			}
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
	}
}
