/*
 * Builds the avatar editor's item and colour pickers. AvatarItemSelector fills pages of
 * AvatarItemButtons, four per page, with the valid items that AvatarManager returns for a
 * category; clicking one passes its item to the work-in-progress avatar's ChangeItem.
 * AvatarColourSelector does the same for the colour range of the chosen item, using
 * AvatarColourButton swatches; a click marks one swatch as selected and passes its colour to
 * SetItemColour. Each selector keeps a currentIndex for its first visible entry and an
 * updateButtons that removes every button and re-adds the visible page, so both paging and
 * reloading go through it. Each selector's init must run before its other methods so that its page
 * buttons exist.
 */
namespace Kingdoms
{
    using System.Collections.Generic;
    using System.Drawing;

    public class AvatarItemSelector : CustomSelfDrawPanel.CSDControl
    {
        /// <summary>
        /// currentIndex is the index in availableItems of the first item shown. It starts at 0 and
        /// moves only in steps of four.
        /// </summary>
        private int currentIndex;
        private CustomSelfDrawPanel.CSDButton prevPageButton = new CustomSelfDrawPanel.CSDButton();
        private CustomSelfDrawPanel.CSDButton nextPageButton = new CustomSelfDrawPanel.CSDButton();

        /// <summary>
        /// Holds the buttons built for the current category. They stay in the list while hidden and
        /// are discarded only when a new category is chosen.
        /// </summary>
        private List<AvatarItemButton> availableItems = new List<AvatarItemButton>();

        public void init()
        {
            Size = new System.Drawing.Size(740, 280);
            // The base size of 740 by 280 is scaled by UIScale; the 1.0f factor leaves it
            // unchanged.
            Size = new System.Drawing.Size((int)(Width * InterfaceMgr.UIScale * 1.0f), (int)(Height * InterfaceMgr.UIScale * 1.0f));

            prevPageButton.ImageNormAndOver = GFXLibrary.avatar_prev_page;
            prevPageButton.Size *= InterfaceMgr.UIScale;
            // The previous arrow sits slightly left of the control's edge, at -3 scaled. Both
            // arrows are centred vertically.
            prevPageButton.Position = new System.Drawing.Point(-3 * InterfaceMgr.UIScale, Height / 2 - prevPageButton.Height / 2);
            prevPageButton.setClickDelegate(prevPage);
            addControl(prevPageButton);
            prevPageButton.Visible = false;

            nextPageButton.ImageNormAndOver = GFXLibrary.avatar_next_page;
            nextPageButton.Size *= InterfaceMgr.UIScale;
            nextPageButton.Position = new System.Drawing.Point(Width - nextPageButton.Width, Height / 2 - nextPageButton.Height / 2);
            nextPageButton.setClickDelegate(nextPage);
            addControl(nextPageButton);
            nextPageButton.Visible = false;
        }

        public void onCategorySelected(AvatarItemType cat)
        {
            // The old buttons are removed as children before the list is cleared; otherwise they
            // would remain on this control with nothing tracking them.
            foreach (AvatarItemButton item in availableItems)
            {
                removeControl(item);
            }

            availableItems.Clear();

            foreach (AvatarItem item in AvatarManager.Instance.GetValidItems(cat))
            {
                AvatarItemButton button = new AvatarItemButton();
                // For a BODY item, init applies the item to the avatar at once, so loading the
                // BODY category changes the avatar without a click.
                button.init(item);

                availableItems.Add(button);
            }


            // Each new category starts on its first page.
            currentIndex = 0;
            updateButtons();
            invalidate();
        }

        public void clearAll()
        {
            // The list itself is kept; onCategorySelected removes and clears it before building
            // the next set.
            foreach (AvatarItemButton item in availableItems)
            {
                removeControl(item);
            }

            nextPageButton.Visible = false;
            prevPageButton.Visible = false;

            invalidate();
        }

        private void nextPage()
        {
            // Example with 10 items: the index goes 0, 4, 8 and stops there, because 8 + 4 is not
            // below 10.
            if (currentIndex + 4 >= availableItems.Count) return;

            currentIndex += System.Math.Min(4, availableItems.Count - currentIndex);
            updateButtons();
            invalidate();
        }

