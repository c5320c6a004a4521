/*
 * Collects a table column by column, then turns it into side-menu rows. Each AddTable* call builds
 * a column's header and all its cells at once through newColumn, with a cell factory chosen for
 * the value type. The title column is kept apart from the value columns. LayoutTable reads
 * titleColumn for both the header row and the row count, so AddTableTitleColumn must come first;
 * ClearContent resets all collected state between tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Side menu that shows a table: a title column of row names, then one column per value whose
    /// header (text or icon) runs its delegate when tapped. The AddTable* calls collect the
    /// columns, and LayoutTable builds one header row and one row per name from them.
    /// </summary>
    public class TableSideMenu : TouchSideMenu
    {
        /// <summary>
        /// One column's controls: its header and one cell per row, in row order. The cells are
        /// built up front and only moved into rows by placeCell during layout.
        /// </summary>
        class TableColumn
        {
            public CSDControl header;
            public List<CSDControl> cells = new List<CSDControl>();
        }

        TableColumn titleColumn;
        readonly List<TableColumn> columns = new List<TableColumn>();
        /// <summary>
        /// Indexed by row. When null or shorter than the name list, the remaining rows get no
        /// delegate.
        /// </summary>
        CSDControl.CSD_ClickDelegate[] rowClickDelegates;

        /// <summary>
        /// Also drops the collected columns, so the next table starts empty.
        /// </summary>
        protected override void ClearContent()
        {
            base.ClearContent();
            titleColumn = null;
            columns.Clear();
            rowClickDelegates = null;
        }

        protected void AddTableTitleColumn(string title, CSDControl.CSD_ClickDelegate onHeaderClick, string[] names)
        {
            // The names fix how many rows LayoutTable builds, and value columns are read at the
            // same indices, so each value column needs at least as many values as there are names.
            titleColumn = newColumn(headerLabel(title), onHeaderClick, names, delegate(string name) { return cellLabel(name, CSD_Text_Alignment.CENTER_LEFT); });
        }

        /// <summary>
        /// Row i runs delegates[i] when tapped.
        /// </summary>
        protected void SetRowItemClickDelegates(CSDControl.CSD_ClickDelegate[] delegates)
        {
            rowClickDelegates = delegates;
        }

        protected void AddTableColumn(string title, CSDControl.CSD_ClickDelegate onHeaderClick, string[] values)
        {
            columns.Add(newColumn(headerLabel(title), onHeaderClick, values, delegate(string value) { return cellLabel(value, CSD_Text_Alignment.CENTER_CENTER); }));
        }

        protected void AddTableColumn(BaseImage icon, CSDControl.CSD_ClickDelegate onHeaderClick, string[] values)
        {
            columns.Add(newColumn(iconImage(icon), onHeaderClick, values, delegate(string value) { return cellLabel(value, CSD_Text_Alignment.CENTER_CENTER); }));
        }

        protected void AddTableColumn(BaseImage icon, CSDControl.CSD_ClickDelegate onHeaderClick, BaseImage[] values)
        {
            // The iconImage method group is passed as the cell factory, so every cell is an icon
            // of IconSize rather than a label.
            columns.Add(newColumn(iconImage(icon), onHeaderClick, values, iconImage));
        }

        /// <summary>
        /// With signed set, a positive value shows as "+n" in the confirm colour and a negative
        /// one in the cancel colour, as popularity is shown elsewhere.
        /// </summary>
        protected void AddTableColumn(BaseImage icon, CSDControl.CSD_ClickDelegate onHeaderClick, int[] values, bool signed = false)
        {
            columns.Add(newColumn(iconImage(icon), onHeaderClick, values, delegate(int value)
            {
                // Formatting uses thousands grouping from GameEngine.NFI before any sign is added.
                CSDLabel cell = cellLabel(value.ToString("N0", GameEngine.NFI), CSD_Text_Alignment.CENTER_CENTER);
                // Zero gets neither a sign nor a colour. A negative value already carries its
                // minus from formatting, so only its colour changes.
                if (signed && value > 0)
                {
                    cell.Text = "+" + cell.Text;
                    cell.Color = AssetLoader.styleManager.ButtonConfirmColor();
                }
                else if (signed && value < 0)
                {
                    cell.Color = AssetLoader.styleManager.ButtonCancelColor();
                }
                return cell;
            }));
        }

        /// <summary>
        /// The title column takes a third of the width and the other columns share the rest
        /// equally.
        /// </summary>
        protected void LayoutTable()
        {
            int titleWidth = Width / 3;
            // Integer division can leave a few pixels unused: with Width 600 and 3 columns,
            // titleWidth is 200, columnWidth is 133, and 1 pixel is left over. With no value
            // columns, the guard avoids dividing by zero.
            int columnWidth = (columns.Count > 0) ? (Width - titleWidth) / columns.Count : 0;

            // The header row is at least a button's height tall so its tappable headers stay easy
            // to hit, while data rows use textFieldheight.
            addItem(buildRow(-1, titleWidth, columnWidth, Math.Max(InterfaceMgr.textFieldheight, InterfaceMgr.minButtonSize.Height)));
            for (int i = 0; i < titleColumn.cells.Count; ++i)
            {
                TableMenuRow row = buildRow(i, titleWidth, columnWidth, InterfaceMgr.textFieldheight);
                // Delegates are attached here at layout time, so SetRowItemClickDelegates must be
                // called before LayoutTable to take effect.
                if (rowClickDelegates != null && i < rowClickDelegates.Length)
                {
                    row.setClickDelegate(rowClickDelegates[i]);
                }
                addItem(row);
            }
        }

        /// <summary>
        /// Row -1 is the header row.
        /// </summary>
        TableMenuRow buildRow(int index, int titleWidth, int columnWidth, int height)
        {
            TableMenuRow row = new TableMenuRow();
            row.Size = new Size(Width, height);
            // The title cell starts at padding and is narrowed by the same amount, so it still
            // ends at titleWidth.
            placeCell(row, (index < 0) ? titleColumn.header : titleColumn.cells[index], InterfaceMgr.padding, titleWidth - InterfaceMgr.padding);
            int x = titleWidth;
            foreach (TableColumn column in columns)
            {
                placeCell(row, (index < 0) ? column.header : column.cells[index], x, columnWidth);
                x += columnWidth;
            }
            return row;
        }

        void placeCell(TableMenuRow row, CSDControl cell, int x, int width)
        {
            // A label is stretched over its whole cell and fits its text to that size. Any other
            // control keeps its own size and is centred: a 133-wide cell holding a 32-wide icon
            // puts the icon at x + 50.
            if (cell is CSDLabel)
            {
                cell.Position = new Point(x, 0);
                cell.Size = new Size(width, row.Height);
                ((CSDLabel)cell).FitTextInSize();
            }
            else
            {
                cell.Position = new Point(x + (width - cell.Width) / 2, (row.Height - cell.Height) / 2);
            }
            row.addControl(cell);
        }

        TableColumn newColumn<T>(CSDControl header, CSDControl.CSD_ClickDelegate onHeaderClick, T[] values, Func<T, CSDControl> makeCell)
        {
            TableColumn column = new TableColumn();
            column.header = header;
            // A null delegate leaves the header with no click handler.
            if (onHeaderClick != null)
            {
                header.setClickDelegate(onHeaderClick);
            }
            foreach (T value in values)
            {
                column.cells.Add(makeCell(value));
            }
            return column;
        }

        CSDLabel headerLabel(string text)
        {
            CSDLabel label = cellLabel(text, CSD_Text_Alignment.CENTER_CENTER);
            // Headers use the button text size, which sets them apart from the plain LabelText
            // cells below them.
            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
            return label;
        }

        CSDLabel cellLabel(string text, CSD_Text_Alignment alignment)
        {
            CSDLabel label = CSDLabel.LabelText();
            label.Alignment = alignment;
            label.Color = AssetLoader.styleManager.LightTextColor();
            label.Text = text;
            return label;
        }

        CSDControl iconImage(BaseImage icon)
        {
            CSDImage image = new CSDImage();
            image.Image = (UnityImage)icon;
            image.Size = InterfaceMgr.IconSize;
            return image;
        }
    }
}
