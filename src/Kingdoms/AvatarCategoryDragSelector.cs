/*
 * Lays out thirteen avatar category buttons in one row inside a clipped area, and lets the user
 * drag sideways to scroll through them. init builds the row and must run before any other call,
 * since the other methods index the filled button array. A click reads the category stored in the
 * clicked button's Data, highlights it through setSelected, then passes it to the callback given
 * to init. An overlay the same size as the row reports drags, and windowDragged shifts the area
 * and its clip rectangle together.
 */
namespace Kingdoms
{
    using System.Drawing;

    public class AvatarCategoryDragSelector : CustomSelfDrawPanel.CSDControl
    {
        public delegate void AvatarCategorySelectCallback(AvatarItemType selected);

        private AvatarCategorySelectCallback m_SelectCallback;

        private AvatarCategoryButton[] categoryButtons = new AvatarCategoryButton[13];
        private CustomSelfDrawPanel.CSDArea scrollArea = new CustomSelfDrawPanel.CSDArea();
        private CustomSelfDrawPanel.CSDDragPanel dragOverlay = new CustomSelfDrawPanel.CSDDragPanel();

        public void init(AvatarCategorySelectCallback cb)
        {
            Size = new System.Drawing.Size(740, 100);

            m_SelectCallback = cb;

            int pos = 0;

            for (int i = 0; i < 13; i++)
            {
                AvatarCategoryButton btn = new AvatarCategoryButton();
                btn.init((AvatarItemType) i);
                btn.setClickDelegate(categoryClick);
                btn.Position = new System.Drawing.Point(pos, 0);
                scrollArea.addControl(btn);

                pos += btn.Width;

                categoryButtons[i] = btn;
            }

            scrollArea.Position = System.Drawing.Point.Empty;
            // The buttons sit edge to edge, so pos ends as the total row width. The area takes
            // that width, while its clip stays at the control's own 740 by 100 view.
            scrollArea.Size = new Size(pos, Height);

            scrollArea.ClipRect = new System.Drawing.Rectangle(System.Drawing.Point.Empty, Size);

            addControl(scrollArea);

            dragOverlay.Position = scrollArea.Position;
            dragOverlay.Size = scrollArea.Size;
            dragOverlay.setValueChangeDelegate(windowDragged);

            addControl(dragOverlay);
        }

        private void categoryClick()
        {
            setSelected((AvatarItemType) CustomSelfDrawPanel.StaticClickedControl.Data);

            if (m_SelectCallback != null)
            {
                m_SelectCallback((AvatarItemType) CustomSelfDrawPanel.StaticClickedControl.Data);
            }
        }

        public void deselectCategory()
        {
            for (int i = 0; i < 13; i++)
            {
                categoryButtons[i].deselect();
            }
        }

        public void setSelected(AvatarItemType cat)
        {
            for (int i = 0; i < 13; i++)
            {
                categoryButtons[i].updateImage(cat);
            }
        }

        private void updateButtons()
        {
        }

        private void windowDragged()
        {
            // dx is the opposite of the drag delta. The two clamps keep ClipRect.X between 0 and
            // the row width minus the clip width. For example, with ClipRect.X at 10 and XDiff at
            // 30, dx starts at -30 and is cut to -10, which leaves ClipRect.X at 0.
            int dx = -dragOverlay.XDiff;

            if (scrollArea.ClipRect.X + dx < 0)
                dx = -scrollArea.ClipRect.X;

            int areaW = scrollArea.Size.Width;
            int areaH = scrollArea.Size.Height;

            if (scrollArea.ClipRect.X + dx > areaW - scrollArea.ClipRect.Width)
            {
                dx -= scrollArea.ClipRect.X + dx - (areaW - scrollArea.ClipRect.Width);
            }

            // Position and ClipRect move by the same dx, and invalidate then asks for a redraw.
            scrollArea.Position = new System.Drawing.Point(scrollArea.Position.X + dx, scrollArea.Position.Y);
            scrollArea.ClipRect = new System.Drawing.Rectangle(scrollArea.ClipRect.X + dx, scrollArea.ClipRect.Y,
                                                               scrollArea.ClipRect.Width, scrollArea.ClipRect.Height);
            scrollArea.invalidate();
        }
    }
}
