/*
 * Builds one wide menu tile describing a village terrain type the player can convert to. The
 * constructor sizes the tile, adds a circular preview with a "Space" amount overlay, and fills a
 * resource panel according to the type. It then adds a tinted strip with a castle item showing
 * either a defence note or "Normal castle", and a Convert button. addResource places each resource
 * circle in a two-column grid inside the resource panel, in the order the switch adds them. The
 * Convert button opens a nested convert popup for the stored village ID and type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;
using CommonTypes;

using AssetLoading;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ConvertVillageTile : MenuTile
    {
        private CircleFrame frame;
        private CSDButton convertButton;
        /// <summary>
        /// Kept so the Convert button's lambda can pass the village ID and terrain type to the
        /// popup.
        /// </summary>
        private int m_villageID;
        private int m_villageType;


        // for resources
        private CSDImage resourcePanel = new CSDImage();
        /// <summary>
        /// The list's count before each add is the resource's slot index in the panel grid.
        /// </summary>
        private List<TouchResourceCircle> resources = new List<TouchResourceCircle>();


        public ConvertVillageTile(int villageID, int villageType)
        {
            m_villageID = villageID;
            m_villageType = villageType;


            // rect
            changeSize(new Size(WIDETILEWIDTH * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));

            // unit
            frame = addCircleFrame();
            // Only the X position is set; the frame keeps the Y it was given when it was added.
            frame.Position = new Point(InterfaceMgr.padding, frame.Y);

            CircleFramePage page = new CircleFramePage(GFXLibrary.getVillagePreviewImage(villageType), InterfaceMgr.bigButtonSize);
            frame.addPage(page);
            CircleTextOverlay overlay = frame.addTextOverlay();
            // The overlay starts with the "Space:" label, and each switch case appends an amount
            // word after the line break.
            overlay.Text = SK.Text("TOUCH_X_Space", "Space") + ":" + Environment.NewLine;

            // resources
            resourcePanel.Position = new Point(frame.Rectangle.Right, frame.Rectangle.Top);
            // The panel fills the width from the frame's right edge to the tile edge, minus
            // padding, and matches the frame's height.
            resourcePanel.Size = new Size(Width - resourcePanel.X - InterfaceMgr.padding, frame.Height);

            addControl(resourcePanel);

            string amountPlenty = SK.Text("Touch_AmountPlenty", "Plenty");
            string amountPlenty2 = SK.Text("Touch_AmountPlenty", "Plenty");
            string amountSome = SK.Text("Touch_AmountSome", "Some");
            string amountLittle = SK.Text("Touch_AmountLittle", "Little");
            string amountBoost = "+50%";
            string none = SK.Text("NewVillage_None", "None");
            // Stays empty unless a case sets a defence description; the castle item below depends
            // on this.
            string resourcesLine = string.Empty;

            // resources available by village type. More obvious resource types not shown, only privileged ones.
            switch (villageType)
            {
                // lowlands
                case 0:
                    tileName.Text = SK.Text("MapTypes_Lowland", "Lowland");
                    addResource(GameResource.WOOD, amountPlenty2);
                    addResource(GameResource.STONE, amountPlenty2);
                    addResource(GameResource.BREAD, amountPlenty2);
                    addResource(GameResource.VEGETABLES, amountPlenty2);
                    addResource(GameResource.METALWARE, amountLittle);
                    addResource(GameResource.IRON, amountLittle);
                    overlay.Text += (amountSome);
                    break;
                //Marsh
                case 6:
                    tileName.Text = SK.Text("MapTypes_Marsh", "Marsh");
                    addResource(GameResource.PITCH, amountBoost);
                    addResource(GameResource.CATAPULTS, amountBoost);
                    addResource(GameResource.MEAT, amountBoost);
                    addResource(GameResource.WOOD, amountLittle);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountLittle);
                    overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();

                    // The Marsh case is the only one that sets this line to the moat text;
                    // Mountain Peak, Highland and Forest set the natural-defences text.
                    resourcesLine = SK.Text("TOOLTIP_CARD_EFFECT_EXPLANATION_CARDTYPE_IMPROVED_MOATS", "Deeper Moats");
                    break;
                // salt flat
                case 5:
                    tileName.Text = SK.Text("MapTypes_Salt_Flat", "Salt Flat");
                    addResource(GameResource.SALT, amountPlenty2);
                    addResource(GameResource.CLOTHING, amountBoost);
                    addResource(GameResource.WOOD, amountLittle);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountLittle);
                    overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();
                    break;
                // River 1
                case 2:
                    tileName.Text = SK.Text("MapTypes_River", "River") + " 1";
                    addResource(GameResource.FISH, amountPlenty2);
                    addResource(GameResource.SPICES, amountPlenty2);
                    addResource(GameResource.WOOD, amountLittle);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountPlenty2);
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
                // River 2
                case 3:
                    tileName.Text = SK.Text("MapTypes_River", "River") + " 2";
                    addResource(GameResource.FISH, amountPlenty2);
                    addResource(GameResource.SILK, amountPlenty2);
                    addResource(GameResource.WOOD, amountLittle);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountPlenty2);
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
                //Mountain Peak
                case 4:
                    tileName.Text = SK.Text("MapTypes_Mountain_Peak", "Mountain Peak");
                    addResource(GameResource.STONE, amountPlenty);
                    addResource(GameResource.IRON, amountBoost);
                    addResource(GameResource.METALWARE, amountPlenty2);
                    addResource(GameResource.WOOD, amountLittle);
                    overlay.Text += (amountSome);
                    resourcesLine = SK.Text("Touch_NaturalDefences", "Natural defences");
                    break;
                // Highland
                case 1:
                    tileName.Text = SK.Text("MapTypes_Highland", "Highland");
                    addResource(GameResource.STONE, amountPlenty);
                    addResource(GameResource.IRON, amountPlenty2);
                    addResource(GameResource.METALWARE, amountPlenty2);
                    addResource(GameResource.WOOD, amountSome);
                    addResource(GameResource.PITCH, amountSome);
                    overlay.Text += (amountSome);
                    resourcesLine = SK.Text("Touch_NaturalDefences", "Natural defences");
                    break;
                // Valley Side
                case 8:
                    tileName.Text = SK.Text("MapTypes_Valley_Side", "Valley Side");
                    addResource(GameResource.WINE, amountPlenty2);
                    addResource(GameResource.WOOD, amountLittle);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountPlenty2);
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
                // Forest
                case 9:
                    tileName.Text = SK.Text("MapTypes_Forest", "Forest");
                    addResource(GameResource.WOOD, amountBoost);
                    addResource(GameResource.FURNITURE, amountBoost);
                    addResource(GameResource.VENISON, amountBoost);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountLittle);
                    overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();
                    resourcesLine = SK.Text("Touch_NaturalDefences", "Natural defences");
                    break;
                // Plains
                case 7:
                    tileName.Text = SK.Text("MapTypes_Plains", "Plains");
                    addResource(GameResource.BREAD, amountBoost);
                    addResource(GameResource.VEGETABLES, amountPlenty2);
                    addResource(GameResource.CHEESE, amountBoost);
                    addResource(GameResource.WOOD, amountLittle);
                    addResource(GameResource.STONE, amountLittle);
                    overlay.Text += (amountPlenty2);
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
            }

            // deffensive strength
            CSDImage secondaryDetailor = new CSDImage();
            secondaryDetailor.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
            // The strip is as wide as the frame and tall enough for a small grid cell, a line of
            // body text and three borders.
            secondaryDetailor.Size = new Size(frame.Width, 
                InterfaceMgr.smallGridSize.Height + (int)AssetLoader.styleManager.BodyTextSize() + (InterfaceMgr.border * 3));
            // It is placed above the bottom edge, leaving room for half a minimum-height button,
            // padding and a border. It is then centred horizontally.
            secondaryDetailor.Position = new Point(InterfaceMgr.border, Height - InterfaceMgr.minButtonSize.Height / 2 - InterfaceMgr.padding - secondaryDetailor.Height - InterfaceMgr.border);
            addControl(secondaryDetailor);
            secondaryDetailor.centerHorizontally();

            TouchCastleItem castleImage; 
            // With no defence line the castle item shows "Normal castle" with false; otherwise it
            // shows the defence text with true.
            if(resourcesLine == string.Empty)
            {
               castleImage = new TouchCastleItem(SK.Text("Touch_NormalCastle", "Normal castle"), false);
            }
            else
            {
                castleImage = new TouchCastleItem(resourcesLine, true);
            }

            secondaryDetailor.addControl(castleImage);
            castleImage.centerVertically();


            convertButton = new CSDButton();
            addGenericButton
            (
                SK.Text("TOUCH_Z_Convert", "Convert"),
                () => 
                    {   
                        // A nested state change opens the convert popup for this tile's village ID
                        // and terrain type.
                        InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ConvertVillagePopup(this.m_villageID, this.m_villageType));
                    }
            );
        }


        private void addResource(GameResource resource, string label)
        {
            // The index is taken before adding, so the first resource gets slot 0.
            int i = resources.Count;
            TouchResourceCircle res = new TouchResourceCircle(resource);
            res.ShowCustom(label, ColorTransforms.LightTint(AssetLoader.styleManager.DarkTextColor()));
            resources.Add(res);
            resourcePanel.addControl(res);
            // Resources go two per group in the small-button grid: i / 2 and i % 2 are passed as
            // the grid coordinates, so the fifth resource (i = 4) goes to (2, 0) and the sixth to
            // (2, 1).
            res.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, i / 2, i % 2);
        }
    }
}
