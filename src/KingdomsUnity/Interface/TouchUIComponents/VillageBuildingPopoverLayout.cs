/*
 * Builds the base popover for a selected village building: a title label with the building's name
 * and, inside it on the right, small Move and Delete buttons. Move puts the village into
 * building-placement mode at the building's current tile and switches the touch interface to the
 * move-building screen. Delete queues the building for deletion, or cancels a pending one, and
 * then closes the menu. Width is fixed from minButtonSize, and TitleWidth shrinks the title by one
 * button width for each button shown.
 */
using System;
using Kingdoms;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public class VillageBuildingPopoverLayout : CSDControl
	{
		public VillageBuildingPopoverLayout(VillageMapBuilding building)
		{
			m_building = building;
			
			// Width is set first because TitleWidth and both button positions are computed from
			// it.
			Width = (int)((float)InterfaceMgr.minButtonSize.Width * 4.5f);
			
			buildingName = CSDLabel.ButtonText();
			buildingName.Text = CommonTypes.VillageBuildingsData.getBuildingName(building.buildingType);
			buildingName.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			
			buildingName.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
			buildingName.Size = new Size(TitleWidth, InterfaceMgr.minButtonSize.Height);
			addControl(buildingName);

			if(buildingName.Text.Contains(" "))
				buildingName.FitTextInSize();
			else
				buildingName.FitTextOnRow();
			
			Height = buildingName.Rectangle.Bottom;
			
			if(IsMovable)
			{
				moveButton = new TouchSmallButton(GFXLibrary.TouchIsoMove, moveThis, CommonTypes.SK.Text("Touch_Move", "Move"));
				buildingName.addControl(moveButton);
				moveButton.centerVertically(Width - moveButton.Width - InterfaceMgr.border);
			}

			if(IsDeletable)
			{
				string deleteText = (building.isDeleting() ? CommonTypes.SK.Text("GENERIC_Cancel", "Cancel") : CommonTypes.SK.Text("GENERIC_Delete", "Delete"));
				deleteButton = new TouchSmallButton(GFXLibrary.TouchEraser, deleteText);
				deleteButton.SetColor(AssetLoader.styleManager.ButtonCancelColor());
				deleteButton.setConfirmationDelegate(deleteThis);
				buildingName.addControl(deleteButton);
				// Positioned from moveButton's left edge, so moveButton must already exist;
				// IsMovable always returning true guarantees that.
				deleteButton.centerVertically(moveButton.Rectangle.Left - deleteButton.Width - InterfaceMgr.border);
			}
		}

		protected bool IsMovable{ get{ return true; }}
		/// <summary>
		/// Building types 0, 2, 3 and 35 never get a delete button.
		/// </summary>
		protected bool IsDeletable{ get{ return m_building.buildingType != 0 && m_building.buildingType != 2 && m_building.buildingType != 3 && m_building.buildingType != 35; } }

		protected int ButtonWidth{ get { return Width - InterfaceMgr.padding * 2; }}
		
		int TitleWidth
		{
			get
			{
				int width = 0;
				if(IsMovable)
					width += InterfaceMgr.minButtonSize.Width;
				if(IsDeletable)
					width += InterfaceMgr.minButtonSize.Width;
				
				// E.g. Width 450, button width 100 and padding 10 with both buttons shown give 450
				// - 200 - 10 = 240.
				return Width - width - InterfaceMgr.padding;
			}
		}
		
		/// <summary>
		/// Call after Width changes so the title and buttons follow the new size.
		/// </summary>
		protected void refreshButtons()
		{
			buildingName.Width = TitleWidth;

			if(IsMovable)
				moveButton.centerVertically(Width - moveButton.Width - InterfaceMgr.border);
			if(IsDeletable)
				deleteButton.centerVertically(moveButton.Rectangle.Left - deleteButton.Width - InterfaceMgr.border);
		}

		protected virtual void moveThis()
		{
			// Moving requires an active premium token; otherwise only an alert is shown.
			if(!GameEngine.Instance.premiumTokenManager.PremiumInPlay)
			{
				InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("Touch_PremiumRequired", "Premium Token Required"));
				return;
			}
			
			if(GameEngine.Instance.Village != null && m_building != null)
			{
				// The location is read before startMoveBuildings so that placement starts on the
				// building's current tile.
				Point p = m_building.buildingLocation;
				GameEngine.Instance.Village.startMoveBuildings(m_building);
				GameEngine.Instance.Village.movePlacementBuildingToTile(p);
				GameEngine.Instance.Village.updatePlacementGrid();
				
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_MoveVillageBuilding());
			}
		}
		
		protected virtual void deleteThis()
		{
			if(!m_building.isDeleting())
			{
				// With three deletions already pending the request is dropped, though the menu
				// still closes below.
				if(GameEngine.Instance.Village.getNumDeleting() < 3)
					GameEngine.Instance.Village.deleteBuilding(m_building);
			}
			else GameEngine.Instance.Village.cancelDeleteBuilding(m_building);
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}


		protected CSDLabel buildingName;
		protected CSDButton moveButton;

		protected CSDButton deleteButton;
		protected VillageMapBuilding m_building;
	}
}