        private void prevPage()
        {
            if (currentIndex == 0) return;

            currentIndex = System.Math.Max(currentIndex - 4, 0);
            updateButtons();
            invalidate();
        }

        private void updateButtons()
        {
            // d serves both as the horizontal spacing between slots and as the vertical line on
            // which the buttons are centred.
            int d = 150 * InterfaceMgr.UIScale;

            foreach (AvatarItemButton item in availableItems)
                removeControl(item as CustomSelfDrawPanel.CSDControl);

            // The bound stops at the end of the list, so the last page may show fewer than four
            // buttons.
            for (int i = currentIndex; i < System.Math.Min(availableItems.Count, currentIndex + 4); i++)
            {
                // Slots start just right of the previous arrow. At UIScale 1, the third slot on a
                // page sits at prevPageButton.Width + 300.
                int x = prevPageButton.Width + (i - currentIndex) * d;

                availableItems[i].Position = new System.Drawing.Point(x, d - availableItems[i].Height / 2);
                addControl(availableItems[i]);
            }

            // With 10 items the next arrow shows while currentIndex is below 6, which means on the
            // pages starting at 0 and 4.
            nextPageButton.Visible = currentIndex < availableItems.Count - 4;
            prevPageButton.Visible = currentIndex > 0;

            invalidate();
        }
    }

    public class AvatarItemButton : CustomSelfDrawPanel.CSDButton
    {
        public AvatarItem Item;

        public void init(AvatarItem item)
        {
            Item = item;

            // The background is one of three sizes, chosen by category. A category not listed
            // here, such as BODY, gets no background image from this switch.
            switch (Item.Category)
            {
                case AvatarItemType.ARMS:
                case AvatarItemType.FACE:
                case AvatarItemType.HAIR:
                case AvatarItemType.HANDS:
                case AvatarItemType.HEAD:
                case AvatarItemType.SHOULDERS:
                {
                    ImageNormAndOver = GFXLibrary.avatar_item_background_small;
                }
                    break;
                case AvatarItemType.FEET:
                case AvatarItemType.FLOOR:
                case AvatarItemType.TABARD:
                case AvatarItemType.TORSO:
                {
                    ImageNormAndOver = GFXLibrary.avatar_item_background_med;
                }
                    break;
                case AvatarItemType.LEGS:
                case AvatarItemType.WEAPON:
                {
                    ImageNormAndOver = GFXLibrary.avatar_item_background_large;
                }
                    break;
                default:
                    break;
            }

            Size *= InterfaceMgr.UIScale;

            // The children are cleared so that calling init again does not stack a second preview
            // image.
            clearControls();

            // Items with a negative ItemID, and BODY items, get no preview image, only the
            // background.
            if (Item.ItemID > -1 && Item.Category != AvatarItemType.BODY)
            {
                CustomSelfDrawPanel.CSDImage image = new CustomSelfDrawPanel.CSDImage();

                image.Image = item.Image;
                image.Size *= InterfaceMgr.UIScale;
                // The offset is subtracted from the button centre, so the point at that offset
                // inside the image lands on the centre. Example at UIScale 1: a FACE item with
                // ItemID 1 returns (70, 55), which places the image at (Width/2 - 70, Height/2 -
                // 55).
                Point offset = GetPreviewOffset(item)*InterfaceMgr.UIScale;
                // compact is 1.0 in both branches, so CompactUI leaves the offset unchanged.
                float compact = (Kingdoms.Unity.Helper.PlatformSettings.CompactUI ? (1.0f) : (1.0f));
                image.Position = new Point(Width / 2 - (int)(offset.X * compact), Height / 2 - (int)(offset.Y * compact));

                addControl(image);
            }

            // BODY buttons get no click handler; their item is applied straight away instead.
            if (Item.Category != AvatarItemType.BODY)
            {
                setClickDelegate(onClick);
            }
            else
            {
                onClick();
            }

            invalidate();
        }

