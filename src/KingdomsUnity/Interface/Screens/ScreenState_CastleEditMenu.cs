using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// The castle-edit hub opened by Modify: walls, defences, army and delete edit the castle,
	/// the preset buttons open the saved layouts, SAVE sends the changes and REVERT drops them.
	/// Every edit screen returns here.
	/// </summary>
	class ScreenState_CastleEditMenu : ScreenState
	{
		private TouchInterfacePanel m_panel;
		private bool deleting;
		private PresetType m_presetType;

		public ScreenState_CastleEditMenu()
		{
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			m_panel = panel;
			// The walls are lowered while editing, as in the tutorial's edit steps.
			GameEngine.Instance.Castle.toggleHeight(false, false);
			GameEngine.Instance.Castle.stopPlaceElement();

			enableControl(panel.castlePresetButton);
			enableControl(panel.troopPresetButton);
			showEditButtons(panel);

			panel.deleteButton.setClickDelegate(startDeleting);
			panel.buildWallsButton.setClickDelegate(openWalls);
			panel.buildDefencesButton.setClickDelegate(openDefences);
			panel.pickTroopsButton.setClickDelegate(openTroops);
			panel.commitBuildCommitButton.setClickDelegate(commitCastleChanges);
			panel.cancelBuildCommitButton.setClickDelegate(revertCastleChanges);
			panel.castlePresetButton.setClickDelegate(openCastlePresets);
			panel.troopPresetButton.setClickDelegate(openTroopPresets);
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			hideEditButtons(panel);
			panel.castlePresetButton.Visible = false;
			panel.castlePresetButton.setClickDelegate(null);
			panel.troopPresetButton.Visible = false;
			panel.troopPresetButton.setClickDelegate(null);
			panel.deleteButton.setClickDelegate(null);
			panel.buildWallsButton.setClickDelegate(null);
			panel.buildDefencesButton.setClickDelegate(null);
			panel.pickTroopsButton.setClickDelegate(null);
			panel.commitBuildCommitButton.setClickDelegate(null);
			panel.cancelBuildCommitButton.setClickDelegate(null);
			if (deleting)
			{
				stopDeleting();
			}
			InterfaceMgr.Instance.closePopover();
		}

		/// <summary>
		/// Presets being fetched, or the upload the presets menu sent on closing, report back here.
		/// </summary>
		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			PresetManager.Instance.ProcessDispatcher();
		}

		private void showEditButtons(TouchInterfacePanel panel)
		{
			enableControl(panel.deleteButton);
			enableControl(panel.buildWallsButton);
			enableControl(panel.buildDefencesButton);
			enableControl(panel.pickTroopsButton);
			enableControl(panel.commitBuildCommitButton);
			enableControl(panel.cancelBuildCommitButton);
		}

		private void hideEditButtons(TouchInterfacePanel panel)
		{
			panel.deleteButton.Visible = false;
			panel.buildWallsButton.Visible = false;
			panel.buildDefencesButton.Visible = false;
			panel.pickTroopsButton.Visible = false;
			panel.commitBuildCommitButton.Visible = false;
			panel.cancelBuildCommitButton.Visible = false;
		}

		private void openWalls()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WallMenu());
		}

		/// <summary>
		/// The build menu has no back button of its own: reversible, so a tap outside it comes
		/// back here.
		/// </summary>
		private void openDefences()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CastleBuildMenu());
		}

		private void openTroops()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceDefensiveTroops());
		}

		private void openCastlePresets()
		{
			openPresets(PresetType.CASTLE_LAYOUT);
		}

		private void openTroopPresets()
		{
			openPresets(PresetType.TROOP_DEFEND);
		}

		/// <summary>
		/// As on the attack screen: presets already loaded open at once, otherwise they are
		/// fetched first and opened from onPresetsLoaded.
		/// </summary>
		private void openPresets(PresetType type)
		{
			m_presetType = type;
			if (PresetManager.Instance.IsDataReady)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CastlePresets(type));
			}
			else
			{
				PresetManager.Instance.LoadMobilePresetsFromServer(onPresetsLoaded);
			}
		}

		private void onPresetsLoaded(bool success)
		{
			if (success)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CastlePresets(m_presetType));
			}
		}

		/// <summary>
		/// Touches on the castle now erase; the delete menu replaces the edit buttons until its
		/// Remove or Cancel is tapped.
		/// </summary>
		private void startDeleting()
		{
			deleting = true;
			hideEditButtons(m_panel);
			GameEngine.Instance.Castle.deleteType = CastleMap.DeleteType.ALL;
			GameEngine.Instance.Castle.startDeleting();
			m_panel.deleteMenu.populatePaintElementsMenu(GameEngine.Instance.Castle, finishDeleting, finishDeleting);
			m_panel.deleteMenu.selectTile(CastleMap.DeleteType.ALL);
			enableDockedMenu(m_panel.deleteMenu, true);
		}

		private void finishDeleting()
		{
			stopDeleting();
			dockedMenu = null;
			showEditButtons(m_panel);
		}

		private void stopDeleting()
		{
			deleting = false;
			GameEngine.Instance.Castle.stopPlaceElement();
			m_panel.deleteMenu.Hide();
		}

		private void commitCastleChanges()
		{
			GameEngine.Instance.Castle.commitCastle();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleNormal());
		}

		private void revertCastleChanges()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
				new ScreenState_ConfirmationPopup(
					SK.Text("Touch_BtnRevert", "Revert"),
					SK.Text("FORUMS_Are_You_Sure", "Are you sure?"),
					confirmRevert));
		}

		/// <summary>
		/// The castle and village are fetched again from the server, which drops every change not
		/// yet saved and gives back what the pending pieces cost.
		/// </summary>
		private void confirmRevert()
		{
			GameEngine.Instance.downloadCurrentVillage();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleNormal());
		}
	}
}
