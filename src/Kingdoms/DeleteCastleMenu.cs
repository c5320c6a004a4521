/*
 * Builds a horizontal touch menu for deleting castle elements: a cancel and a remove button that
 * fire the caller's delegates, an undo button, and two filter buttons for buildings and walls.
 * Each filter button stores its CastleMap.DeleteType in dataObject; a click writes that type to
 * the shared CastleMap, and clicking the active filter again reverts it to ALL. selectTile then
 * highlights the button whose stored type matches. populatePaintElementsMenu must run first,
 * because it sets castleMap and placementTiles, which the other methods read.
 */
using System.Collections.Generic;
using UnityEngine;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;

using CommonTypes;

namespace Kingdoms {
	class DeleteCastleMenu:HorizontalTileMenu {
		private CastleMap castleMap;
		private List<TouchSmallButton> placementTiles;
		private TouchSmallButton undoButton;
		private TouchSmallButton brushButton;
		public DeleteCastleMenu()
			: base() {
			shorten(0);
		}
		public void populatePaintElementsMenu(CastleMap castle, CSD_ClickDelegate closeDelegate,
			CSD_ClickDelegate cancelDelegate) {
			this.castleMap = castle;
			this.MenuContent.clearControls();
			VillageMap villageMap = GameEngine.Instance.Village;
			// Without a village the menu stays empty, but castleMap is already stored.
			if (villageMap == null)
				return;

			placementTiles = new List<TouchSmallButton>();

			this.clearTopRow();
			// Despite its name, this button shows the cross and fires cancelDelegate; cancelButton
			// below fires closeDelegate.
			TouchSmallButton submitButton = new TouchSmallButton();
			submitButton.ImageNorm = GFXLibrary.TouchCross;
			submitButton.Size = InterfaceMgr.minButtonSize;
			submitButton.addLabel(SK.Text("GENERIC_Cancel", "Cancel"));
			submitButton.setClickDelegate(cancelDelegate);
			addOption(submitButton);

			TouchSmallButton cancelButton = new TouchSmallButton();
			cancelButton.ImageNorm = GFXLibrary.TouchTick;
			cancelButton.Size = InterfaceMgr.minButtonSize;
			cancelButton.Highlighted = true;
			cancelButton.addLabel(SK.Text("GENERIC_Remove", "Remove"));
			cancelButton.setClickDelegate(closeDelegate);
			addOption(cancelButton);

			this.addUndoButton();

			// Only these two buttons enter placementTiles, so ALL never matches a highlighted
			// button.
			this.addCastleIcon(CastleMap.DeleteType.BUILDINGS, GFXLibrary.TouchCastle_Towers);
			this.addCastleIcon(CastleMap.DeleteType.WALLS, GFXLibrary.TouchCastle_Walls);

			centerMenu();
			// Content narrower than the menu fits without scrolling, so the strip is locked in
			// place.
			if (MenuContent.Width < Width)
				lockPosition = true;

		}
		private void addCastleIcon(CastleMap.DeleteType deleteType, BaseImage sprite) {
			TouchSmallButton button = new TouchSmallButton();
            // selectDeleteType and selectTile read this back with a cast, so every entry in
            // placementTiles must carry a DeleteType.
            button.dataObject = deleteType;
            button.setClickDelegate(this.selectDeleteType);
			button.ImageNorm = sprite;
			button.Size = InterfaceMgr.minButtonSize;
			addResource(button);
			if (deleteType == CastleMap.DeleteType.BUILDINGS)
				button.addLabel(SK.Text("VillageMapPanel_Buildings", "Buildings"));
			if (deleteType == CastleMap.DeleteType.WALLS)
				button.addLabel(SK.Text("Touch_Walls", "Walls"));

			placementTiles.Add(button);
		}
		private void addUndoButton() {
			this.undoButton = new TouchSmallButton();
			undoButton.setClickDelegate(this.undoDelete);
			undoButton.ImageNorm = GFXLibrary.TouchMailReply;
			undoButton.Size = InterfaceMgr.minButtonSize;
			undoButton.addLabel(SK.Text("Touch_Undo", "Undo"));
			this.addResource(undoButton);
		}

		/// <summary>
		/// Sets the icon for the starting brush size; a size other than the three listed leaves
		/// ImageNorm unset.
		/// </summary>
		private void addBrushSizeButton(CastleMap.BrushSize brushSize) {
			this.brushButton = new TouchSmallButton();
			brushButton.setClickDelegate(this.changeBrushSize);

			if(brushSize == CastleMap.BrushSize.BRUSH_1X1)
				brushButton.ImageNorm = GFXLibrary.brush1x1;
			else if(brushSize == CastleMap.BrushSize.BRUSH_3X3)
				brushButton.ImageNorm = GFXLibrary.brush3x3;
			else if(brushSize == CastleMap.BrushSize.BRUSH_5X5)
				brushButton.ImageNorm = GFXLibrary.brush5x5;

			brushButton.SetFlatIconColors(AssetLoader.styleManager.DarkTextColor(), AssetLoader.styleManager.ButtonNormalColor());
			brushButton.Size = InterfaceMgr.minButtonSize;
			addOption(brushButton);
		}

		/// <summary>
		/// Highlights only buttons whose stored type equals deleteType; passing ALL clears both
		/// highlights.
		/// </summary>
		public void selectTile(CastleMap.DeleteType deleteType) {
			foreach (TouchSmallButton ctrl in placementTiles) {
				ctrl.Highlighted = ((CastleMap.DeleteType)ctrl.dataObject) == deleteType;
			}
		}

		/// <summary>
		/// Cycles 1x1 to 3x3 to 5x5 and back to 1x1, then picks the icon from the new size;
		/// brushButton must already exist from addBrushSizeButton.
		/// </summary>
		private void changeBrushSize() {
			if(castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_1X1)
				castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_3X3;
			else if(castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_3X3)
				castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_5X5;
			else if(castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_5X5)
				castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
			// Stays Blank if the current size matches none of the three cases.
			BaseImage newIcon = BaseImage.Blank;
			
			if(castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_1X1)
				newIcon = GFXLibrary.brush1x1;
			else if(castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_3X3)
				newIcon = GFXLibrary.brush3x3;
			else if(castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_5X5)
				newIcon = GFXLibrary.brush5x5;

			brushButton.ImageNorm = newIcon;
			brushButton.Size = InterfaceMgr.minButtonSize;
		}

		private void undoDelete() {
			// Before the menu is populated, undo does nothing.
			if (castleMap != null)
				castleMap.undoLastDelete();
		}

		private void selectDeleteType() {
			if (CustomSelfDrawPanel.StaticClickedControl != null) {
				CastleMap.DeleteType o = (CastleMap.DeleteType)CustomSelfDrawPanel.StaticClickedControl.dataObject;

                // Toggle, e.g. with WALLS active, tapping Walls gives ALL and clears the
                // highlights, while tapping Buildings gives BUILDINGS.
                if (castleMap.deleteType == o)
                    o = CastleMap.DeleteType.ALL;

                castleMap.deleteType = o;
				this.selectTile(o);
			}
		}
		
		public void deselectElementType() {
			this.selectTile(CastleMap.DeleteType.ALL);
			// Also resets placementType to 0 and ends any placement in progress; castleMap must
			// already be set.
			castleMap.placementType = 0;
			castleMap.stopPlaceElement();
		}
	}
}
