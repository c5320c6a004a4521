/*
 * Popover with a "Premium Token Required" label and a button that opens the store screen as a
 * nested state.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    class PremiumTokenRequiredPopover : CSDControl
    {
        private CSDLabel label = CSDLabel.ButtonText();
        private CSDButton storeButton = new CSDButton();
        public PremiumTokenRequiredPopover()
        {
            // Width of three buttons; the height is later set to the store button's bottom.
            Size = new Size(InterfaceMgr.minButtonSize.Width * 3, InterfaceMgr.minButtonSize.Height);

            label.Size = Size;
            label.Text = SK.Text("Touch_PremiumRequired", "Premium Token Required");
            addControl(label);

            storeButton = CSDButton.StandardButton(SK.Text("Touch_GoToStore", "Go To Store"));
            storeButton.setClickDelegate(clickStore);
            // Centred horizontally, one border below the label.
            storeButton.Position = new Point(this.Width / 2 - storeButton.Width / 2, label.Rectangle.Bottom + InterfaceMgr.border);
            addControl(storeButton);

            Height = storeButton.Rectangle.Bottom;
        }

        private void clickStore()
        {
            // Opens the store nested on top of the current screen state, passing 0 to its
            // constructor.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_Store(0));
        }
    }
}
