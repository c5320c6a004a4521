/*
 * Builds a labelled fill bar with a resource icon at its left. The bar is indented 40*UIScale, and
 * the icon, parented to the bar, sits in that margin. setValues forwards the amounts to the bar
 * and sets the label text separately.
 */
using System.Drawing;
using Kingdoms;
using CommonTypes;
using AssetLoading;

namespace KingdomsUnity.Interface.CustomControls
{
    class ResourceFillBar : CustomSelfDrawPanel.CSDControl
    {
        private CustomSelfDrawPanel.CSDFillBar fillBar = new CustomSelfDrawPanel.CSDFillBar();
        private CustomSelfDrawPanel.CSDImage resourceIcon = new CustomSelfDrawPanel.CSDImage();
        private CustomSelfDrawPanel.CSDLabel fillBarLabel = CustomSelfDrawPanel.CSDLabel.BodyText();

        public ResourceFillBar(System.Drawing.Size size, BaseImage icon)
        {
            this.Size = size;
            fillBar.Position = new Point(40 * InterfaceMgr.UIScale, 0);
            // The bar takes the width left over after the icon margin, and the label is given the
            // same size so its centred text spans the bar.
            fillBar.Size = new Size(size.Width - 40 * Kingdoms.InterfaceMgr.UIScale, size.Height);
            fillBarLabel.Size = fillBar.Size;
            fillBarLabel.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            fillBarLabel.Color = AssetLoader.styleManager.LightTextColor();
            fillBar.addControl(fillBarLabel);

            resourceIcon.Image = (UnityImage)icon;
            resourceIcon.Size = new Size(35 * InterfaceMgr.UIScale, 35 * InterfaceMgr.UIScale);
            // A negative X places the icon just left of the bar, inside the margin, and it is
            // vertically centred. Its 35*UIScale width leaves 5*UIScale between the icon and the
            // control's left edge.
            resourceIcon.Position = new System.Drawing.Point(-resourceIcon.Width, fillBar.Height / 2 - resourceIcon.Height / 2);
            fillBar.addControl(resourceIcon);
            addControl(fillBar);
        }

        public void setValues(double current, double max, string labelText)
        {
            // The label text is not derived from current or max, so callers supply whatever
            // wording they want shown.
            fillBar.setValues(current, max);
            fillBarLabel.Text = labelText;
        }
    }
}
