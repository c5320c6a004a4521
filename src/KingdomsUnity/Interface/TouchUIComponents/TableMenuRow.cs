/*
 * A side menu item that hides its inherited label and icon when constructed.
 */
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class TableMenuRow : SideMenuItem
    {
        public TableMenuRow()
        {
            label.Visible = false;
            icon.Visible = false;
        }
    }
}
