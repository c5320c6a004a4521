using UnityEngine;
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Collections.Generic;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
#if FORTRESS
using Kingdoms.Fortress;
#endif

namespace Kingdoms
{
    class PaintCastleMenu : HorizontalTileMenu
    {
        CastleMap castleMap;
        private List<TouchSmallButton> placementTiles;
        private TouchSmallButton deleteButton;
        private TouchSmallButton brushButton;

        public PaintCastleMenu(CastleMap castle) : base()
        {
            castleMap = castle;
            shorten(0);
        }

        public void populatePaintElementsMenu(CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate selecteElement, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate closeMenu, CastleMap castle)
        {
            castleMap = castle;
            MenuContent.clearControls();
            VillageMap village = GameEngine.Instance.Village;
            if (village == null) return;
            placementTiles = new List<TouchSmallButton>();

            clearTopRow();
            TouchSmallButton backButton = new TouchSmallButton();
            backButton.ImageNorm = GFXLibrary.TouchArrowDown;
            backButton.Size = InterfaceMgr.minButtonSize;
            backButton.addLabel(SK.Text("FORUMS_Back", "Back"));
            backButton.setClickDelegate(closeMenu);
            addOption(backButton);
            addDeleteButton();

            //Add Wall icon
            addCastleIcon(33, GFXLibrary.Btn_WoodWall, selecteElement);
            if (GameEngine.Instance.World.UserResearchData.Research_Fortification >= 3)
            {
                //Add Stone Wall icon
                addCastleIcon(34, GFXLibrary.Btn_StoneWall, selecteElement);
            }
            if (GameEngine.Instance.World.UserResearchData.Research_Defences >= 2)
            {
                //Add pits icon
                addCastleIcon(36, GFXLibrary.Btn_Pits, selecteElement);
            }
            if (GameEngine.Instance.World.UserResearchData.Research_Defences >= 7)
            {
                //Add moat icon
                addCastleIcon(35, GFXLibrary.Btn_Moat, selecteElement);
            }
            centerMenu();
            if (MenuContent.Width < Width)
                lockPosition = true;
        }

        private void addCastleIcon(int building_id, AssetLoading.BaseImage sprite, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate selectElementType)
        {
            TouchArtButton obj;
            obj = new TouchArtButton();
            obj.Data = building_id;
            obj.setClickDelegate(selectElementType);
            obj.ImageNorm = sprite;
            obj.Size = InterfaceMgr.minButtonSize;
            this.addResource(obj);
            placementTiles.Add(obj);

        }


        private void addDeleteButton()
        {
            deleteButton = new TouchSmallButton();
            deleteButton.setClickDelegate(undoPlacement);
            deleteButton.ImageNorm = GFXLibrary.TouchEraser;
            deleteButton.SetFlatIconColors(ARGBColors.White, AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
            deleteButton.addLabel(SK.Text("Touch_Undo", "Undo"));
            deleteButton.Size = InterfaceMgr.minButtonSize;
            addOption(deleteButton);
        }

        private void addBrushSizeButton(CastleMap.BrushSize brushSize)
        {
            brushButton = new TouchSmallButton();
            brushButton.setClickDelegate(changeBrushSize);
            if (brushSize == CastleMap.BrushSize.BRUSH_1X1)
                brushButton.ImageNorm = GFXLibrary.brush1x1;
            else if (brushSize == CastleMap.BrushSize.BRUSH_3X3)
                brushButton.ImageNorm = GFXLibrary.brush3x3;
            else if (brushSize == CastleMap.BrushSize.BRUSH_5X5)
                brushButton.ImageNorm = GFXLibrary.brush5x5;
            brushButton.SetFlatIconColors(AssetLoading.AssetLoader.styleManager.DarkTextColor(), AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
            brushButton.Size = InterfaceMgr.minButtonSize;
            addOption(brushButton);
        }

        private void undoPlacement()
        {
            castleMap.undoWallPlacement();
        }

        private void changeBrushSize()
        {
            if (castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_1X1)
                castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_3X3;
            else if (castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_3X3)
                castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_5X5;
            else if (castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_5X5)
                castleMap.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
            AssetLoading.BaseImage newImage = AssetLoading.BaseImage.Blank;
            if (castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_1X1)
                newImage = GFXLibrary.brush1x1;
            else if (castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_3X3)
                newImage = GFXLibrary.brush3x3;
            else if (castleMap.CurrentBrushSize == CastleMap.BrushSize.BRUSH_5X5)
                newImage = GFXLibrary.brush5x5;
            brushButton.ImageNorm = newImage;
            brushButton.Size = InterfaceMgr.minButtonSize;
        }

        public void deselectElementType()
        {
            castleMap.placementType = 0;
            castleMap.stopPlaceElement();
        }
    }
}
