/*
 * Builds a popover panel that lays out touch buttons on the small-button grid and puts a caption
 * beneath them. Each constructor places its buttons and grows the panel to the farthest right and
 * bottom edges those buttons reach. It then sizes a bottom-centred label to the panel's width and
 * stacks it one border below the buttons, so the panel's final height ends at the label. The
 * constructors differ only in how the buttons are supplied: a two-dimensional grid, a single row,
 * or one centred button.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class GenericGridPopoverLayout : CSDControl
    {
        CSDLabel name = CSDLabel.ButtonText();

        /// <summary>
        /// Array index [x, y] maps directly to grid column x and row y, and null slots are skipped
        /// while leaving their cell empty. For example, a 2×2 array with only [1,1] set gives a
        /// panel as wide and tall as that cell's bottom-right corner.
        /// </summary>
        public GenericGridPopoverLayout(string text, TouchSmallButton[,] buttonArray)
        {
            Point farthestPoint = Point.Empty;
            for(int x = 0; x < buttonArray.GetLength(0); x++)
            {
                for (int y = 0; y < buttonArray.GetLength(1); y++)
                {
                    if (buttonArray[x, y] != null)
                    {
                        buttonArray[x, y].Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, x, y);
                        addControl(buttonArray[x, y]);
                        if (buttonArray[x, y].Rectangle.Right > farthestPoint.X)
                            farthestPoint.X = buttonArray[x, y].Rectangle.Right;
                        if (buttonArray[x, y].Rectangle.Bottom > farthestPoint.Y)
                            farthestPoint.Y = buttonArray[x, y].Rectangle.Bottom;
                    }
                }
            }

            // Size must be set before the label is configured, because the label takes its width
            // from Width. With no non-null buttons the panel stays 0×0 and the caption sits one
            // border from the top.
            Size = new Size(farthestPoint.X, farthestPoint.Y);
            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = text;
            name.Position = new Point(0, farthestPoint.Y + InterfaceMgr.border);
            // Height is cut down to the measured text so that the next line can end the panel
            // exactly at the caption's bottom.
            name.Height = name.TextSize.Height;
            Height = name.Rectangle.Bottom;
            addControl(name);
        }

        public GenericGridPopoverLayout(string text, TouchSmallButton[] buttonArray)
        {
            Point farthestPoint = Point.Empty;
            for (int x = 0; x < buttonArray.GetLength(0); x++)
            {
                if (buttonArray[x] != null)
                {
                    buttonArray[x].Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, x, 0);
                    addControl(buttonArray[x]);
                    if (buttonArray[x].Rectangle.Right > farthestPoint.X)
                        farthestPoint.X = buttonArray[x].Rectangle.Right;
                    if (buttonArray[x].Rectangle.Bottom > farthestPoint.Y)
                        farthestPoint.Y = buttonArray[x].Rectangle.Bottom;
                }
            }

            Size = new Size(farthestPoint.X, farthestPoint.Y);
            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = text;
            name.Position = new Point(0, farthestPoint.Y + InterfaceMgr.border);
            name.Height = name.TextSize.Height;
            Height = name.Rectangle.Bottom;
            addControl(name);
        }

        public GenericGridPopoverLayout(string text, TouchSmallButton button)
        {
            Point farthestPoint = Point.Empty;
            if (button != null)
            {
                // The button is placed in grid column 1 so that the panel's width covers columns 0
                // and 1. It is then moved horizontally to the centre of that width.
                button.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 0);
                addControl(button);
                farthestPoint.X = button.Rectangle.Right;
                farthestPoint.Y = button.Rectangle.Bottom;

                Size = new Size(farthestPoint.X, farthestPoint.Y);
                button.X = Width / 2 - button.Width / 2;
            }

            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = text;
            name.Position = new Point(0, farthestPoint.Y + InterfaceMgr.border);
            name.Height = name.TextSize.Height;
            Height = name.Rectangle.Bottom;
            addControl(name);
        }


    }
}
