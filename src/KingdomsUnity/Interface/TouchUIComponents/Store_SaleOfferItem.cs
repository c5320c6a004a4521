/*
 * Sale tile that advertises extra crowns at a given percentage, on top of the countdown from
 * Store_OfferItem. It switches to the sale colour and lays out a banner, a sparkle image holding a
 * crowns picture chosen by the percentage, and a two-line percentage text. Tapping the tile opens
 * the crowns purchase screen.
 */
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using System;
using System.Drawing;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_SaleOfferItem : Store_OfferItem
    {
        private int m_salePercentage;

        public Store_SaleOfferItem(int salePercentage, DateTime saleEndTime, Size size) : base(saleEndTime, size)
        {
            m_salePercentage = salePercentage;
            // This replaces the normal offer colour that the base constructor applied.
            SetColor(crownsSaleColor);
            setClickDelegate(openCrownsMenu);

            float ratio = (float)GFXLibrary.store_sale_banner.Width / (float)GFXLibrary.store_sale_banner.Height;
            int bannerSize = Width + (int)(GetPadding().X * 0.5f);
            CSDImage banner = new CSDImage();
            banner.Image = GFXLibrary.store_sale_banner;
            banner.Size = new Size((int)(bannerSize), (int)(bannerSize / ratio));
            banner.Position = new Point(Width / 2 - banner.Width / 2, 0);
            addControl(banner);

            // The banner layout matches the premium offer tile. The title font is a third of the
            // banner height, and the label's height is taken from the measured text.
            int textsize = banner.Height / 3;

            CSDLabel titleLabel = CSDLabel.HeaderText();
            titleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            titleLabel.Font = FontManager.GetFont("Arial", textsize, FontStyle.Regular);
            titleLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            titleLabel.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            titleLabel.Text = CommonTypes.SK.Text("TOUCH_Z_Sale", "Sale").ToUpper();
            titleLabel.Width = banner.Width - (int)(GetPadding().X * 0.5f);
            titleLabel.FitTextOnRow();
            titleLabel.Height = titleLabel.TextSize.Height;
            titleLabel.Position = new Point(banner.Width / 2 - titleLabel.Width / 2, banner.Height / 2 - titleLabel.Height / 2);
            banner.addControl(titleLabel);

            ratio = (float)GFXLibrary.store_sale_sparkle.Width / (float)GFXLibrary.store_sale_sparkle.Height;
            int chestSize = Width - (int)(GetPadding().X * 0.75f);
            CSDImage chest = new CSDImage();
            chest.Image = GFXLibrary.store_sale_sparkle;
            chest.Size = new Size((int)(chestSize), (int)(chestSize / ratio));
            chest.Position = new Point(Width / 2 - chest.Width / 2, Height - chest.Height - (int)(GetPadding().Y / 2.5f));
            addControl(chest);
            
            BaseImage chestImage = getChestImage();
            ratio = (float)chestImage.Width / (float)chestImage.Height;
            // The crowns picture is 80% of the sparkle's width, centred horizontally, with its
            // centre at 60% of the sparkle's height. It is a child of the sparkle, so its position
            // is relative to the sparkle.
            int chestImageSize = (int)(chest.Width * 0.8f);
            CSDImage chestOpen = new CSDImage();
            chestOpen.Image = chestImage;
            chestOpen.Size = new Size((int)(chestImageSize), (int)(chestImageSize / ratio));
            chestOpen.Position = new Point(chest.Width / 2 - chestOpen.Width / 2, (int)(chest.Height * 0.6f - chestOpen.Height / 2));
            chest.addControl(chestOpen);

            CSDLabel subtitleLabel = CSDLabel.HeaderText();
            subtitleLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
            // The subtitle font is 52.5% of the title font. The text puts the percentage on the
            // first line and the localized "Extra Crowns" on the second.
            subtitleLabel.Font = FontManager.GetFont("Arial", textsize * 0.525f, FontStyle.Regular);
            subtitleLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            subtitleLabel.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            subtitleLabel.Text = m_salePercentage.ToString() + "%";
            subtitleLabel.Text += "\n" + CommonTypes.SK.Text("TOUCH_Z_ExtraCrowns", "Extra Crowns");
            subtitleLabel.Width = Width - (int)(GetPadding().X * 1.25f);
            // chestOpen's Top is relative to the sparkle, so adding the sparkle's Top gives the
            // crowns picture's top in tile coordinates. The label fills the space from the
            // banner's bottom down to that point.
            subtitleLabel.Height = chest.Rectangle.Top + chestOpen.Rectangle.Top - banner.Rectangle.Bottom;
            subtitleLabel.FitTextInSize();
            // The label starts a third of the vertical padding above the banner's bottom.
            subtitleLabel.Position = new Point(Width / 2 - subtitleLabel.Width / 2, banner.Rectangle.Bottom - GetPadding().Y / 3);
            addControl(subtitleLabel);
        }

        private BaseImage getChestImage()
        {
            // The thresholds are inclusive: 30 or less uses store_buy_crowns_4, 31 to 40 uses
            // store_buy_crowns_5, and anything higher, such as 50, uses store_buy_crowns_6.
            if (m_salePercentage <= 30)
            {
                return GFXLibrary.store_buy_crowns_4;
            }
            else if (m_salePercentage <= 40)
            {
                return GFXLibrary.store_buy_crowns_5;
            }
            else
            {
                return GFXLibrary.store_buy_crowns_6;
            }
        }

        private void openCrownsMenu()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_BuyCrowns());
        }
    }
}
