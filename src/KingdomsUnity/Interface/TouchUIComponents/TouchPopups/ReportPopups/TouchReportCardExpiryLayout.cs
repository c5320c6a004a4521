/*
 * Lays out a card expiry report: the expired card drawn as a UI card, an optional resource circle
 * with the amount the card gave, and two buttons, one replaying the card by its type and one
 * opening the cards screen, both as nested states.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReportCardExpiryLayout : TouchReportLayout
    {
        /// <summary>
        /// Kept from the report so viewCard can open the matching card after construction.
        /// </summary>
        int cardType = 0;
        public TouchReportCardExpiryLayout(ParsedReportDataTypes.ParsedCardExpiryReport report)
            : base(report)
        {
            this.cardType = report.cardType;

            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 10, InterfaceMgr.minButtonSize.Width * 5);

            UICard c = UICard.createCard(CardTypes.getCardDefinition(report.cardType), 1);
            addControl(c);
            // Height is still the five-width start value, so the card is placed below it and
            // Height then becomes the card's bottom plus padding.
            c.centerHorizontally(this.Height + InterfaceMgr.padding);
            this.Height = c.Rectangle.Bottom + InterfaceMgr.padding;

            // With resource 0 no circle is added and Height stays at the card's bottom plus
            // padding.
            if (report.resource != 0)
            {
                CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();
                resourceDisplay.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 2, GFXLibrary.GameResourceImage(report.resource));
                resourceDisplay.Text.Text = VillageMap.createShortQuantityString(report.amountFromCard);
                addControl(resourceDisplay);
                resourceDisplay.centerHorizontally(this.Height + InterfaceMgr.padding);
                this.Height = resourceDisplay.Rectangle.Bottom + InterfaceMgr.padding;
            }

            addButton(SK.Text("Reports_Replay_Card", "Replay Card"), viewCard);
            addButtonAlt(SK.Text("GENERIC_Cards", "Cards"), openCards);
        }

        void openCards()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Cards());
        }

        void viewCard()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewCard(this.cardType));
        }
    }
}
