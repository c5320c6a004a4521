/*
 * Builds a rounded, faintly tinted cell that shows one contest prize and its amount. Both public
 * constructors chain to the private one, which sizes the cell and adds the bold amount indicator
 * along the bottom. Each public constructor then adds its own artwork above it: either a titled
 * image scaled to fit, or a card built from a card definition. The image layout reads the
 * indicator's height, so the indicator must exist before that layout runs.
 */
using System.Drawing;
using AssetLoading;
using Stronghold.AuthClient;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.InterfaceMgr;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    class PrizeCell : CSDExtendingPanel
    {
        private CSDButton m_amountIndicator;

        private PrizeCell(int prizeAmount, Size size)
        {
            Size = size;

            CreateRounded();
            SetColor(ARGBColors.Gray);
            Alpha = 0.1F;

            addAmount("<b>x " + prizeAmount.ToString("N", GameEngine.NFI) + "</b>");
        }

        public PrizeCell(BaseImage prizeImg, string prizeName, int prizeAmount, Size size) : this(prizeAmount, size)
        {
            CSDLabel titleText = CSDLabel.ButtonText();
            titleText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            titleText.SetColor(AssetLoader.styleManager.LightTextColor());
            titleText.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Regular);
            titleText.Text = prizeName;
            titleText.Width = Width - padding * 2;
            titleText.Height = minButtonSize.Height / 2;
            titleText.Position = new Point(padding, border);
            titleText.FitTextOnRow();

            addControl(titleText);

            // Keeps the artwork's proportions: a 200×100 image has aspect 2, so a slot 180 wide
            // gets an image 90 high.
            float imgAspect = (float)prizeImg.Width / (float)prizeImg.Height;
            int prizeImageWidth = Width - padding * 4;
            // This is the vertical band left between the title and the amount indicator; the image
            // is centred in this band rather than stretched to fill it.
            int prizeImageHeight = Height - titleText.Height - m_amountIndicator.Height - border * 3;

            CSDImage cardImg = new CSDImage();
            cardImg.Image = (UnityImage)prizeImg;
            cardImg.Size = new Size(prizeImageWidth, (int)(prizeImageWidth / imgAspect));
            cardImg.Position = new Point(Width / 2 - cardImg.Width / 2, titleText.Rectangle.Bottom + prizeImageHeight / 2 - cardImg.Height / 2);

            addControl(cardImg);
        }

        public PrizeCell(ContestPrizeCardDefinition cardDef, Size size) : this(cardDef.Amount, size)
        {
            UICard card = new UICard();
            card = UICard.createCard(CommonTypes.CardTypes.getCardDefinition(cardDef.ID), 1);
            // The cell's amount indicator already shows the quantity, so the card's own count
            // label is hidden.
            card.countLabel.Visible = false;
            card.Position = new Point(Width / 2 - card.Width / 2, padding);

            addControl(card);
        }

        private void addAmount(string amountText)
        {
            m_amountIndicator = new CSDButton();
            m_amountIndicator.SetAsWideCircle(Width - padding * 4, (int)(IconSize.Height * 0.6F));
            m_amountIndicator.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Bold);
            m_amountIndicator.Text.Text = "<b>" + amountText + "</b>";
            m_amountIndicator.Text.FitTextOnRow();
            // Anchors the indicator to the bottom edge, so Size must already be set when this
            // runs, as the private constructor ensures.
            m_amountIndicator.Position = new Point(padding * 2, Height - m_amountIndicator.Height - border * 2);

            addControl(m_amountIndicator);
        }
    }
}
