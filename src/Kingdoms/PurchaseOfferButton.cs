/*
 * Builds the store tiles for three kinds of offer: a crown bundle bought with real money, a
 * premium token, and a card pack. Each constructor sizes the tile to TILEWIDTH by TILEHEIGHT
 * scaled by UIScale, sets the title and the cost display, and adds optional purchase and play
 * buttons whose Data carries the product ID, token type or offer ID for the shared click handler.
 * Each then adds a circular image frame. Card-pack tiles whose description text is not empty also
 * get a "?" overlay; tapping it runs onInfoClicked, which shows the stored description in a
 * popover or closes a popover that is already open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static CommonTypes.CardTypes;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace Kingdoms
{
    class PurchaseOfferButton : MenuTile
    {
        private CSDLabel m_priceLabel;
        public CardOffer Offer;
        public ProductInfo productInfo;
        private List<UserCardPack> m_packs;
        public UserCardPack pack;

        /// <summary>
        /// Only the card-pack constructor fills this in. Crown and token tiles leave it empty and
        /// never add the help overlay that reads it.
        /// </summary>
        String localizedDescription = string.Empty;

        /// <summary>
        /// Crown bundle tile. When a server sale is running, it adds a bonus label, and it picks
        /// the crown artwork from the bundle size.
        /// </summary>
        public PurchaseOfferButton(ProductInfo product, CSDControl.CSD_ClickDelegate onClickPurchase)
        {
            productInfo = product;
            changeSize(new Size(TILEWIDTH*InterfaceMgr.UIScale, TILEHEIGHT*InterfaceMgr.UIScale));
            // saleStartTime and saleEndTime are read as seconds since the Unix epoch. The sale
            // window includes its start and excludes its end.
            DateTime saleStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
            DateTime saleEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
            tileName.Text = productInfo.Crowns + " " + SK.Text("BuyCrownsPanel_Crowns", "Crowns");
            if (saleStart <= VillageMap.getCurrentServerTime() && saleEnd > VillageMap.getCurrentServerTime())
            {
                // The title font is made smaller so the bonus label placed below it fits on the
                // tile.
                tileName.SetFontSize(AssetLoading.AssetLoader.styleManager.ButtonTextSize()-4);
                // salePercentage is a whole percent. For example, 240 crowns at 10 gives 240 * 10
                // * 0.01 = 24, and 525 crowns at 15 gives 78.75, which rounds to 79.
                int saleBonus = Mathf.RoundToInt(productInfo.Crowns * GameEngine.Instance.World.salePercentage * .01f);
                CSDLabel saleLabel = CSDLabel.LabelText();
                saleLabel.Position = new Point(10 * InterfaceMgr.UIScale, 30 * InterfaceMgr.UIScale);
                saleLabel.Size = new Size(this.Width - 20 * InterfaceMgr.UIScale, 50 * InterfaceMgr.UIScale);
                saleLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
                saleLabel.Color = ARGBColors.OrangeRed;
                saleLabel.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
                saleLabel.Text = "+" + saleBonus + " " + SK.Text("TOUCH_Y_SaleBonus", "Sale Bonus") + "!";
                saleLabel.SetFontSize(AssetLoading.AssetLoader.styleManager.LabelTextSize()+4);
                addControl(saleLabel);
            }
            List<TouchResourceCircle> budgetRequirements = new List<TouchResourceCircle>();
            TouchResourceCircle realMoneyCircle = new TouchResourceCircle(GameResource.REAL_CURRENCY);
            // The price is shown as the product's currency text through ShowCustom on a
            // real-currency circle, not as a numeric amount.
            realMoneyCircle.ShowCustom(productInfo.Currency);
            budgetRequirements.Add(realMoneyCircle);
            addRequirements(budgetRequirements);
            // With no purchase delegate the tile is display-only and has no buy button.
            if (onClickPurchase != null)
            {
                CSDButton buyCrownsButton = addGenericButton(SK.Text("BuyCrownsPanel_Buy_Crowns", "Buy Crowns"), onClickPurchase);
                buyCrownsButton.Data = productInfo.ProductID;
            }

            CircleFrame img = addCircleFrame();

            CircleFramePage imgPage = new CircleFramePage(AssetLoading.AssetLoader.styleManager.DarkTint(), InterfaceMgr.bigButtonSize);
            img.addPage(imgPage);
            
            AssetLoading.BaseImage crownImage;
            // Seven known crown amounts map to seven images. Any other amount falls back to the
            // first image rather than failing.
            switch(productInfo.Crowns)
            {
                case 30:
                    crownImage = GFXLibrary.TouchStoreCrowns0;
                    break;
                case 60:
                    crownImage = GFXLibrary.TouchStoreCrowns1;
                    break;
                case 120:
                    crownImage = GFXLibrary.TouchStoreCrowns2;
                    break;
                case 240:
                    crownImage = GFXLibrary.TouchStoreCrowns3;
                    break;
                case 525:
                    crownImage = GFXLibrary.TouchStoreCrowns4;
                    break;
                case 900:
                    crownImage = GFXLibrary.TouchStoreCrowns5;
                    break;
                case 1500:
                    crownImage = GFXLibrary.TouchStoreCrowns6;
                    break;
                default:
                    crownImage = GFXLibrary.TouchStoreCrowns0;
                    break;
            }
            CSDImage obj = new CSDImage();
            obj.Image = crownImage;
            // The image is drawn at half its own size, then scaled by UIScale. A 200x160 image at
            // UIScale 2 becomes 100x80, then 200x160.
            obj.Size = new Size(obj.Width / 2, obj.Height / 2);
            obj.Size *= InterfaceMgr.UIScale;
            img.addControl(obj);
            // Centering happens after the image is added, because it positions the image within
            // the frame it was added to.
            obj.centerOnParent();
        }

        /// <summary>
        /// Premium token tile. Only three token types are recognised, and any other value throws.
        /// Callers must therefore pass 4112, 4113 or 4114.
        /// </summary>
        public PurchaseOfferButton(int tokenType, CSDControl.CSD_ClickDelegate onClickPurchase, CSDControl.CSD_ClickDelegate onClickPlay, int owned)
        {
            changeSize(new Size(TILEWIDTH * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));
            string packName = string.Empty;
            double cost = 0;
            string lDescription = string.Empty;
            switch (tokenType)
            {
                // Cost is never assigned for this type, so it stays at 0 and the requirement
                // display shows zero crowns.
                case 4113:
                    packName = "TOOLTIPS_QUEST_REWARD_PREMIUM_CARD";
                    lDescription = SK.Text("Touch_2DayPrem", "Enables Premium for 2 days");
                    break;
                case 4112:
                    packName = "PremiumCardsPanel_7day";
                    lDescription = SK.Text("Touch_7DayPrem", "Enables Premium for 7 days");
                    cost = 30;
                    break;
                case 4114:
                    packName = "PremiumCardsPanel_30day";
                    lDescription = SK.Text("Touch_30DayPrem", "Enables Premium for 30 days");
                    cost = 100;
                    break;
                default:
                    throw new Exception("invalid premium token type");
            }
            tileName.Text = SK.Text(packName);

            Dictionary<GameResource, double> resourceCostsToPlaceCard = new Dictionary<GameResource, double>();
            resourceCostsToPlaceCard.Add(GameResource.CROWNS, cost);
            addRequirementDisplay(resourceCostsToPlaceCard);
            // The purchase button's Data is the token type, so one handler can serve every token
            // tile.
            if (onClickPurchase != null)
            {
                CSDButton obj = addGenericButtonAlt(SK.Text("ManageCandsPanel_Purchase", "Purchase"), onClickPurchase);
                obj.Data = tokenType;
            }
            // Play appears only when the player owns at least one token and a play delegate was
            // supplied.
            if (owned > 0 && onClickPlay != null)
            {
                CSDButton obj = addGenericButton(SK.Text("Touch_PlayToken", "Play"), onClickPlay);
                obj.Data = tokenType;
            }

            AssetLoading.BaseImage tokenPackImage;
            // If looking up the image for this token type throws, the tile uses the image for type
            // 4113 instead. A failure in that second lookup is not caught.
            try
            {
                tokenPackImage = GFXLibrary.PremiumTokens[tokenType][0];
            }
            catch (Exception e)
            {
                UniversalDebugLog.Log("Couldn't find image for pack, falling back to industry pack " + e.Message);
                tokenPackImage = GFXLibrary.PremiumTokens[4113][0];
            }

            CircleFrame img = addCircleFrame();

            // Token art is used at its native size, without the UIScale factor that the card-pack
            // image gets.
            CircleFramePage imgPage = new CircleFramePage(tokenPackImage, tokenPackImage.Size);
            img.addPage(imgPage);

            // The owned count sits in the frame's bottom-right corner and is shown even when it is
            // zero.
            CircleTextOverlay ownedLabel = img.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
            ownedLabel.Text = owned.ToString();
        }
        
        /// <summary>
        /// Card-pack tile. It maps the offer category to an image key and a localisation key, then
        /// adds cost, buttons, owned count and an optional help overlay.
        /// </summary>
        public PurchaseOfferButton(CardOffer offerDefinition, CSDControl.CSD_ClickDelegate onClickPlay, CSDControl.CSD_ClickDelegate onClickPurchase, int owned)
            : base()
        {
            Offer = offerDefinition;
            changeSize(new Size(TILEWIDTH*InterfaceMgr.UIScale, TILEHEIGHT*InterfaceMgr.UIScale));
            string packName;
            string localizedOfferName = string.Empty;
            // Both DEFENSE and DEFENCE spellings are accepted at every tier. Categories not listed
            // use the standard industry pack, the same as INDUSTRY. PLATINUM reuses the gold army
            // artwork but has its own name key.
            switch (Offer.Category)
            {
                case "FARMING":
                    packName = "card_pack_food_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Food_Pack";
                    break;
                case "CASTLE":
                    packName = "card_pack_castle_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Castle_Pack";
                    break;
                case "DEFENSE":
                case "DEFENCE":
                    packName = "card_pack_defence_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Defense_Pack";
                    break;
                case "ARMY":
                    packName = "card_pack_army_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Army_Pack";
                    break;
                case "RANDOM":
                    packName = "card_pack_random_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Random_Pack";
                    break;
                case "INDUSTRY":
                    packName = "card_pack_Industry_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Industry_Pack";
                    break;
                case "EXCLUSIVE":
                    packName = "card_pack_exclusive_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Exclusive_Pack";
                    break;
                case "RESEARCH":
                    packName = "card_pack_research_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Research_Pack";
                    break;
                default:
                    packName = "card_pack_Industry_standard_normal";
                    localizedOfferName = "CARD_OFFERS_Industry_Pack";
                    break;
                case "SUPERFARMING":
                    packName = "card_pack_food_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Super_Food_Pack";
                    break;
                case "SUPERDEFENSE":
                case "SUPERDEFENCE":
                    packName = "card_pack_defence_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Super_Defense_Pack";
                    break;
                case "SUPERRANDOM":
                    packName = "card_pack_random_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Super_Random_Pack";
                    break;
                case "SUPERINDUSTRY":
                    packName = "card_pack_Industry_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Super_Industry_Pack";
                    break;
                case "SUPERARMY":
                    packName = "card_pack_army_silver_normal";
                    localizedOfferName = "CARD_OFFERS_Super_Army_Pack";
                    break;
                case "ULTIMATEFARMING":
                    packName = "card_pack_food_gold_normal";
                    localizedOfferName = "CARD_OFFERS_Ultimate_Food_Pack";
                    break;
                case "ULTIMATEDEFENSE":
                case "ULTIMATEDEFENCE":
                    packName = "card_pack_defence_gold_normal";
                    localizedOfferName = "CARD_OFFERS_Ultimate_Defense_Pack";
                    break;
                case "ULTIMATERANDOM":
                    packName = "card_pack_random_gold_normal";
                    localizedOfferName = "CARD_OFFERS_Ultimate_Random_Pack";
                    break;
                case "ULTIMATEINDUSTRY":
                    packName = "card_pack_Industry_gold_normal";
                    localizedOfferName = "CARD_OFFERS_Ultimate_Industry_Pack";
                    break;
                case "ULTIMATEARMY":
                    packName = "card_pack_army_gold_normal";
                    localizedOfferName = "CARD_OFFERS_Ultimate_Army_Pack";
                    break;
                case "PLATINUM":
                    packName = "card_pack_army_gold_normal";
                    localizedOfferName = "CARD_OFFERS_Platinum_Pack";
                    break;
            }
            // The description key is the offer name key plus "_desc", with an empty fallback.
            // Offers that have no description text therefore end up with no help button.
            localizedDescription = SK.Text(localizedOfferName + "_desc", string.Empty);
            tileName.Text = SK.Text(localizedOfferName);

            // Only Buyable equal to 1 shows a crown price. Any other value labels the tile as a
            // special pack instead.
            if (Offer.Buyable == 1)
            {
                Dictionary<GameResource, double> resourceCostsToPlaceCard = new Dictionary<GameResource, double>();
                resourceCostsToPlaceCard.Add(GameResource.CROWNS, Offer.CrownCost);
                addRequirementDisplay(resourceCostsToPlaceCard);
            }
            else
            {
                addInfo(SK.Text("Touch_SpecialPack", "Special pack"));
            }
            if(onClickPurchase != null)
            {
                CSDButton obj = addGenericButtonAlt(SK.Text("ManageCandsPanel_Purchase", "Purchase"), onClickPurchase);
                // The offer ID travels in Data, so the purchase handler can tell which offer was
                // tapped. The Open Packs button below uses the same value.
                obj.Data = Offer.ID;
            }
            if (owned > 0 && onClickPlay != null)
            {
                CSDButton obj = addGenericButton(SK.Text("ConfirmOpenPack_OpenPacks", "Open Packs"), onClickPlay);
                obj.Data = Offer.ID;
            }

            AssetLoading.BaseImage cardPackImage;
            try
            {
                // The dictionary indexer throws on a missing key. The catch then uses the open
                // industry pack image so the tile still gets artwork.
                cardPackImage = GFXLibrary.CardPackImages[packName];
            }
            catch(Exception e)
            {
                UniversalDebugLog.Log("Couldn't find image for pack, falling back to industry pack " + e.Message);
                cardPackImage = GFXLibrary.CardPackImages["card_pack_open_Industry-Pack"];
            }

            CircleFrame img = addCircleFrame();

            // Unlike the token tile, the pack image is scaled by UIScale.
            CircleFramePage imgPage = new CircleFramePage(cardPackImage, cardPackImage.Size * InterfaceMgr.UIScale);
            img.addPage(imgPage);
            
            CircleTextOverlay ownedLabel = img.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
            // The owned count is shown at bottom-right whether or not the Open Packs button was
            // added.
            ownedLabel.Text = owned.ToString();

            if (!String.IsNullOrEmpty(localizedDescription))
            {
            	//Pack Detail Help button
                CircleTextOverlay helpLabel = img.addTextOverlay(InterfaceMgr.Corner.TOPRIGHT);
                helpLabel.Text = "?";
                helpLabel.setClickDelegate(onInfoClicked);
            }
        }

        /// <summary>
        /// Toggles the description popover. It closes any open popover, otherwise it opens one
        /// anchored to the clicked control and filled with this tile's localizedDescription.
        /// </summary>
        private void onInfoClicked()
        {
            // The popover is placed against the on-screen rectangle of the control recorded as
            // clicked. If nothing is recorded, no popover opens.
            CSDControl anchorControl = CustomSelfDrawPanel.StaticClickedControl;
            
            // Any open popover counts here, so a tap while one is showing only closes it. A second
            // tap is needed to open this tile's text.
            if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
            {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            }
            else if (anchorControl != null)
            {
                Rectangle rect = anchorControl.DrawRectangle;
                
                var popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(rect, true);
                var tempControl = new CSDControl();
                // The container starts at 450 by 50 units, scaled by UIScale. The label takes that
                // same size so its text is centred across the full width.
                tempControl.Size = new Size(450 * InterfaceMgr.UIScale, 50 * InterfaceMgr.UIScale);
                var label = CSDLabel.TutorialText();
                label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                label.Text = localizedDescription;
                label.Size = tempControl.Size;
                tempControl.addControl(label);
                // The container height is set to the label's bottom edge, so the layout handed to
                // the popover ends where the label ends.
                tempControl.Height = label.Rectangle.Bottom;
                popover.AttachLayout(tempControl);
            }
        }
    }
}
