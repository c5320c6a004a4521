/*
 * Lays out a popover grid of card-filter buttons together with a caption. One constructor shows
 * eight fixed category values in a 4-by-2 grid; the other shows the subcategories of a category,
 * two per row. Each button stores its value in Data, calls the caller's click delegate, and is
 * tinted when its value matches the active one. The popover's size comes from the furthest button
 * edges, and the caption sits one border below the grid.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class CardFilterPopoverLayout : CSDControl
    {
        /// <summary>
        /// Read by createFilterButton, so each constructor assigns it before any button is created.
        /// </summary>
        CSD_ClickDelegate onClickDelegate;
        /// <summary>
        /// Caption placed below the button grid.
        /// </summary>
        CSDLabel name = CSDLabel.ButtonText();

        public CardFilterPopoverLayout(int activeCategory, CSD_ClickDelegate changeFilterClick)
        {
            // The first index goes to getSmallButtonGridPosition as the first grid coordinate and
            // the second as the other, so this array holds four by two positions.
            TouchSmallButton[,] buttons = new TouchSmallButton[4, 2];
            // Must be set before the createFilterButton calls below, which attach it to each
            // button.
            onClickDelegate = changeFilterClick;

            // Eight fixed values; only the one equal to activeCategory gets the confirm tint.
            buttons[0, 0] = createFilterButton(4096, activeCategory);
            buttons[1, 0] = createFilterButton(8192, activeCategory);
            buttons[2, 0] = createFilterButton(16384, activeCategory);
            buttons[3, 0] = createFilterButton(32768, activeCategory);
            buttons[0, 1] = createFilterButton(65536, activeCategory);
            buttons[1, 1] = createFilterButton(131072, activeCategory);
            buttons[2, 1] = createFilterButton(262144, activeCategory);
            buttons[3, 1] = createFilterButton(524288, activeCategory);

            // Add buttons
            Point maxSize = Point.Empty;
            // Places and adds each button while tracking the furthest right and bottom edges.
            for (int i = 0; i < buttons.GetLength(0); ++i)
            {
                for (int j = 0; j < buttons.GetLength(1); ++j)
                {
                    if (buttons[i, j] != null)
                    {
                        buttons[i, j].Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, i, j);
                        this.addControl(buttons[i, j]);
                        // Also, find the max rectangle
                        if (buttons[i, j].Rectangle.Right > maxSize.X)
                            maxSize.X = buttons[i, j].Rectangle.Right;
                        // Positions are measured from the top-left, so the largest right and
                        // bottom edges give the grid's full extent.
                        if (buttons[i, j].Rectangle.Bottom > maxSize.Y)
                            maxSize.Y = buttons[i, j].Rectangle.Bottom;
                    }
                }
            }

            // The control starts exactly as large as the button grid.
            Size = new Size(maxSize.X, maxSize.Y);

            // The label width matches the grid; its height is reset to the measured text height
            // once the text is set.
            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            // Localized prefix followed by the name of the active category.
            name.Text = SK.Text("TOOLTIPS_CARD_WINDOW_FILTER", "Filter Cards: ") + CardFilters.getName(activeCategory);
            // One border gap below the lowest button.
            name.Position = new Point(0, maxSize.Y + InterfaceMgr.border);
            name.Height = name.TextSize.Height;
            // The popover grows to include the caption.
            Height = name.Rectangle.Bottom;
            addControl(name);
        }

        /// <summary>
        /// Constructor for the subfilter popover
        /// </summary>
        public CardFilterPopoverLayout(int activeCategory, int activeSubcategory, CSD_ClickDelegate changeFilterClick)
        {
            // Set first because createFilterButton reads it in the loop below.
            onClickDelegate = changeFilterClick;

            // Don't bother with filter types that aren't available. Otherwise we'd need an extra row.
            int[] subcategories = CardTypes.getSubCategories(activeCategory);
            // Rows are the count divided by two, rounded up: 5 subcategories give 5 / 2 = 2 plus 1
            // for the remainder, so 3 rows. An empty array gives 0 rows, no buttons and zero
            // width.
            int cols = 2;
            int rows = subcategories.Length / cols;
            if (subcategories.Length % cols != 0)
                rows++;

            TouchSmallButton[,] buttons = new TouchSmallButton[rows, cols];
            for (int i = 0; i < subcategories.Length; ++i)
            {
                // Fills row by row: i = 3 gives row 1, column 1.
                int row = i / cols;
                int col = i % cols;
                buttons[row, col] = createFilterButton(subcategories[i], activeSubcategory);
            }

            // Add buttons
            Point maxSize = Point.Empty;
            for (int i = 0; i < buttons.GetLength(0); ++i)
            {
                for (int j = 0; j < buttons.GetLength(1); ++j)
                {
                    // With an odd count the last row's second slot stays null and is skipped.
                    if (buttons[i, j] != null)
                    {
                        buttons[i, j].Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, i, j);
                        this.addControl(buttons[i, j]);
                        // Also, find the max rectangle
                        if (buttons[i, j].Rectangle.Right > maxSize.X)
                            maxSize.X = buttons[i, j].Rectangle.Right;
                        if (buttons[i, j].Rectangle.Bottom > maxSize.Y)
                            maxSize.Y = buttons[i, j].Rectangle.Bottom;
                    }
                }
            }

            // The control starts at the grid's extent.
            Size = new Size(maxSize.X, maxSize.Y);

            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            // Shows the subcategory's name when one is set above zero; otherwise it shows the
            // category's name.
            if (activeSubcategory > 0)
            {
                name.Text = SK.Text("TOOLTIPS_CARD_WINDOW_SUBFILTER", "Subfilter Cards: ") + CardFilters.getName(activeSubcategory);
            }
            else
            {
                name.Text = SK.Text("TOOLTIPS_CARD_WINDOW_SUBFILTER", "Subfilter Cards: ") + CardFilters.getName(activeCategory);
            }
            // One border gap below the grid, then the height grows to the caption's bottom.
            name.Position = new Point(0, maxSize.Y + InterfaceMgr.border);
            name.Height = name.TextSize.Height;
            Height = name.Rectangle.Bottom;
            this.addControl(name);
        }

        /// <summary>
        /// Data carries the filter value, so the shared click delegate can tell which button was
        /// pressed.
        /// </summary>
        private TouchSmallButton createFilterButton(int category, int activeCategory)
        {
            TouchSmallButton but = new TouchSmallButton();
            but.Data = category;
            but.ImageNorm = GFXLibrary.getCardFilterIcon(category);
            but.Size = InterfaceMgr.minButtonSize;
            but.setClickDelegate(onClickDelegate);
            // Only an exact match with the active value is tinted.
            if (category == activeCategory) // this one's active; highlight it
            {
                but.tint = AssetLoader.styleManager.ButtonConfirmColor();
            }

            return but;
        }
    }
}
