/*
 * Shows the research tree as a horizontal tile menu with four category tabs: industry, military,
 * farming and education. Each tab button carries one of the menu category numbers as its Data, and
 * clicks go through treeSwitch, which reads that number back from the clicked control. Both
 * treeSwitch and populateMenu turn the number into a research category kept in a static field.
 * They then light only the matching tab and have the shared tech tree rebuild its explore tab for
 * that category. Only populateMenu sizes the tree and adds it to the menu background.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ResearchTreeMenu : HorizontalTileMenu
    {
        //************************************************************************************************
        // Public Knobs
        //************************************************************************************************

        public static ResearchData.Category selectedCategory;

        /// <summary>
        /// Numbers stored in each tab's Data and accepted by populateMenu; MENUCAT_TUTORIALARTS has
        /// no tab and no case in either switch, so passing it throws ArgumentException.
        /// </summary>
        public const int MENUCAT_INDUSTRY = 0;
        public const int MENUCAT_MILITARY = 1;
        public const int MENUCAT_FARMING = 2;
        public const int MENUCAT_EDUCATION = 3;
        public const int MENUCAT_TUTORIALARTS = 4;

        //************************************************************************************************
        // Private backend
        //************************************************************************************************

        TouchSmallButton Military = new TouchSmallButton();
        TouchSmallButton Industry = new TouchSmallButton();
        TouchSmallButton Farming = new TouchSmallButton();
        TouchSmallButton Education = new TouchSmallButton();

        /// <summary>
        /// One tree instance serves every category; switching tabs re-initialises it instead of
        /// creating a new one.
        /// </summary>
        TechTree tree = new TechTree();

        public ResearchTreeMenu() : base()
        {
            // Full screen width; the height is 595 scaled units unless the screen is too short, in
            // which case it leaves room for one minimum-size button and two paddings. With UIScale
            // 1, a 600-high screen, a 64-high button and padding 10, the height is min(595, 516) =
            // 516.
            changeSize(new System.Drawing.Size(
                UnityEngine.Screen.width,
                System.Math.Min(595 * InterfaceMgr.UIScale,
                    UnityEngine.Screen.height - InterfaceMgr.minButtonSize.Height - InterfaceMgr.padding - InterfaceMgr.padding)));
        
            Military.ImageNorm = GFXLibrary.tab_5b_normal;
            Industry.ImageNorm = GFXLibrary.TouchCardCategory_Resources;
            Farming.ImageNorm = GFXLibrary.TouchCardCategory_Food;
            Education.ImageNorm = GFXLibrary.tab_3b_normal;

            Military.Size = InterfaceMgr.minButtonSize;
            Industry.Size = InterfaceMgr.minButtonSize;
            Farming.Size = InterfaceMgr.minButtonSize;
            Education.Size = InterfaceMgr.minButtonSize;

            Military.addLabel(SK.Text("Research_Military", "Military"));
            Industry.addLabel(SK.Text("Research_Industry", "Industry"));
            Farming.addLabel(SK.Text("Research_Farming", "Farming"));
            Education.addLabel(SK.Text("Research_Education", "Education"));

            Military.Data = MENUCAT_MILITARY;
            Industry.Data = MENUCAT_INDUSTRY;
            Farming.Data = MENUCAT_FARMING;
            Education.Data = MENUCAT_EDUCATION;

            // All four tabs share one handler, which tells them apart only by the Data set above.
            Military.setClickDelegate(treeSwitch);
            Industry.setClickDelegate(treeSwitch);
            Farming.setClickDelegate(treeSwitch);
            Education.setClickDelegate(treeSwitch);

            // Tabs appear in the order added, so industry comes first even though military is
            // declared first.
            addOption(Industry);
            addOption(Military);
            addOption(Farming);
            addOption(Education);
        }

        void treeSwitch()
        {
            InterfaceMgr.Instance.closePopover();
            // With no clicked control recorded, the popover is still closed but highlights and
            // category stay as they were.
            if (CustomSelfDrawPanel.StaticClickedControl == null)
                return;
            int data = CustomSelfDrawPanel.StaticClickedControl.Data;

            // Every highlight is cleared first so that only the tab matched below stays lit.
            Industry.Highlighted = false;
            Military.Highlighted = false;
            Farming.Highlighted = false;
            Education.Highlighted = false;

            switch (data)
            {
                case (MENUCAT_INDUSTRY):
                    selectedCategory = ResearchData.Category.Industry;
                    Industry.Highlighted = true;
                    break;
                case (MENUCAT_MILITARY):
                    selectedCategory = ResearchData.Category.Military;
                    Military.Highlighted = true;
                    break;
                case (MENUCAT_FARMING):
                    // The farming tab maps to the Food research category.
                    selectedCategory = ResearchData.Category.Food;
                    Farming.Highlighted = true;
                    break;
                case (MENUCAT_EDUCATION):
                    selectedCategory = ResearchData.Category.Education;
                    Education.Highlighted = true;
                    break;
                default:
                    throw new System.ArgumentException("Tab did not return a valid research category");
            }

            // Rebuilds the tree content for the new category; the tree keeps the size and position
            // populateMenu gave it.
            tree.initExploreTab(selectedCategory);
        }

        /// <summary>
        /// Leaves the menu the same way as tapping outside it.
        /// </summary>
        void closeTree()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Selects the category from the number, highlights its tab and attaches the tree to the
        /// menu background showing that category.
        /// </summary>
        public void populateMenu(int category, bool revealEffect)
        {
            InterfaceMgr.Instance.closePopover();

            // The tree is detached here and added back below after being resized.
            if (tree != null)
                MenuBackground.removeControl(tree);
            MenuContent.clearControls();

            Military.Highlighted = false;
            Industry.Highlighted = false;
            Farming.Highlighted = false;
            Education.Highlighted = false;

            switch (category)
            {
                case (MENUCAT_INDUSTRY):
                    selectedCategory = ResearchData.Category.Industry;
                    Industry.Highlighted = true;
                    break;
                case (MENUCAT_MILITARY):
                    selectedCategory = ResearchData.Category.Military;
                    Military.Highlighted = true;
                    break;
                case (MENUCAT_FARMING):
                    selectedCategory = ResearchData.Category.Food;
                    Farming.Highlighted = true;
                    break;
                case (MENUCAT_EDUCATION):
                    selectedCategory = ResearchData.Category.Education;
                    Education.Highlighted = true;
                    break;
                default:
                    throw new System.ArgumentException("Tab did not return a valid research category");
            }

            MenuContent.clearControls();

            // The tree fills the whole background and sits at its origin, so it follows the menu's
            // current size on every populateMenu call.
            tree.Size = MenuBackground.Size;

            tree.Position = new Point(0, 0);
            tree.initExploreTab(selectedCategory);
            MenuBackground.addControl(tree);

            // Registers again the same handler the constructor already set on each tab.
            Military.setClickDelegate(treeSwitch);
            Industry.setClickDelegate(treeSwitch);
            Farming.setClickDelegate(treeSwitch);
            Education.setClickDelegate(treeSwitch);



        }

    }
}
