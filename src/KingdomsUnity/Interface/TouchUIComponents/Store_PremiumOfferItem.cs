/*
 * Premium offer tile that adds a banner with a "special offer" title, a chest picture and the
 * offer's name on top of the countdown from Store_OfferItem, which counts to the offer's
 * expiration date. Tapping the tile opens the offer's detail screen unless the offer has ended or
 * has been bought.
 */
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using Stronghold.AuthClient;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using System;
using System.Drawing;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_PremiumOfferItem : Store_OfferItem
    {
        private PremiumOfferData m_offerData;

        public Store_PremiumOfferItem(PremiumOfferData offerData, Size size) : base(offerData.ExpirationDate, size)
        {
            m_offerData = offerData;
            setClickDelegate(openOffer);

            float ratio = (float)GFXLibrary.store_premiumoffer_banner.Width / (float)GFXLibrary.store_premiumoffer_banner.Height;
            // The banner is half the horizontal padding wider than the tile and is centred, so it
            // overhangs each side by a quarter of the padding. Its height follows the image's
            // aspect ratio.
            int bannerSize = Width + (int)(GetPadding().X * 0.5f);
            CSDImage banner = new CSDImage();
            banner.Image = GFXLibrary.store_premiumoffer_banner;
            banner.Size = new Size((int)(bannerSize), (int)(bannerSize / ratio));
            banner.Position = new Point(Width / 2 - banner.Width / 2, 0);
            addControl(banner);

            int textsize = (int)(banner.Height / 3.5);

            CSDLabel titleLabel = CSDLabel.HeaderText();
            titleLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            titleLabel.Font = FontManager.GetFont("Arial", textsize, FontStyle.Regular);
            titleLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            titleLabel.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            titleLabel.Text = CommonTypes.SK.Text("TOUCH_Z_SpecialOffer", "Special Offer").ToUpper();
            // The title is limited to 75% of the banner width less half the padding, and to 42.5%
            // of the banner height. It is then placed 3% of the banner height above the banner's
            // centre.
            titleLabel.Width = (int)(banner.Width * 0.75f) - (int)(GetPadding().X * 0.5f);
            titleLabel.Height = (int)(banner.Height * 0.425f);
            titleLabel.FitTextInSize();
            titleLabel.Position = new Point(banner.Width / 2 - titleLabel.Width / 2, banner.Height / 2 - titleLabel.Height / 2 - (int)(banner.Height * 0.03f));
            banner.addControl(titleLabel);

            ratio = (float)GFXLibrary.store_premiumoffer_chest.Width / (float)GFXLibrary.store_premiumoffer_chest.Height;
            int chestSize = Width - (GetPadding().X / 2);
            CSDImage chest = new CSDImage();
            chest.Image = GFXLibrary.store_premiumoffer_chest;
            chest.Size = new Size((int)(chestSize), (int)(chestSize / ratio));
            // The chest's bottom sits two fifths of the vertical padding above the tile's bottom
            // edge.
            chest.Position = new Point(Width / 2 - chest.Width / 2, Height - chest.Height - (int)(GetPadding().Y / 2.5f));
            addControl(chest);

            CSDLabel nameLabel = CSDLabel.HeaderText();
            nameLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
            nameLabel.Font = FontManager.GetFont("Arial", 40, FontStyle.Regular);
            nameLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            nameLabel.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            nameLabel.Text = offerData.Name;
            nameLabel.Width = Width - GetPadding().X;
            // The name fills the gap between banner and chest and starts 10% of the banner height
            // above the banner's bottom, overlapping the banner by that amount.
            nameLabel.Height = chest.Rectangle.Top - banner.Rectangle.Bottom + (int)(banner.Height * 0.1f);
            nameLabel.FitTextInSize();
            nameLabel.Position = new Point(Width / 2 - nameLabel.Width / 2, banner.Rectangle.Bottom - (int)(banner.Height * 0.1f));
            addControl(nameLabel);
        }

        private void openOffer()
        {
            // Both flags are read from the data held since construction; tapping an ended or
            // purchased offer does nothing.
            if (!m_offerData.HasEnded && !m_offerData.HasBeenPurchased)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_ViewPremiumOffer(m_offerData));
            }
        }
    }
}
