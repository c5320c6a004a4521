/*
 * Builds a wide menu tile that offers one village type for buying or converting. The tile holds a
 * circle frame with the type's preview image and a space overlay, a grid of resource circles for
 * what the terrain yields, a backdrop showing its defences, a requirements strip and an action
 * button. The constructor's switch on the village type number fills in the name, the resource
 * circles, the overlay amount and colour, and the defences text. addResource places each circle
 * from the running count of the resources list, and addRequirements spreads one circle per
 * requirement across its strip. The button is enabled only when the player's current captains,
 * gold and honour meet the requirements, and the village type is stored as Data on both the button
 * and the tile.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity;
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;
using System.Collections.Generic;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents.MenuTiles
{
    class BuyVillageTile : MenuTile
    {
        /// <summary>
        /// Parent for the terrain resource circles. It is positioned and sized in the constructor
        /// before the switch runs, so addResource can place circles inside it using grid positions
        /// relative to the panel.
        /// </summary>
        CSDImage resourcePanel = new CSDImage();

        /// <summary>
        /// Every circle added by addResource, in order of addition. Its count just before each add
        /// picks the grid cell for the next circle.
        /// </summary>
        List<TouchResourceCircle> resources = new List<TouchResourceCircle>();
        CSDButton buyButton;
        CircleFrame frame;

        /// <summary>
        /// buying only changes the button's label and style. In both modes, the enabled state comes
        /// from the same captains, gold and honour checks.
        /// </summary>
        public BuyVillageTile(bool buying, int villageType, double goldReq, double honourReq, CSD_ClickDelegate clickDelegate)
        {
            this.changeSize(new Size(WIDETILEWIDTH * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));

            frame = this.addCircleFrame();
            // Keeps the frame's vertical position from addCircleFrame and moves it to padding from
            // the left edge.
            frame.Position = new Point(InterfaceMgr.padding, frame.Y);

            CircleFramePage page = new CircleFramePage(GFXLibrary.getVillagePreviewImage(villageType), InterfaceMgr.bigButtonSize);
            frame.addPage(page);

            CircleTextOverlay overlay = frame.addTextOverlay();
            // The overlay's first line is the "Space" label. Each case of the switch appends a
            // second line with an amount word, and some cases also recolour the overlay.
            overlay.Text = CommonTypes.SK.Text("TOUCH_X_Space", "Space") + ":" + System.Environment.NewLine;

            //Resources holder
            resourcePanel.Position = new Point(frame.Rectangle.Right, frame.Rectangle.Top);
            // The panel starts at the frame's right edge and runs to padding before the tile's
            // right edge; its height matches the frame.
            resourcePanel.Size = new Size(this.Width - resourcePanel.X - InterfaceMgr.padding,frame.Height);
            addControl(resourcePanel);


            string stoneAmount = CommonTypes.SK.Text("Touch_AmountPlenty", "Plenty");
            string plenty = CommonTypes.SK.Text("Touch_AmountPlenty", "Plenty");
            string some = CommonTypes.SK.Text("Touch_AmountSome", "Some");
            string little = CommonTypes.SK.Text("Touch_AmountLittle", "Little");
            string bonus = "+50%";
            string normalDefences = CommonTypes.SK.Text("NewVillage_None", "None");
            // Stays empty unless a case sets it, and its emptiness later decides which castle item
            // is shown.
            string naturalDefences = string.Empty;
            // A type number that matches no case leaves the name and resources unset, leaves the
            // overlay at just "Space:", and falls through to the normal-castle item.
            switch (villageType)
            {
                case 0:         //lowland
                    tileName.Text = CommonTypes.SK.Text("MapTypes_Lowland", "Lowland");
                    addResource(GameResource.WOOD, plenty);
                    addResource(GameResource.STONE, plenty);
                    addResource(GameResource.BREAD, plenty);
                    addResource(GameResource.VEGETABLES, plenty);
                    addResource(GameResource.METALWARE, little);
                    addResource(GameResource.IRON, little);

                    overlay.Text += some;

                    break;
                case 6:        //marsh
                    tileName.Text = CommonTypes.SK.Text("MapTypes_Marsh", "Marsh");
                    addResource(GameResource.PITCH, bonus);
                    addResource(GameResource.CATAPULTS, bonus);
                    addResource(GameResource.MEAT, bonus);
                    addResource(GameResource.WOOD, little);
                    addResource(GameResource.STONE, little);

                    overlay.Text += little;
                    // Types with little space tint the overlay with the cancel colour and types
                    // with plenty use the confirm colour. Types with some space keep the overlay's
                    // default colour.
                    overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();
                    naturalDefences =  CommonTypes.SK.Text("TOOLTIP_CARD_EFFECT_EXPLANATION_CARDTYPE_IMPROVED_MOATS", "Deeper Moats");
                    break;
                case 5:        //salt flat
                    tileName.Text = CommonTypes.SK.Text("MapTypes_Salt_Flat", "Salt Flat");
                    addResource(GameResource.SALT, plenty);
                    addResource(GameResource.CLOTHING, bonus);
                    addResource(GameResource.WOOD, little);
                    addResource(GameResource.STONE, little);

                    overlay.Text += little;
                    overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();
                    break;
                case 2:        //River
                    // The two river types share one localised name and are told apart only by the
                    // appended " 1" or " 2".
                    tileName.Text = CommonTypes.SK.Text("MapTypes_River", "River") + " 1";
                    addResource(GameResource.FISH, plenty);
                    addResource(GameResource.SPICES, plenty);
                    addResource(GameResource.WOOD, little);
                    addResource(GameResource.STONE, little);

                    overlay.Text += plenty;
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
                case 3:        //River
                    tileName.Text = CommonTypes.SK.Text("MapTypes_River", "River") + " 2";
                    addResource(GameResource.FISH, plenty);
                    addResource(GameResource.SILK, plenty);
                    addResource(GameResource.WOOD, little);
                    addResource(GameResource.STONE, little);

                    overlay.Text += plenty;
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
                case 4:         //mountain peak
                    tileName.Text = CommonTypes.SK.Text("MapTypes_Mountain_Peak", "Mountain Peak");
                    addResource(GameResource.STONE, stoneAmount);
                    addResource(GameResource.IRON, bonus);
                    addResource(GameResource.METALWARE, plenty);
                    addResource(GameResource.WOOD, little);

                    overlay.Text += some;
                    naturalDefences = CommonTypes.SK.Text("Touch_NaturalDefences", "Natural defences");
                    break;
                case 1:        //highland
                    tileName.Text = CommonTypes.SK.Text("MapTypes_Highland", "Highland");

                    addResource(GameResource.STONE, stoneAmount);
                    addResource(GameResource.IRON, plenty);
                    addResource(GameResource.METALWARE, plenty);
                    addResource(GameResource.WOOD, some);
                    addResource(GameResource.PITCH, some);

                    overlay.Text += some;
                    naturalDefences = CommonTypes.SK.Text("Touch_NaturalDefences", "Natural defences");
                    break;

                case 8:        //valley side

                    tileName.Text = CommonTypes.SK.Text("MapTypes_Valley_Side", "Valley Side");

                    addResource(GameResource.WINE, plenty);
                    addResource(GameResource.WOOD, little);
                    addResource(GameResource.STONE, little);

                    overlay.Text += plenty;
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
                case 9:        //forest

                    tileName.Text = CommonTypes.SK.Text("MapTypes_Forest", "Forest");
                    addResource(GameResource.WOOD, bonus);
                    addResource(GameResource.FURNITURE, bonus);
                    addResource(GameResource.VENISON, bonus);
                    addResource(GameResource.STONE, little);

                    overlay.Text += little;
                    overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();
                    naturalDefences = CommonTypes.SK.Text("Touch_NaturalDefences", "Natural defences");
                    break;
                case 7:        //plains

                    tileName.Text = CommonTypes.SK.Text("MapTypes_Plains", "Plains");
                    addResource(GameResource.BREAD, bonus);
                    addResource(GameResource.VEGETABLES, plenty);
                    addResource(GameResource.CHEESE, bonus);
                    addResource(GameResource.WOOD, little);
                    addResource(GameResource.STONE, little);

                    overlay.Text += plenty;
                    overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                    break;
            }

            CSDImage specialBackdrop = new CSDImage();
            specialBackdrop.Image = AssetLoader.styleManager.DarkTint();
            // The height formula (small grid height, plus body text size, plus three borders) is
            // the same one addRequirements uses. The position is also the same: the bottom edge
            // sits one border, one padding and half a minimum button height above the tile's
            // bottom. So this backdrop under the frame lines up with the requirements strip to its
            // right.
            specialBackdrop.Size = new Size(frame.Width, InterfaceMgr.smallGridSize.Height + (int)AssetLoader.styleManager.BodyTextSize() + InterfaceMgr.border +InterfaceMgr.border+ InterfaceMgr.border);
            specialBackdrop.Position = new Point(InterfaceMgr.border, Height - InterfaceMgr.minButtonSize.Height / 2 - InterfaceMgr.padding - specialBackdrop.Height - InterfaceMgr.border);
            addControl(specialBackdrop);


            TouchCastleItem castle;

            // Only marsh, mountain peak, highland and forest set naturalDefences; they show that
            // text with the flag true. Every other type gets the generic normal-castle label with
            // the flag false.
            if (naturalDefences == string.Empty)
            {
                castle = new TouchCastleItem(CommonTypes.SK.Text("Touch_NormalCastle", "Normal castle"), false);
            }
            else
            {
                castle = new TouchCastleItem(naturalDefences, true);
            }

            // Centres the castle item inside the backdrop on both axes.
            castle.Position = new Point(specialBackdrop.Width / 2 - castle.Width / 2, specialBackdrop.Height / 2 - castle.Height / 2);
            specialBackdrop.addControl(castle);



            // Gold and one captain are always required, and honour is added only when honourReq is
            // above zero, so the strip shows two or three circles.
            Dictionary<Kingdoms.GameResource, double> requirements = new Dictionary<GameResource, double>();
            
            requirements.Add(GameResource.GOLD, goldReq);

            if (honourReq > 0)
            {
                requirements.Add(GameResource.HONOUR, honourReq);
            }
            requirements.Add(GameResource.CAPTAINS, 1);

            CSDImage requirementTile = addRequirements(requirements);

            

            ResourceTracker captainsTracker = ResourceTracker.Create(Kingdoms.GameResource.CAPTAINS);
            
            // Totals are read once at construction and nothing in this class reads them again, so
            // the button reflects the resources held when the tile was built.
            bool gotCaptains = captainsTracker.GetValue() > 0;
            ResourceTracker goldTracker = ResourceTracker.Create(Kingdoms.GameResource.GOLD);
            double gold = goldTracker.GetValue();
            ResourceTracker honourTracker = ResourceTracker.Create(Kingdoms.GameResource.HONOUR);
            double honour = honourTracker.GetValue();

            bool goldbool = gold >= goldReq;
            // An honourReq of zero counts as met whatever honour the player has.
            bool honourbool = (honourReq == 0) || honour >= honourReq;

            if (!buying)
            {
                buyButton = addGenericButton( CommonTypes.SK.Text("Touch_ConvertVillage", "Convert Village"), clickDelegate);
            }
            else
            {
                if(gotCaptains && goldbool && honourbool)
                {
                    buyButton = addGenericButton(CommonTypes.SK.Text("BuyVillage_Establish_Village", "Establish Village"), clickDelegate);
                }
                else
                {
                    // An unaffordable purchase gets the alternate button style; it is also
                    // disabled just below.
                    buyButton = addGenericButtonAlt(CommonTypes.SK.Text("BuyVillage_Establish_Village", "Establish Village"), clickDelegate);
                }
            }

            // Worked example: goldReq 1000 with 800 gold makes goldbool false, so the button is
            // disabled even if captains and honour are sufficient.
            buyButton.Enabled = gotCaptains && goldbool && honourbool;


            // The click delegate can read the village type from the button's Data.
            buyButton.Data = villageType;
            Data = villageType;
        }
        void addResource(GameResource resource, string label)
        {
            // The count is taken before the add, so the first circle uses counter 0.
            int counter = resources.Count;
            TouchResourceCircle resourceCircle = new TouchResourceCircle(resource);
            resourceCircle.ShowCustom(label, ColorTransforms.LightTint(AssetLoader.styleManager.DarkTextColor()));
            resources.Add(resourceCircle);

            resourcePanel.addControl(resourceCircle);
            // The pair (counter / 2, counter % 2) fills the grid two cells at a time. Circles 0
            // and 1 get (0,0) and (0,1), circles 2 and 3 get (1,0) and (1,1), and a six-resource
            // type such as lowland ends at (2,1).
            resourceCircle.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, (counter / 2), counter % 2);
        }
        /// <summary>
        /// Relies on frame and the tile's Height already being set, as the constructor does before
        /// calling it. Returns the strip after adding it to the tile.
        /// </summary>
        public CSDImage addRequirements(Dictionary<Kingdoms.GameResource, double> requirements)
        {
            CSDImage result = new CSDImage();
            result.Image = AssetLoader.styleManager.DarkTint();
            result.Height = InterfaceMgr.smallGridSize.Height + (int)AssetLoader.styleManager.BodyTextSize() + InterfaceMgr.border + InterfaceMgr.border + InterfaceMgr.border;
            // Sits just right of the frame at the same bottom-aligned height as the defences
            // backdrop.
            result.Position = new Point(frame.Rectangle.Right + InterfaceMgr.border, Height - InterfaceMgr.minButtonSize.Height / 2 - InterfaceMgr.padding - result.Height - InterfaceMgr.border);
            // Width is computed after Position because it depends on result.X, so the strip
            // reaches one border short of the tile's right edge.
            result.Width = Width - result.X- InterfaceMgr.border;
            
            addControl(result);


            CSDLabel requirementsLabel = CSDLabel.BodyText();
            requirementsLabel.Position = new Point(0, InterfaceMgr.border);
            requirementsLabel.Size = new Size(result.Width, 50);
            requirementsLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
            requirementsLabel.Color = AssetLoader.styleManager.LightTextColor();
            result.addControl(requirementsLabel);

            requirementsLabel.Text = CommonTypes.SK.Text("Preset_Requirements", "Requirements");

            int counter;
            // An empty dictionary skips layout, which also avoids dividing by a zero count.
            if (requirements.Count > 0)
            {
                counter = 0;
                // The inner width is split into equal segments, one per requirement.
                int segWidth = (result.Width - InterfaceMgr.padding - InterfaceMgr.padding) / requirements.Count;
                foreach (KeyValuePair<GameResource, double> kvp in requirements)
                {
                    TouchResourceCircle resourceCircle = new TouchResourceCircle(kvp.Key);
                    // Each circle is centred in its segment and bottom-aligned in the strip.
                    // Example: width 400, padding 10 and three entries give segWidth (400-20)/3 =
                    // 126, so circle centres fall at 73, 199 and 325 before subtracting half the
                    // circle width.
                    resourceCircle.Position = new Point(InterfaceMgr.padding + (segWidth * counter) + (segWidth / 2) - resourceCircle.Width / 2, result.Height - resourceCircle.Height - InterfaceMgr.border);
                    resourceCircle.ShowRequirement(kvp.Value);
                    result.addControl(resourceCircle);

                    counter++;
                }
            }


            return result;
        }

    }
}