        /// <summary>
        /// Returns a fixed offset for each category and ItemID. An ItemID that a category does not
        /// list breaks out of the switch and gets the fallback (0, -300), which places the image
        /// 300 scaled units below the button centre. BODY returns one point for every ID.
        /// </summary>
        private Point GetPreviewOffset(AvatarItem item)
        {
            switch (item.Category)
            {
                case AvatarItemType.ARMS:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(70, 125);
                        case 1:
                            return new Point(70, 126);
                        case 2:
                            return new Point(70, 139);
                        case 3:
                            return new Point(70, 127);
                    }
                }
                    break;
                case AvatarItemType.FACE:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(70, 69);
                        case 1:
                            return new Point(70, 55);
                        case 2:
                            return new Point(71, 61);
                        case 3:
                            return new Point(70, 60);
                        case 4:
                            return new Point(70, 62);
                        case 5:
                            return new Point(71, 63);
                        case 6:
                            return new Point(71, 61);
                        case 7:
                            return new Point(70, 62);
                        case 8:
                            return new Point(70, 63);
                        case 9:
                            return new Point(69, 62);
                        case 10:
                            return new Point(70, 60);
                        case 11:
                            return new Point(70, 61);
                        case 12:
                            return new Point(70, 61);
                        case 13:
                            return new Point(70, 62);
                    }
                }
                    break;
                case AvatarItemType.FEET:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(82, 454);
                        case 1:
                            return new Point(81, 413);
                        case 2:
                            return new Point(82, 443);
                        case 3:
                            return new Point(81, 422);
                        case 4:
                            return new Point(82, 430);
                        case 5:
                            return new Point(82, 383);
                    }
                }
                    break;
                case AvatarItemType.FLOOR:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(81, 454);
                        case 1:
                            return new Point(77, 455);
                        case 2:
                            return new Point(79, 448);
                        case 3:
                            return new Point(78, 460);
                        case 4:
                            return new Point(79, 450);
                        case 5:
                            return new Point(78, 411);
                        case 6:
                            return new Point(79, 453);
                        case 7:
                            return new Point(77, 453);
                        case 8:
                            return new Point(79, 445);
                        case 9:
                            return new Point(76, 447);
                        case 10:
                            return new Point(78, 448);
                    }
                }
                    break;
                case AvatarItemType.HAIR:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(70, 33);
                        case 1:
                            return new Point(71, 47);
                        case 2:
                            return new Point(71, 52);
                        case 3:
                            return new Point(70, 48);
                        case 4:
                            return new Point(71, 53);
                        case 5:
                            return new Point(71, 49);
                    }
                }
                    break;
                case AvatarItemType.HANDS:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(70, 167);
                        case 1:
                            return new Point(70, 147);
                        case 2:
                            return new Point(70, 144);
                        case 3:
                            return new Point(70, 148);
                    }
                }
                    break;
                case AvatarItemType.HEAD:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(76, 58);
                        case 1:
                            return new Point(71, 53);
                        case 2:
                            return new Point(70, 48);
                        case 3:
                            return new Point(70, 33);
                        case 4:
                            return new Point(71, 51);
                        case 5:
                            return new Point(71, 35);
                        case 6:
                            return new Point(70, 48);
                        case 7:
                            return new Point(70, 41);
                        case 8:
                            return new Point(71, 35);
                        case 9:
                            return new Point(70, 53);
                        case 10:
                            return new Point(71, 32);
                        case 11:
                            return new Point(74, 57);
                    }
                }
                    break;
                case AvatarItemType.LEGS:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(67, 310);
                        case 1:
                            return new Point(67, 310);
                        case 2:
                            return new Point(69, 307);
                        case 3:
                            return new Point(67, 318);
                        case 4:
                            return new Point(68, 310);
                        case 5:
                            return new Point(74, 306);
                        case 6:
                            return new Point(70, 303);
                        case 7:
                            return new Point(73, 303);
                    }
                }
                    break;
                case AvatarItemType.SHOULDERS:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(72, 89);
                        case 1:
                            return new Point(71, 111);
                        case 2:
                            return new Point(72, 96);
                        case 3:
                            return new Point(70, 121);
                        case 4:
                            return new Point(70, 121);
                    }
                }
                    break;
                case AvatarItemType.TABARD:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(69, 195);
                        case 1:
                            return new Point(70, 190);
                        case 2:
                            return new Point(69, 195);
                        case 3:
                            return new Point(70, 190);
                        case 4:
                            return new Point(68, 159);
                        case 5:
                            return new Point(67, 162);
                        case 6:
                            return new Point(69, 201);
                        case 7:
                            return new Point(69, 185);
                    }
                }
                    break;
                case AvatarItemType.TORSO:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(71, 205);
                        case 1:
                            return new Point(71, 188);
                        case 2:
                            return new Point(70, 154);
                        case 3:
                            return new Point(70, 153);
                        case 4:
                            return new Point(65, 161);
                        case 5:
                            return new Point(67, 152);
                    }
                }
                    break;
                case AvatarItemType.WEAPON:
                {
                    switch (item.ItemID)
                    {
                        case 0:
                            return new Point(80, 270);
                        case 1:
                            return new Point(88, 272);
                        case 2:
                            return new Point(86, 284);
                        case 3:
                            return new Point(94, 300);
                        case 4:
                            return new Point(92, 299);
                        case 5:
                            return new Point(74, 276);
                        case 6:
                            return new Point(77, 267);
                    }
                }
                    break;
                case AvatarItemType.BODY:
                {
                    return new Point(72, 249);
                }
                default:
                    break;
            }

            return new Point(0, -300);
        }

        private void onClick()
        {
            // Applies this button's item to the work-in-progress avatar held by AvatarManager.
            AvatarManager.Instance.WIPAvatar.ChangeItem(Item);
        }
    }

    public class AvatarColourSelector : CustomSelfDrawPanel.CSDControl
    {
        /// <summary>
        /// Item is the avatar item whose colours are shown. It stays null until onItemSelected
        /// receives a non-null item.
        /// </summary>
        private AvatarItem Item;
        private int currentIndex;

        private List<AvatarColourButton> availableColours = new List<AvatarColourButton>();
        private CustomSelfDrawPanel.CSDButton prevPageButton = new CustomSelfDrawPanel.CSDButton();
        private CustomSelfDrawPanel.CSDButton nextPageButton = new CustomSelfDrawPanel.CSDButton();



        public void init()
        {
            // The base size of 470 by 128 is scaled by UIScale before the arrows are placed
            // against it.
            Size = new System.Drawing.Size(470, 128);
            Size *= InterfaceMgr.UIScale;

            prevPageButton.ImageNormAndOver = GFXLibrary.avatar_prev_page;
            prevPageButton.Size *= InterfaceMgr.UIScale;
            prevPageButton.Position = new System.Drawing.Point(0, Height / 2 - prevPageButton.Height / 2);
            prevPageButton.setClickDelegate(prevPage);
            addControl(prevPageButton);
            prevPageButton.Visible = false;

            nextPageButton.ImageNormAndOver = GFXLibrary.avatar_next_page;
            nextPageButton.Size *= InterfaceMgr.UIScale;
            nextPageButton.Position = new System.Drawing.Point(Width - nextPageButton.Width, Height / 2 - nextPageButton.Height / 2);
            nextPageButton.setClickDelegate(nextPage);
            addControl(nextPageButton);
            nextPageButton.Visible = false;
        }

        public void onItemSelected(AvatarItem newItem)
        {
            // The page resets to 0 only when an earlier item existed and the new one is null or
            // belongs to another colour group. Moving between items of the same group keeps the
            // current page.
            if (Item != null && (newItem == null || Item.ColourGroup != newItem.ColourGroup))
            {
                currentIndex = 0;
            }

            Item = newItem;

            foreach (AvatarColourButton b in availableColours)
                removeControl(b as CustomSelfDrawPanel.CSDControl);

            // With no colour group, the old swatches are removed from view along with both arrows.
            // The list is left as it is until the next item with colours rebuilds it.
            if (Item == null || Item.ColourGroup == AvatarColourGroup.NONE)
            {
                nextPageButton.Visible = false;
                prevPageButton.Visible = false;
                return;
            }

            availableColours.Clear();

            // One swatch is made per colour in the item's range, and the one equal to the item's
            // current colour starts selected.
            foreach (Color c in Item.ColourRange)
            {
                AvatarColourButton b = new AvatarColourButton();
                b.init(c, newItem);
                b.setSelected(c == Item.ItemColor);
                b.setClickDelegate(colourClick);
                availableColours.Add(b);
            }

            updateButtons();

            invalidate();
        }

        public void clearButtons()
        {
            foreach (AvatarColourButton b in availableColours)
            {
                removeControl(b as CustomSelfDrawPanel.CSDControl);
            }

            nextPageButton.Visible = false;
            prevPageButton.Visible = false;
        }

        private void colourClick()
        {
            // The clicked control is read from the panel's static StaticClickedControl. Every
            // swatch's highlight is then reset, so only the clicked swatch shows as selected.
            AvatarColourButton newSel = CustomSelfDrawPanel.StaticClickedControl as AvatarColourButton;

            foreach (AvatarColourButton b in availableColours)
            {
                b.setSelected(b == newSel);
            }

            // The colour change goes to the work-in-progress avatar, for the item stored by
            // onItemSelected.
            AvatarManager.Instance.WIPAvatar.SetItemColour(Item, newSel.ItemColour);
        }

        private void updateButtons()
        {
            foreach (AvatarColourButton b in availableColours)
                removeControl(b as CustomSelfDrawPanel.CSDControl);

            for (int i = currentIndex; i < System.Math.Min(availableColours.Count, currentIndex + 4); i++)
            {
                // Swatch slots are 80 apart: slot k is centred at (110 + 80k) times UIScale, so
                // the unscaled centres fall at 110, 190, 270 and 350 in the 470-wide control.
                int x = (70 + (i - currentIndex) * 80 + 40) * InterfaceMgr.UIScale - availableColours[i].Width / 2;

                availableColours[i].Position = new Point(x, Height / 2 - availableColours[i].Height / 2);
                addControl(availableColours[i]);
            }

            // The next arrow shows while more than four colours remain from currentIndex onward,
            // which matches the nextPage guard.
            nextPageButton.Visible = currentIndex < availableColours.Count - 4;
            prevPageButton.Visible = currentIndex > 0;

            invalidate();
        }

        private void nextPage()
        {
            // This follows the same paging rule as the item selector: the index advances by four
            // only while another page exists.
            if (currentIndex + 4 >= availableColours.Count) return;

            currentIndex += System.Math.Min(4, availableColours.Count - currentIndex);
            updateButtons();
            invalidate();
        }

        private void prevPage()
        {
            if (currentIndex == 0) return;

            currentIndex = System.Math.Max(currentIndex - 4, 0);
            updateButtons();
            invalidate();
        }
    }

    public class AvatarColourButton : CustomSelfDrawPanel.CSDControl
    {
        private AvatarItem Item;

        /// <summary>
        /// The colour is white by default until init sets the colour this swatch stands for.
        /// </summary>
        public Color ItemColour = ARGBColors.White;
        /// <summary>
        /// selectedImage is the highlight image, hidden until setSelected(true) is called.
        /// </summary>
        private CustomSelfDrawPanel.CSDImage selectedImage = new CustomSelfDrawPanel.CSDImage();

        public void init(Color col, AvatarItem item)
        {
            Item = item;

            ItemColour = col;

            selectedImage.Image = GFXLibrary.avatar_colour_swatch_selected;
            selectedImage.Size *= InterfaceMgr.UIScale;
            selectedImage.Position = Point.Empty;
            addControl(selectedImage);
            selectedImage.Visible = false;

            CustomSelfDrawPanel.CSDImage swatch = new CustomSelfDrawPanel.CSDImage();
            swatch.Image = GFXLibrary.avatar_colour_swatch;
            swatch.Size *= InterfaceMgr.UIScale;
            swatch.Position = Point.Empty;
            // The swatch image is tinted with the colour through Colorise, and the button takes
            // the swatch's scaled size.
            swatch.Colorise = ItemColour;
            addControl(swatch);

            Size = swatch.Size;
        }

        public void setSelected(bool isSelected)
        {
            selectedImage.Visible = isSelected;
        }
    }
}
