/*
 * A test panel that draws a green fill holding three child images and hands docking, display,
 * visibility and closing to a DockableControl wrapped around itself. The wrapper is built in the
 * constructor and shared by all the docking methods; init rebuilds the drawn controls each time it
 * runs.
 */
using System.Drawing;
using System.Windows.Forms;
using KingdomsUnity.UnityHelpers;

namespace Kingdoms
{
    class ControlPortTestClass : CustomSelfDrawPanel, IDockableControl
    {
        DockableControl dockableControl;
        CSDFill mainBackgroundImage = new CSDFill();
        CSDImage testimage = new CSDImage();
        CSDImage testimage2 = new CSDImage();
        CSDImage testimage3 = new CSDImage();

        public ControlPortTestClass()
        {
            dockableControl = new DockableControl(this);
        }

        public void initProperties(bool dockable, string title, CustomSelfDrawPanel parent)
        {
            dockableControl.initProperties(dockable, title, parent);
        }

        public void display(CustomSelfDrawPanel parent, int x, int y)
        {
            // Passes the parent's Location along with the requested x and y, so the wrapper gets
            // both the offset and where the parent sits.
            dockableControl.display(parent, x, y, parent.Location.X, parent.Location.Y);
        }

        public void display(bool asPopup, CustomSelfDrawPanel parent, int x, int y)
        {
            dockableControl.display(asPopup, parent, x, y, parent.Location.X, parent.Location.Y);
        }

        public void controlDockToggle()
        {
            dockableControl.controlDockToggle();
        }


        /// <summary>
        /// The wrapper closes first, then the drawn children are cleared, then the closing hook
        /// runs, which does nothing here.
        /// </summary>
        public void closeControl(bool includePopups)
        {
            dockableControl.closeControl(includePopups);
            clearControls();
            closing();
        }

        public bool isVisible()
        {
            return dockableControl.isVisible();
        }

        public bool isPopup()

        {
            return dockableControl.isPopup();
        }

        public void closing()
        {

        }

        public void init()
        {
            // Clearing first keeps repeated init calls from stacking another background on top of
            // the old one.
            clearControls();

            mainBackgroundImage.FillColor = ARGBColors.Green;
            // Takes the panel's size at the moment init runs, so the fill matches it then.
            mainBackgroundImage.Size = this.Size;
            mainBackgroundImage.Position = new System.Drawing.Point(0, 0);
            addControl(mainBackgroundImage);

            // The images are added to the fill rather than to the panel, so they are drawn as its
            // children.
            mainBackgroundImage.addControl(testimage);
            mainBackgroundImage.addControl(testimage2);
            mainBackgroundImage.addControl(testimage3);
        }


        public void TestClicked()
        {
            MySettingsPanelCSDVersion t = new MySettingsPanelCSDVersion();
            t.init();
        }

      
    }
}
