/*
 * Shows thirteen avatar category buttons four at a time, with previous and next page buttons, and
 * reports the clicked category to a callback. currentIndex is the first visible button: nextPage
 * and prevPage move it by four, and updateButtons rebuilds the visible set from it.
 * AvatarCategoryButton keeps its category in a field, which chooses its selected or normal image,
 * and also in Data, which the click handler reads back through StaticClickedControl. init must run
 * first because it fills the button array that the other methods loop over.
 */
namespace Kingdoms
{
    public class AvatarCategorySelector : CustomSelfDrawPanel.CSDControl
    {
        public delegate void AvatarCategorySelectCallback(AvatarItemType selected);

        private AvatarCategorySelectCallback m_SelectCallback;

        private AvatarCategoryButton[] categoryButtons = new AvatarCategoryButton[13];

        private int currentIndex;
        private CustomSelfDrawPanel.CSDButton prevPageButton = new CustomSelfDrawPanel.CSDButton();
        private CustomSelfDrawPanel.CSDButton nextPageButton = new CustomSelfDrawPanel.CSDButton();

        public void init(AvatarCategorySelectCallback cb)
        {
            m_SelectCallback = cb;

            Size = new System.Drawing.Size(740 * InterfaceMgr.UIScale, 100 * InterfaceMgr.UIScale);

            for (int i = 0; i < 13; i++)
            {
                AvatarCategoryButton btn = new AvatarCategoryButton();
                btn.init((AvatarItemType) i);
                btn.setClickDelegate(categoryClick);
                addControl(btn);

                categoryButtons[i] = btn;
            }

            prevPageButton.ImageNormAndOver = GFXLibrary.avatar_prev_page;
            prevPageButton.Size *= InterfaceMgr.UIScale;
            prevPageButton.Position = new System.Drawing.Point(0, Height / 2 - prevPageButton.Height / 2);
            prevPageButton.setClickDelegate(prevPage);
            addControl(prevPageButton);
            prevPageButton.Visible = false;

            nextPageButton.ImageNormAndOver = GFXLibrary.avatar_next_page;
            nextPageButton.Size *= InterfaceMgr.UIScale;
            nextPageButton.Position = new System.Drawing.Point(Width - nextPageButton.Width,
                                                               Height / 2 - nextPageButton.Height / 2);
            nextPageButton.setClickDelegate(nextPage);
            addControl(nextPageButton);
            nextPageButton.Visible = false;

            currentIndex = 0;

            // Every button was added in the loop above. updateButtons removes them all and re-adds
            // only the first page.
            updateButtons();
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
            for (int i = 0; i < categoryButtons.Length; i++)
            {
                categoryButtons[i].deselect();
            }
        }

        public void setSelected(AvatarItemType cat)
        {
            for (int i = 0; i < categoryButtons.Length; i++)
            {
                categoryButtons[i].updateImage(cat);
            }
        }

        private void nextPage()
        {
            // The guard lets the index advance only while a further page exists, so with 13
            // buttons it goes 0, 4, 8, 12 and then stops. Once past the guard, the Min always
            // yields 4.
            if (currentIndex + 4 >= categoryButtons.Length) return;

            currentIndex += System.Math.Min(4, categoryButtons.Length - currentIndex);
            updateButtons();
        }

        private void prevPage()
        {
            if (currentIndex == 0) return;

            currentIndex = System.Math.Max(currentIndex - 4, 0);
            updateButtons();
        }

        private void updateButtons()
        {
            foreach (AvatarCategoryButton b in categoryButtons)
                removeControl(b);

            for (int i = currentIndex; i < System.Math.Min(categoryButtons.Length, currentIndex + 4); i++)
            {
                // Slot k is centred at (145 + 150k) times UIScale, so the unscaled centres fall at
                // 145, 295, 445 and 595.
                int x = (70 + (i - currentIndex)*150 + 75) * InterfaceMgr.UIScale - categoryButtons[i].Width / 2;

                categoryButtons[i].Position = new System.Drawing.Point(x, Height / 2 - categoryButtons[i].Height / 2);
                addControl(categoryButtons[i]);
            }

            // With 13 buttons the next arrow shows while currentIndex is below 9, which matches
            // the nextPage guard.
            nextPageButton.Visible = currentIndex < categoryButtons.Length - 4;
            prevPageButton.Visible = currentIndex > 0;

            invalidate();
        }
    }

    public class AvatarCategoryButton : CustomSelfDrawPanel.CSDButton
    {
        public AvatarItemType AvatarCategory = AvatarItemType.BODY;

        public void updateImage(AvatarItemType selected)
        {
            // Only the button whose category matches gets the selected image; every other button
            // goes back to the normal one.
            if (AvatarCategory == selected)
            {
                ImageNormAndOver = GFXLibrary.avatar_category_selected;
            }
            else
            {
                ImageNormAndOver = GFXLibrary.avatar_category;
            }

            Size *= InterfaceMgr.UIScale;

            invalidate();
        }

        public void deselect()
        {
            ImageNormAndOver = GFXLibrary.avatar_category;
            Size *= InterfaceMgr.UIScale;
        }

        public void init(AvatarItemType cat)
        {
            AvatarCategory = cat;

            // Data carries the category as an int, so the shared click handler can tell which
            // button fired.
            Data = (int) cat;

            ImageNormAndOver = GFXLibrary.avatar_category;
            Size *= InterfaceMgr.UIScale;

            CustomSelfDrawPanel.CSDImage iconImage = new CustomSelfDrawPanel.CSDImage();
            // The icon table is indexed by the category value, so it needs an entry for each of
            // the 13 categories the selectors create.
            iconImage.Image = GFXLibrary.avatar_category_icons[(int) cat];
            iconImage.Size *= InterfaceMgr.UIScale;
            iconImage.Position = System.Drawing.Point.Empty;

            addControl(iconImage);

            invalidate();
        }
    }
}
