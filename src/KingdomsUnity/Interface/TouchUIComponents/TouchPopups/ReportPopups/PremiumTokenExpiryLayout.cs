/*
 * Builds the report body shown when a premium token card expires: an enlarged image of the token
 * for the report's card type, then a button that opens the store as a nested screen state.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class PremiumTokenExpiryLayout : TouchReportLayout
    {
        public PremiumTokenExpiryLayout(ParsedReportDataTypes.ParsedCardExpiryReport report)
            : base(report)
        {
            // Starts as a square five minimum-button widths on each side; the height is later
            // replaced by the image's bottom plus padding.
            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 5, InterfaceMgr.minButtonSize.Width * 5);

            var image = new CSDImage();
            image.Image = GFXLibrary.PremiumTokens[report.cardType][0];
            image.setScale(2.0);
            addControl(image);
            // Height is still the five-width value set above, so the image starts two paddings
            // below it.
            image.centerHorizontally(this.Height + InterfaceMgr.padding * 2);
            this.Height = image.Rectangle.Bottom + InterfaceMgr.padding;

            addButton(SK.Text("Touch_GoToStore", "Go To Store"), goToStore);
        }

        void goToStore()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store(2));
        }
    }
}
