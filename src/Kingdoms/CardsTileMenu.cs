/*
 * Builds the horizontally scrolling card menu. The top row holds category and sort buttons, a
 * resource display and a search field, and the content area below holds UICard tiles. populateMenu
 * stores the category handler and calls refreshCards, which rebuilds the top row and then fills
 * the content in one of two ways. One is from catalog layout data for the chosen category or
 * subcategory (populateCardCatalog). The other is from the player's searched profile cards
 * (populateCardList), grouped and sorted by createAndLayoutCards. Both paths end in
 * layoutCardList, which places tiles in two-card columns. Category, subcategory and sort mode are
 * static, so they persist across menu instances.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System.Drawing;
using CommonTypes;
using AssetLoading;
using CardDefinition = CommonTypes.CardTypes.CardDefinition;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens;


#pragma warning disable 0219

namespace Kingdoms
{
    class CardsTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Static, so the selection outlives any one menu; a value above zero means a category is
        /// chosen, and callers test it only after CurrentSubCategory.
        /// </summary>
        public static int CurrentCategory;
        public static int CurrentSubCategory;

        /// <summary>
        /// Recreated on every refreshCards; shows card points and the discard pile.
        /// </summary>
        private KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay display;
        /// <summary>
        /// Recreated on every refreshCards; its text change handler drives searching.
        /// </summary>
        private TouchTextField searchTextField;
        /// <summary>
        /// Tiles in display order; a null entry is a group break that layoutCardList turns into a
        /// horizontal gap instead of a card.
        /// </summary>
        private List<UICard> cardList;

        /// <summary>
        /// Handler copied onto each tile as it is created, so it must be set before any populate
        /// call.
        /// </summary>
        public CSDControl.CSD_ClickDelegate OnClickCard;
        /// <summary>
        /// Kept from populateMenu so every refreshCards can rebuild the category buttons with it.
        /// </summary>
        private CSDControl.CSD_ClickDelegate m_changeCategoryDelegate;

        private int autoCardUserID;
        private CardDefinition autoCardDef;
        private int autoCardVillageID;
        private bool waitingResponse;
        private int newcardcost;
        private string newcardnames;

        public enum SortMode
        {
            NONE,
            NAME_ASCENDING,
            NUM_ASCENDING,
            TYPE_ASCENDING,
            NAME_DESCENDING,
            NUM_DESCENDING,
            TYPE_DESCENDING,
            IN_PLAY,
            RECENT
        }

        /// <summary>
        /// Static like the category fields; only the profile-card path (createAndLayoutCards) reads
        /// it, so catalog views keep catalog order.
        /// </summary>
        public static SortMode CurrentSortMode = SortMode.NONE;

        /// <summary>
        /// Non-empty only while the search field holds real text; populateCardList passes it to
        /// searchProfileCards.
        /// </summary>
        public string SearchString = String.Empty;

        public CardsTileMenu()
            : base()
        {
            // Full screen width; height is 580 scaled pixels unless the screen cannot fit that
            // plus one minimum button height and six paddings, e.g. UIScale 1, screen 700, button
            // 80, padding 10 gives min(580, 560) = 560.
            changeSize(new Size(Screen.width, Math.Min(580 * InterfaceMgr.UIScale, Screen.height - InterfaceMgr.minButtonSize.Height- InterfaceMgr.padding*6)));
        }

        /// <summary>
        /// Advances the static sort mode around a fixed cycle (NONE, 9-0, a-z, Type&gt;, z-a,
        /// &lt;Type, 0-9, In Play, Recent, then NONE again). refreshCards then rebuilds the top row
        /// so the sort button shows the new label, and rebuilds the list in the new order.
        /// </summary>
        private void cycleSortingTypes()
        {
            switch (CurrentSortMode)
            {
                case SortMode.NONE:
                    CurrentSortMode = SortMode.NUM_DESCENDING;
                    break;
                case SortMode.NUM_DESCENDING:
                    CurrentSortMode = SortMode.NAME_ASCENDING;
                    break;
                case SortMode.NAME_ASCENDING:
                    CurrentSortMode = SortMode.TYPE_ASCENDING;
                    break;
                case SortMode.TYPE_ASCENDING:
                    CurrentSortMode = SortMode.NAME_DESCENDING;
                    break;
                case SortMode.NAME_DESCENDING:
                    CurrentSortMode = SortMode.TYPE_DESCENDING;
                    break;
                case SortMode.TYPE_DESCENDING:
                    CurrentSortMode = SortMode.NUM_ASCENDING;
                    break;
                case SortMode.NUM_ASCENDING:
                    CurrentSortMode = SortMode.IN_PLAY;
                    break;
                case SortMode.IN_PLAY:
                    CurrentSortMode = SortMode.RECENT;
                    break;
                case SortMode.RECENT:
                    CurrentSortMode = SortMode.NONE;
                    break;
            }
            refreshCards();
        }

        /// <summary>
        /// Fills the tiles from catalog layout data rather than from the player's collection. For a
        /// nonzero section, each subcategory yields positioned cards that are appended in
        /// subcategory order. Each card becomes an owned tile carrying the user card IDs the player
        /// holds for it, plus a lock or in-play state. Group breaks follow changes in the catalog y
        /// value.
        /// </summary>
        public void populateCardCatalog(int cardsection)
        {
            List<PositionedCard> allCards = new List<PositionedCard>();
            string filterText = String.Empty;
            
            // Previous tiles are detached before the new list is built.
            clearCardList();

            cardList = new List<UICard>();
            if (cardsection == 0)
            {
                int count = 0;
                foreach (CardDefinition def in CardTypes.cardList)
                {
                    if ((def.cardRank > 0) && (def.cardRarity > 0) && (def.available == 1) && (def.cardPoints > 0   ))
                    {
                        PositionedCard pos = new PositionedCard();
                        pos.x = count / 2;
                        pos.y = count % 2;
                        pos.cardID = def.id;
                    }
                }
            }
            else
            {
                int[] subcategories = CardTypes.getSubCategories(cardsection);
                // A section without subcategories is treated as its own single subcategory.
                if (subcategories.Length == 0)
                {
                    subcategories = new int[] { cardsection };
                }
                
                foreach(int subcat in subcategories)
                {
                    // The catalog order arrives as flat (cardID, x, y) triples; parseInts throws
                    // if the array is null, empty or not a multiple of three long.
                    int[] categories = CardTypes.getCatalogCardOrder(subcat);
                    List<PositionedCard> subCards = PositionedCard.parseInts(categories);
                    foreach (PositionedCard card in subCards)
                    {
                        allCards.Add(card);
                    }
                }
            }

            // -1 means no row has been seen yet, so the first card never produces a break.
            int currentRow = -1;

            List<int> inPlayCards = GameEngine.Instance.cardsManager.getInPlayCardSlots();

            foreach (PositionedCard pos in allCards)
            {
                if (currentRow == -1)
                {
                    currentRow = pos.y;
                }
                
                // Any change of y inserts one null break; e.g. y values 0, 0, 1, 1, 0 give A B,
                // break, C D, break, E, since y need not increase to count as a change.
                if (pos.y != currentRow)
                {
                    currentRow = pos.y;
                    cardList.Add(null);
                }
                CardDefinition card = CardTypes.getCardDefinition(pos.cardID);
                // filterText stays empty in this method, so the name test passes for every card.
                if ((filterText.Length == 0) || (CardTypes.containsName(card.id, filterText)))
                {
                    List<int> userIdList = new List<int>();
                    // Collects every user card ID whose definition matches this card, so the tile
                    // knows which of the player's copies it stands for.
                    foreach (KeyValuePair<int,CardDefinition> pair in GameEngine.Instance.cardsManager.ProfileCards)
                    {
                        if (pair.Value == card) { userIdList.Add(pair.Key); }
                    }
                    
                    // The lock threshold is world rank plus one: with getRank returning 9, a card
                    // needing rank 10 stays playable and one needing 11 is locked.
                    int rank = GameEngine.Instance.World.getRank() + 1;
                    
                    UICard ucard = UICard.createOwnedCard(card, userIdList, 1);
                    // Checks run in priority order. A card already in play gets only the full
                    // in-play overlay and is never locked. Otherwise the rank lock applies first,
                    // then the inn lock for four specific card IDs (only when a village is
                    // selected and it has no building of type 35). Last comes the partial overlay
                    // when the card's basic unique type occupies an in-play slot.
                    if (GameEngine.Instance.cardsManager.isCardInPlay(card))
                    {
                        ucard.addInPlayOverlay(true);
                    }
                    else if (ucard.Definition.cardRank > rank)
                    {
                        ucard.lockCard(SK.Text("BuyCardsPanel_Rank_Too_low", "Your rank is too low to play this card.") + "\n\r" + SK.Text("BuyCardsPanel_Required_Rank", "Required Rank") + " : " + ucard.Definition.cardRank.ToString());
                    }
                    else if ((ucard.Definition.id == 3109 || ucard.Definition.id == 3110 || ucard.Definition.id == 3111 || ucard.Definition.id == 3112 )
                        && (GameEngine.Instance.Village != null) && (GameEngine.Instance.Village.countBuildingType(35) == 0))
                    {
                        ucard.lockCard(SK.Text("PlayCard_No_Inn_Available", "An inn must be built at the current village before this card can be played."));
                    }
                    else
                    {
                        // -1 means the card has no basic unique type, so no slot comparison is
                        // made.
                        int basicType = CardTypes.getBasicUniqueCardType(card.id);
                        if (basicType != -1 && inPlayCards.Contains(basicType))
                        {
                            ucard.addInPlayOverlay(false);
                        }
                    }
                    cardList.Add(ucard);
                    // Data holds the card definition ID, not a user card ID, for the click handler
                    // to read.
                    ucard.Data = card.id;
                    ucard.setClickDelegate(OnClickCard);
                }

            }
            GFXLibrary.Instance.closeBigCardsLoader();
            layoutCardList();
        }

        /// <summary>
        /// Places tiles left to right in columns of two. The first card of a column sits at the top
        /// border and the second one card height lower, clamped to fit inside the menu; after a
        /// full column, x moves right by card width plus 10. A null break closes the column and
        /// adds a gap of 50 scaled pixels plus 10. The right edge of the last placed card plus 10
        /// becomes the content width.
        /// </summary>
        private void layoutCardList()
        {
            int currentx = 10;

            int pairInColumn = 0;
            int maxx = 0;
            resetPosition();
            if (cardList.Count > 0)
            {
                // Every tile is taken to share the first tile's height, so the first entry must be
                // a card, not a break.
                int cardHeight = cardList[0].Height + InterfaceMgr.padding;
                int bottomYPos = this.Height - InterfaceMgr.padding - InterfaceMgr.padding;
                int lastRowPixel = 0;

                foreach (UICard card in cardList)
                {
                    if (card != null)
                    {
                        if (pairInColumn == 0)
                        {
                            card.Position = new Point(currentx, InterfaceMgr.border);
                        }
                        else
                        {
                            // Example: menu height 500 and card height 240 put the lower card at y
                            // 240; with height 400 it is pulled up to 160 so it stays inside.
                            card.Position = new Point(currentx, Math.Min(this.Height - cardHeight, cardHeight));
                        }

                        maxx = card.Rectangle.Right + 10;//padding

                        MenuContent.addControl(card);

                        if (maxx - lastRowPixel > this.Width)
                        {
                            lastRowPixel = card.Rectangle.Left;
                        }
                        // After the second card of a pair, x moves one column right; e.g. width
                        // 100 from x 10 gives 120.
                        if (pairInColumn == 1)
                        {
                            currentx += (card.Width + 10);//padding
                            pairInColumn = 0;
                        }
                        else
                        {
                            pairInColumn++;
                        }

                    }
                    else
                    {
                        // After a full column x already points at the next column, so only the gap
                        // is added; at UIScale 1, x 120 becomes 180.
                        if (pairInColumn == 0)
                        {
                            currentx += (50 * InterfaceMgr.UIScale);
                            currentx += 10;
                        }
                        else if (pairInColumn == 1)
                        {
                            // A half-filled column is first closed at its card's right edge plus
                            // 10, then the gap is added.
                            currentx = maxx;
                            currentx += (50 * InterfaceMgr.UIScale);
                            currentx += 10;
                        }
                        pairInColumn = 0;
                    }
                }
            }
            // Content is as wide as the laid-out tiles and as tall as the menu; with no cards,
            // maxx stays 0.
            MenuContent.Size = new Size(maxx, Height);
            MenuContent.Position = new Point(0, 0);
        }

        /// <summary>
        /// Clears each tile's children and detaches it from its parent before emptying the list;
        /// null breaks are skipped, and nothing happens before cardList exists.
        /// </summary>
        private void clearCardList()
        {
            if (cardList != null)
            {
                foreach (UICard card in cardList)
                {
                    if (card != null)
                    {
                        card.clearControls();
                        if (card.Parent != null)
                        {
                            card.Parent.removeControl(card);
                        }
                    }
                }
                cardList.Clear();
            }
        }

        /// <summary>
        /// Stores the handler that addCategoryButtons attaches to every category button, then
        /// builds the whole menu.
        /// </summary>
        public void populateMenu(CSDControl.CSD_ClickDelegate changeCategoryDelegate)
        {
            m_changeCategoryDelegate = changeCategoryDelegate;
            refreshCards();
        }

        /// <summary>
        /// The placeholder text and an empty field both count as no search. Real text searches the
        /// player's own cards across all categories, and clearing the field returns to the selected
        /// catalog category.
        /// </summary>
        private void onSearchTextChanged(object sender, EventArgs e)
        {
            if ((searchTextField.Text != SK.Text("TOUCH_X_Search", "Search...")) && (searchTextField.Text != String.Empty))
            {
                SearchString = searchTextField.Text;
                populateCardList(0);
            }
            else
            {
                SearchString = String.Empty;
                if (CurrentSubCategory > 0)
                {
                    populateCardCatalog(CurrentSubCategory);
                }
                else if (CurrentCategory > 0)
                {
                    populateCardCatalog(CurrentCategory);
                }
            }
            
        }

        /// <summary>
        /// Rebuilds the top row (category buttons, resource display and search field) and then the
        /// card content. A subcategory takes precedence over a category. With neither chosen, the
        /// player's own cards are listed using the current search string and sort mode.
        /// </summary>
        private void refreshCards() {
            addCategoryButtons(m_changeCategoryDelegate);
            display = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay(new GameResource[] { GameResource.CARDPOINTS, GameResource.DISCARD_PILE });
            addResource(display);

            searchTextField = new TouchTextField(new EventHandler(onSearchTextChanged), SK.Text("TOUCH_X_Search", "Search..."));
            searchTextField.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            // The search field is two and a quarter minimum button widths wide and one button
            // high.
            searchTextField.Size = new Size((int)(InterfaceMgr.minButtonSize.Width * 2.25), InterfaceMgr.minButtonSize.Height + 0);
            addResource(searchTextField);


            display.ShowResources();
            adjustResourceSpacing();
            display.ExtendOffScreen();

            if (CurrentSubCategory > 0)
            {
                populateCardCatalog(CurrentSubCategory);
            }
            else if (CurrentCategory > 0)
            {
                populateCardCatalog(CurrentCategory);
            }
            else
            {
                populateCardList(0);
            }
        }


        /// <summary>
        /// Maps a category ID to its button label. Building subcategories take their name from
        /// VillageBuildingsData, and broader groups take localized SK.Text. Unknown IDs give an
        /// empty label, and SIEGECRAFT reuses CONSTRUCTION's text.
        /// </summary>
        private string getCategoryLabel(int category)
        {
            switch (category)
            {
                case (int)BuildingTypes.FOOD:
                    return SK.Text("Touch_Food", "Food");
                case (int)BuildingTypes.FARM:
                    return VillageBuildingsData.getResourceNames(13);
                case (int)BuildingTypes.FISHERY:
                    return VillageBuildingsData.getResourceNames(17);
                case (int)BuildingTypes.ORCHARD:
                    return VillageBuildingsData.getResourceNames(16);
                case (int)BuildingTypes.RANCH:
                    return VillageBuildingsData.getResourceNames(14);
                case (int)BuildingTypes.HUNTING:
                    return VillageBuildingsData.getResourceNames(15);
                case (int)BuildingTypes.WINERY:
                    return VillageBuildingsData.getResourceNames(18);
                case (int)BuildingTypes.GRANARY:
                    return VillageBuildingsData.getResourceNames(12);

                case (int)BuildingTypes.INDUSTRY:
                    return SK.Text("Research_Industry", "Industry");
                case (int)BuildingTypes.SAWMILL:
                    return VillageBuildingsData.getResourceNames(6);
                case (int)BuildingTypes.QUARRY:
                    return VillageBuildingsData.getResourceNames(7);
                case (int)BuildingTypes.MINE:
                    return VillageBuildingsData.getResourceNames(8);
                case (int)BuildingTypes.COMMERCE_CENTER:
                    return VillageBuildingsData.getResourceNames(9);

                case (int)BuildingTypes.BANQUET:
                    return SK.Text("Touch_Banquet", "Banquet");
                case (int)BuildingTypes.WEDDINGHALL:
                    return VillageBuildingsData.getResourceNames(22);
                case (int)BuildingTypes.RECEPTIONHALL:
                    return VillageBuildingsData.getResourceNames(21);
                case (int)BuildingTypes.GREATHALL:
                    return VillageBuildingsData.getResourceNames(19);
                case (int)BuildingTypes.SENATE:
                    return VillageBuildingsData.getResourceNames(33);
                case (int)BuildingTypes.BRIDEWING:
                    return VillageBuildingsData.getResourceNames(26);
                case (int)BuildingTypes.GALLERY:
                    return VillageBuildingsData.getResourceNames(23);
                case (int)BuildingTypes.LIBRARY:
                    return VillageBuildingsData.getResourceNames(24);
                case (int)BuildingTypes.THEATRE:
                    return VillageBuildingsData.getResourceNames(25);

                case (int)BuildingTypes.ARMOURY:
                    return SK.Text("BuildingTypes_Armoury", "Armoury");
                case (int)BuildingTypes.TRAININGGROUND:
                    return VillageBuildingsData.getResourceNames(29);
                case (int)BuildingTypes.BARRACKS:
                    return VillageBuildingsData.getResourceNames(28);
                case (int)BuildingTypes.PALISADE:
                    return VillageBuildingsData.getResourceNames(30);
                case (int)BuildingTypes.DEPOT:
                    return VillageBuildingsData.getResourceNames(31);
                case (int)BuildingTypes.VANTPOINT:
                    return VillageBuildingsData.getResourceNames(32);
                case (int)BuildingTypes.CASTLE:
                    return SK.Text("Touch_Castle", "Castle");
                case (int)BuildingTypes.CONSTRUCTION:
                    return SK.Text("Touch_Construction", "Construction");
                case (int)BuildingTypes.DEFENCES:
                    return SK.Text("Touch_Defences", "Defences");
                case (int)BuildingTypes.WALLS:
                    return SK.Text("Touch_Walls", "Walls");
                case (int)BuildingTypes.KNIGHTS:
                    return SK.Text("ResearchEffect_X_Knights", "Knights");

                case (int)BuildingTypes.COMBAT:
                    return SK.Text("SelectArmyPanel_Army", "Army");
                case (int)BuildingTypes.SCOUTING:
                    return SK.Text("SelectArmyPanel_Scouting", "Scouting");
                case (int)BuildingTypes.SPEED:
                    return SK.Text("Touch_Speed", "Speed");
                case (int)BuildingTypes.RECRUITING:
                    return SK.Text("Touch_Recruiting", "Recruiting");
                case (int)BuildingTypes.TROOPS:
                    return SK.Text("SelectArmyPanel_Troops", "Troops");
                case (int)BuildingTypes.STRATEGY:
                    return SK.Text("Touch_Strategy", "Strategy");
                case (int)BuildingTypes.FAYRE:
                    return SK.Text("Touch_Specialist", "Specialist");
                case (int)BuildingTypes.TRADE:
                    return SK.Text("ReportFilter_Trade", "Trade");
                case (int)BuildingTypes.RELIGION:
                    return SK.Text("ReportFilter_Religion", "Religion");
                case (int)BuildingTypes.HONOUR:
                    return SK.Text("GENERIC_Honour", "Honour");
                case (int)BuildingTypes.GOLD:
                    return SK.Text("GENERIC_Gold", "Gold");
                case (int)BuildingTypes.POPULATION:
                    return SK.Text("SelectVillagePopup_Population", "Population");
                case (int)BuildingTypes.RESEARCH:
                    return SK.Text("GENERIC_Research", "Research");
                case (int)BuildingTypes.CAPACITY:
                    return SK.Text("VillageMapPanel_Capacity", "Capacity");
                case (int)BuildingTypes.SIEGECRAFT:
                    return SK.Text("Touch_Construction", "Construction");                 
                case (int)BuildingTypes.PARISH:
                    return SK.Text("GENERIC_Parish", "Parish");
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills the top row for the current level. It is left empty when a subcategory is chosen,
        /// holds that category's subcategories when a category is chosen, and at the top level
        /// holds the sort button followed by seven fixed group buttons. Each category button stores
        /// its ID in Data for the change-category handler.
        /// </summary>
        private void addCategoryButtons(CSDControl.CSD_ClickDelegate changeCategoryDelegate)
        {
            clearTopRow();
            if (CurrentSubCategory > 0)
            {
                return;
            }
            int[] buttonCategories;
            if (CurrentCategory > 0)
            {
                buttonCategories = CardTypes.getSubCategories(CurrentCategory);
            }
            else
            {
                buttonCategories = new int[] {
                    (int)BuildingTypes.FOOD,
                        (int)BuildingTypes.INDUSTRY,
                        (int)BuildingTypes.BANQUET,
                        (int)BuildingTypes.ARMOURY,
                        (int)BuildingTypes.CASTLE,
                        (int)BuildingTypes.COMBAT,
                        (int)BuildingTypes.FAYRE
                    };
                // add Sort button first
                TouchSmallButton sortButton = new TouchSmallButton();
                sortButton.ImageNorm = GFXLibrary.TouchSort;
                sortButton.Size = InterfaceMgr.minButtonSize;
                // Each press advances the static sort mode and rebuilds the menu; the label below
                // reflects the mode when the button was built.
                sortButton.setClickDelegate(cycleSortingTypes);
                switch (CurrentSortMode)
                {
                    case SortMode.NAME_ASCENDING:
                        sortButton.addLabel("a-z");
                        break;
                    case SortMode.NAME_DESCENDING:
                        sortButton.addLabel("z-a");
                        break;
                    case SortMode.NUM_ASCENDING:
                        sortButton.addLabel("0-9");
                        break;
                    case SortMode.NUM_DESCENDING:
                        sortButton.addLabel("9-0");
                        break;
                    case SortMode.TYPE_ASCENDING:
                        sortButton.addLabel(SK.Text("TOUCH_X_SortByType", "Type") + ">");
                        break;
                    case SortMode.TYPE_DESCENDING:
                        sortButton.addLabel("<" + SK.Text("TOUCH_X_SortByType", "Type"));
                        break;
                    case SortMode.IN_PLAY:
                        sortButton.addLabel(SK.Text("TOUCH_Z_Inplay", "In Play"));
                        break;
                    case SortMode.RECENT:
                        sortButton.addLabel(SK.Text("MailUserPopup_Recent", "Recent"));
                        break;
                    default:
                        sortButton.addLabel(SK.Text("TOUCH_X_Sort", "Sort"));
                        break;
                }                
                addOption(sortButton);
            }

            foreach (int categoryId in buttonCategories)
            {
                TouchSmallButton button = new TouchSmallButton();
                button.Data = categoryId;
                button.ImageNorm = GFXLibrary.getCardFilterIcon(categoryId);
                button.Size = InterfaceMgr.minButtonSize;
                button.setClickDelegate(changeCategoryDelegate);
                button.addLabel(getCategoryLabel(categoryId));                
                addOption(button);
            }            
                    
        }

        /// <summary>
        /// Lists every copy the player owns of one card type, with the same lock rules and sort
        /// mode as the normal list.
        /// </summary>
        public void tutorialShowOneCard( int cardType )
        {
            CardDefinition def = CardTypes.getCardDefinition(cardType);
            List<int> cardIDs = GameEngine.Instance.cardsManager.getAllUserCardIDsByDefinition( def );

            createAndLayoutCards(cardIDs);
        }

        /// <summary>
        /// Turns user card IDs into tiles, merging runs of consecutive IDs that share a definition
        /// into one tile with a count. E.g. IDs 5, 6, 9, where 5 and 6 share a definition, give two
        /// tiles with counts 2 and 1 and user ID lists [5, 6] and [9]. Only adjacent IDs merge, so
        /// grouping depends on input order. Every ID is looked up in ProfileCards, then the sort
        /// mode is applied and the result is laid out.
        /// </summary>
        private void createAndLayoutCards(List<int> userCardIDs)
        {
            cardList = new List<UICard>();

            UICard currentCard = null;
            int rank = GameEngine.Instance.World.getRank() + 1;

            List<int> inPlayCards = GameEngine.Instance.cardsManager.getInPlayCardSlots();

            foreach (int cardID in userCardIDs)
            {
                if (currentCard != null && GameEngine.Instance.cardsManager.ProfileCards[cardID] == currentCard.Definition)
                {
                    currentCard.changeCount(1);
                    currentCard.UserIDList.Add(cardID);
                }
                else
                {
                    List<int> userIdList = new List<int>();
                    userIdList.Add(cardID);
                    CardDefinition def = GameEngine.Instance.cardsManager.ProfileCards[cardID];
                    UICard card = UICard.createOwnedCard(def, userIdList, 1);
                    // Unlike the catalog path, the in-play overlay check below runs even when the
                    // card was locked here.
                    if (card.Definition.cardRank > rank)
                    {
                        card.lockCard(SK.Text("BuyCardsPanel_Rank_Too_low", "Your rank is too low to play this card.") + "\n\r" + SK.Text("BuyCardsPanel_Required_Rank", "Required Rank") + " : " + card.Definition.cardRank.ToString());
                    }
                    else if ((card.Definition.id == 3109 || card.Definition.id == 3110 || card.Definition.id == 3111 || card.Definition.id == 3112))
                    {
                        if ((GameEngine.Instance.Village != null) && (GameEngine.Instance.Village.countBuildingType(35) == 0))
                        {
                            card.lockCard(SK.Text("PlayCard_No_Inn_Available", "An inn must be built at the current village before this card can be played."));

                        }

                    }
                    card.setClickDelegate(OnClickCard);
                    if (GameEngine.Instance.cardsManager.isCardInPlay(def))
                    {
                        card.addInPlayOverlay(true);
                    }
                    else
                    {
                        int basicType = CardTypes.getBasicUniqueCardType(def.id);
                        if (basicType != -1 && inPlayCards.Contains(basicType))
                        {
                            card.addInPlayOverlay(false);
                        }
                    }
                    cardList.Add(card);
                    currentCard = card;
                    currentCard.cardCount = 1;

                }

            }
            // Each ordering mode sorts the merged tiles with one UICard comparer; the last two
            // modes replace the list instead of sorting it.
            if (CurrentSortMode == SortMode.NAME_ASCENDING)
            {
                cardList.Sort(UICard.cardsNameComparer);
            }
            else if (CurrentSortMode == SortMode.NAME_DESCENDING)
            {
                cardList.Sort(UICard.cardsNameComparerReverse);
            }
            else if (CurrentSortMode == SortMode.TYPE_ASCENDING)
            {
                cardList.Sort(UICard.cardsIDComparer);
            }
            else if (CurrentSortMode == SortMode.TYPE_DESCENDING)
            {
                cardList.Sort(UICard.cardsIDComparerReverse);
            }
            else if (CurrentSortMode == SortMode.NUM_ASCENDING)
            {
                cardList.Sort(UICard.cardsQuantityComparerReverse);
            }
            else if (CurrentSortMode == SortMode.NUM_DESCENDING)
            {
                cardList.Sort(UICard.cardsQuantityComparer);
            }
            else if (CurrentSortMode == SortMode.IN_PLAY)
            {
                // In Play drops the owned tiles and shows one plain tile per definition in play,
                // without user IDs, locks or overlays.
                cardList.Clear();
                foreach (CardDefinition def in GameEngine.Instance.cardsManager.getCardsInPlay())
                {
                    UICard card = UICard.createCard(def, 1);
                    card.setClickDelegate(OnClickCard);
                    cardList.Add(card);
                }
            }
            else if (CurrentSortMode == SortMode.RECENT)
            {
                // Recent does the same for the card IDs in recentCards, in that list's order.
                cardList.Clear();
                foreach (int id in GameEngine.Instance.cardsManager.recentCards)
                {
                    CardDefinition def = CardTypes.getCardDefinition(id);
                    UICard card = UICard.createCard(def, 1);
                    card.setClickDelegate(OnClickCard);
                    cardList.Add(card);
                }
            }

            layoutCardList();

        }

        /// <summary>
        /// Asks the cards manager to search the profile cards by category section and SearchString,
        /// then rebuilds the tiles from the resulting ProfileCardsSearch IDs.
        /// </summary>
        public void populateCardList(int cardsection)
        {
            CardDefinition filterDef = new CardDefinition();
            filterDef.newCardCategoryFilter = cardsection;

            GameEngine.Instance.cardsManager.searchProfileCards(filterDef, String.Empty, SearchString);
            // Old tiles are removed from the content and released before the new list is built.
            MenuContent.clearControls();
            MenuContent.Visible = true;
            clearCardList();
            List<int> userCardIDs =  GameEngine.Instance.cardsManager.ProfileCardsSearch;
            createAndLayoutCards(userCardIDs);
        }

        /// <summary>
        /// Moves one copy of the clicked card to the discard pile; the clicked control must be a
        /// UICard. When the pile is full, an alert is shown and nothing changes. Otherwise the
        /// current user ID is queued and removed, the next remaining ID takes its place, and the
        /// shown count drops by one. When the last copy goes, the tile is disabled and drawn at
        /// half opacity.
        /// </summary>
        private void onClickCashInCard()
        {
            if (canCashInCard() == false)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_Max40CardsPerTrade", "Max 40 cards per trade"));
                return;
            }

            UICard ucard = (UICard)CustomSelfDrawPanel.StaticClickedControl;
            if (ucard.cardCount > 0)
            {
                addCardToDiscardPile(ucard.UserID);

                ucard.UserIDList.Remove(ucard.UserID);
                if (ucard.UserIDList.Count > 0)
                {
                    ucard.UserID = ucard.UserIDList[0];
                    ucard.cardCount--;
                    ucard.countLabel.Text = ucard.cardCount.ToString();
                }
                else
                {
                    ucard.countLabel.Text = string.Empty;
                    ucard.Enabled = false;
                    ucard.setAlpha(0.5f);
                }


            }
                
        }

        private void switchToCardpackStore()
        {
            // Opens the store screen through a reversible state change.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Store(0));
        }

        // number of cards in discard pile no bigger then 40
        private List<int> UserCardIDsInDiscardPile = new List<int>();
        /// <summary>
        /// True while fewer than 40 IDs are queued: with 39 queued one more is allowed, and at 40
        /// it refuses.
        /// </summary>
        public bool canCashInCard()
        {
            return (UserCardIDsInDiscardPile.Count < 40);
        }

        /// <summary>
        /// Appends without checking the cap or duplicates; onClickCashInCard calls canCashInCard
        /// first.
        /// </summary>
        public void addCardToDiscardPile(int userCardID)
        {
            UserCardIDsInDiscardPile.Add(userCardID);
        }

        /// <summary>
        /// One catalog entry: a card definition ID and its x and y from the catalog order; only y
        /// drives the break logic in populateCardCatalog.
        /// </summary>
        private class PositionedCard
        {
            public int cardID;
            public int x;
            public int y;

            public PositionedCard()
            {
            }

            /// <summary>
            /// Reads the array as consecutive (cardID, x, y) triples; e.g. [10, 0, 0, 11, 1, 0]
            /// gives two cards, both in row 0.
            /// </summary>
            public static List<PositionedCard> parseInts(int[] intarray)
            {
                if (intarray == null)
                {
                    throw new Exception("null int array");
                }
                if (intarray.Length == 0)
                {
                    throw new Exception("zero-length array");
                }
                if (intarray.Length % 3 != 0)
                {
                    throw new Exception("invalid length of int array (" + intarray.Length + ")");
                }

                List<PositionedCard> result = new List<PositionedCard>();

                for (int i = 0; i < intarray.Length; i += 3)
                {
                    PositionedCard card = new PositionedCard();
                    card.cardID = intarray[i];
                    card.x = intarray[i + 1];
                    card.y = intarray[i + 2];
                    result.Add(card);
                }

                return result;
            }
        }
    }    
}
