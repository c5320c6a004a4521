/*
 * Premium token store page made of three parts: three token items stacked in a right-hand column,
 * a grid of nine token benefit tiles inside an outlined box on the left, and a subtitle showing
 * the time left on the player's active premium token. The constructor lays everything out once,
 * and RefreshMenu updates the crowns and each token item. Every update compares the premium expiry
 * with server time to set the top bar title and the countdown text.
 */
using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_PremiumTokens : StoreMenu
    {
        private CSDLabel m_subTitle;
        private Store_TokenItem m_token2;
        private Store_TokenItem m_token7;
        private Store_TokenItem m_token30;

        public Store_PremiumTokens()
        {
            AddTopBar("Premium Tokens");
            AddBackButton();
            AddCloseButton();
            AddCrownsIndicator();

            // Each token item takes 30% of the width and a third of the height below the top bar,
            // so the three items fill the column.
            Size sizeInset = new Size((int)(Width * 0.3f), (Height - m_topBar.Rectangle.Bottom) / 3);

            m_token30 = new Store_TokenItem(4114, sizeInset);
            m_token30.Position = new Point(Width - m_token30.Width, m_topBar.Rectangle.Bottom);
            this.addControl(m_token30);

            m_token7 = new Store_TokenItem(4112, sizeInset);
            m_token7.Position = new Point(Width - m_token7.Width, m_token30.Rectangle.Bottom);
            this.addControl(m_token7);

            m_token2 = new Store_TokenItem(4113, sizeInset);
            m_token2.Position = new Point(Width - m_token2.Width, m_token7.Rectangle.Bottom);
            this.addControl(m_token2);


            m_subTitle = CSDLabel.TitleText();
            m_subTitle.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_subTitle.SetColor(AssetLoader.styleManager.LightTextColor());
            m_subTitle.Font = FontManager.GetFont("Arial", Height / 17, FontStyle.Regular);
            // The label is sized on a text with two-digit day, hour and minute fields and then
            // hidden. The height measured here stays fixed while later updates change its text and
            // font.
            m_subTitle.Text = " (" + SK.Text("Event_Time_Remaining", "Ends in") + " 99d 99h 99m)";
            // The width leaves room for two token columns, and the label is centred just under the
            // top bar.
            m_subTitle.Width = m_topBar.Width - (sizeInset.Width * 2);
            m_subTitle.FitTextOnRow();
            m_subTitle.Height = m_subTitle.TextSize.Height;
            m_subTitle.Position = new Point(Width / 2 - m_subTitle.Width / 2, m_topBar.Rectangle.Bottom);
            m_subTitle.Visible = false;
            addControl(m_subTitle);

            #region Outline

            int outlineMarginPixels = (Width / 20);

            // The outline is built from corner and edge images; the centre slot is null, so only
            // the border is drawn.
            TouchStorePanel ClipperOutline = new TouchStorePanel(
                GFXLibrary.store_green_outline_TL,
                GFXLibrary.store_green_outline_TB,
                GFXLibrary.store_green_outline_TR,
                GFXLibrary.store_green_outline_LR,
                null,
                GFXLibrary.store_green_outline_LR,
                GFXLibrary.store_green_outline_BL,
                GFXLibrary.store_green_outline_TB,
                GFXLibrary.store_green_outline_BR);
            ClipperOutline.AdjustBasedOnMinimumSize = false;
            // The width leaves out the token column and one margin. The height is the space below
            // the top bar minus two thirds of a token item's height and one margin. The box sits
            // at the bottom left, with half a margin on each side.
            ClipperOutline.Size = new Size(Width - sizeInset.Width - outlineMarginPixels, Height - m_topBar.Rectangle.Bottom - (int)(sizeInset.Height * 0.66f) - outlineMarginPixels);
            ClipperOutline.Position = new Point(outlineMarginPixels / 2, Height - ClipperOutline.Height - outlineMarginPixels / 2);
            ClipperOutline.SetColor(AssetLoader.styleManager.LightTextColor());
            this.addControl(ClipperOutline);

            CSDLabel benefitsLabel = CSDLabel.TitleText();
            benefitsLabel.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            benefitsLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            benefitsLabel.Font = FontManager.GetFont("Arial", Height / 20, FontStyle.Regular);
            benefitsLabel.Text = CommonTypes.SK.Text("TOUCH_Z_TokenBenefits", "Play a Premium Token to activate the following expert controls.");
            benefitsLabel.Width = (int)(ClipperOutline.Width * 0.8f);
            // The label fills the space between the subtitle's bottom and the outline, less one
            // margin, and its bottom meets the outline's top.
            benefitsLabel.Height = ClipperOutline.Rectangle.Top - m_subTitle.Rectangle.Bottom - outlineMarginPixels;
            benefitsLabel.FitTextInSize();
            benefitsLabel.Position = new Point(ClipperOutline.X + ClipperOutline.Width / 2 - benefitsLabel.Width / 2, ClipperOutline.Rectangle.Top - benefitsLabel.Height);
            addControl(benefitsLabel);

            int itemPadding = ClipperOutline.Height / 15;

            float imgRatio = (float)GFXLibrary.token_benefits_advanced_trading.Width / (float)GFXLibrary.token_benefits_advanced_trading.Height;
            // The tile size is first fitted to the height: 90% of the outline height, less three
            // paddings, is split over three rows, and the width follows the image's aspect ratio.
            Size benefitItemSize = new Size(
                    (int)((ClipperOutline.Height * 0.9f - itemPadding * 3) / 3 * imgRatio),
                    (int)(ClipperOutline.Height * 0.9f - itemPadding * 3) / 3);
            Debug.Log("outline: " + ClipperOutline.Size);
            Debug.Log("item: " + benefitItemSize);
            // If three tiles would be too wide for 90% of the outline width, the size is refitted
            // from the width instead. Example: an outline of 900×600 with padding 40 and a ratio
            // of 1.5 gives tiles 140 high and 210 wide; three widths total 630, below 770, so the
            // height-based size stays.
            if (ClipperOutline.Width * 0.9f - itemPadding < benefitItemSize.Width * 3)
            {
                benefitItemSize = new Size(
                    (int)((ClipperOutline.Width * 0.9f - itemPadding * 3) / 3),
                    (int)((ClipperOutline.Width * 0.9f - itemPadding * 3) / 3 / imgRatio));
            }

            CSDControl benefitsFrame = new CSDControl();
            benefitsFrame.Width = benefitItemSize.Width * 3 + itemPadding * 2;
            benefitsFrame.Height = benefitItemSize.Height * 3 + itemPadding * 2;
            // The frame holds a 3×3 grid with padding only between tiles and is centred in the
            // outline.
            benefitsFrame.Position = new Point(ClipperOutline.Width / 2 - benefitsFrame.Width / 2, ClipperOutline.Height / 2 - benefitsFrame.Height / 2);
            ClipperOutline.addControl(benefitsFrame);

            foreach (Store_TokenBenefitItem.TokenBenefit benefit in Enum.GetValues(typeof(Store_TokenBenefitItem.TokenBenefit)))
            {
                // A tile's grid cell comes from its enum value: the column is value % 3 and the
                // row is value / 3. VacationMode (8) therefore lands at column 2, row 2, and the
                // enum's order sets the layout.
                int itemX = (benefitItemSize.Width + itemPadding) * ((int)benefit % 3);
                int itemY = (benefitItemSize.Height + itemPadding) * ((int)benefit / 3);
                Store_TokenBenefitItem benefitItem = new Store_TokenBenefitItem(benefitItemSize, benefit);
                benefitItem.Position = new Point(itemX, itemY);
                benefitsFrame.addControl(benefitItem);
            }

            #endregion

            // INIT
            UpdateCrowns();
        }

        public void RefreshMenu()
        {
            UpdateCrowns();
            m_token30.Refresh();
            m_token7.Refresh();
            m_token2.Refresh();
        }

        public override void unityOverridableUpdate(Point parentLocation)
        {
            TimeSpan premiumTimeLeft = GameEngine.Instance.cardsManager.UserCardData.premiumCardExpiry - Kingdoms.VillageMap.getCurrentServerTime();
            if (premiumTimeLeft.TotalSeconds > 0)
            {
                // Zero fields are skipped, and seconds appear only when no whole day remains. For
                // example, 1 day 0 h 5 min 30 s gives "01d 05m", and 3 h 0 min 12 s gives "03h
                // 12s".
                string timeString = string.Empty;
                if (premiumTimeLeft.Days > 0)
                {
                    timeString = timeString + string.Format("{0:D2}", premiumTimeLeft.Days) + "d";
                }
                if (premiumTimeLeft.Hours > 0)
                {
                    if (!string.IsNullOrEmpty(timeString))
                    {
                        timeString += " ";
                    }
                    timeString = timeString + string.Format("{0:D2}", premiumTimeLeft.Hours) + "h";
                }
                if (premiumTimeLeft.Minutes > 0)
                {
                    if(!string.IsNullOrEmpty(timeString))
                    {
                        timeString += " ";
                    }
                    timeString = timeString + string.Format("{0:D2}", premiumTimeLeft.Minutes) + "m";
                }
                if (premiumTimeLeft.Seconds > 0 && premiumTimeLeft.Days <= 0)
                {
                    if(!string.IsNullOrEmpty(timeString))
                    {
                        timeString += " ";
                    }
                    timeString = timeString + string.Format("{0:D2}", premiumTimeLeft.Seconds) + "s";
                }

                // The top bar title and the crowns are set again on every update, so they follow
                // the token's active state.
                AddTopBar(CommonTypes.SK.Text("TOUCH_Z_PremiumTokenActive", "Premium Token Active"));
                UpdateCrowns();
                m_subTitle.Font = FontManager.GetFont("Arial", 30, FontStyle.Regular);
                m_subTitle.Text = " (" + SK.Text("Event_Time_Remaining", "Ends in") + " " + timeString + ")";
                m_subTitle.FitTextOnRow();
                m_subTitle.Visible = true;
            }
            else
            {
                AddTopBar(CommonTypes.SK.Text("TOUCH_Z_PremiumTokenInactive", "Premium Token Inactive"));
                UpdateCrowns();
                m_subTitle.Visible = false;
            }
        }
    }
}
