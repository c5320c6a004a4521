/*
 * Builds a popover panel that describes one game resource: a localized title and description
 * stacked vertically, plus a Cards button when the player owns a card matched to that resource,
 * which opens the cards screen for the resource's card category. The constructor sizes each label
 * to its measured text and picks a panel width that leaves room for the button when one is shown.
 * A play flow is also here: playCard sends the card in viewingCard to the cards server and removes
 * it from the local profile right away. CardPlayed is the server callback; it restores the card on
 * failure or records the play on success. The autoCard fields carry the card, village and
 * definition from the request to the callback, and waitingResponse blocks a second request until
 * the reply arrives. Static lookups map GameResource values to localized strings, falling back to
 * the value's name or to an empty string.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    /// <summary>
    /// Self-drawn control whose child labels and optional button are added in the constructor, so
    /// its layout is fixed when it is built.
    /// </summary>
    public class GameResourceLayout : CustomSelfDrawPanel.CSDControl
    {
        /// <summary>
        /// Best owned card for the resource, chosen by getRecommendedCard; it stays null when no
        /// owned card qualifies, and the play flow adjusts its displayed count with changeCount.
        /// </summary>
        private UICard card;
        private CustomSelfDrawPanel.CSDButton moreCards;
        /// <summary>
        /// The resource this panel was built for, kept so viewMoreCards can look up its card
        /// category after construction.
        /// </summary>
        private GameResource m_resource;

        /// <summary>
        /// Layout runs top to bottom: size the name to its text, place the description under it,
        /// size the description, then choose the panel width depending on whether a recommended
        /// card exists.
        /// </summary>
        public GameResourceLayout(GameResource resource)
        {
            m_resource = resource;

            name.Position = new Point(0, 0);
            description.Position = new Point(0, name.Rectangle.Bottom + InterfaceMgr.padding);

            name.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_LEFT;
            name.Size = new System.Drawing.Size(250*InterfaceMgr.UIScale, (int)(200*InterfaceMgr.UIScale));
            name.Text = getResourceName(resource);
            // Shrinks the label to its measured text height so the description can sit directly
            // under the text and not under the empty measuring box.
            name.Height = name.TextSize.Height;

            addControl(name);

            // Recomputes Y from the shrunk name: with UIScale 1, the first Y was 200 plus padding,
            // but if the name text measures 24 high the description moves up to 24 plus padding.
            description.Y = name.Rectangle.Bottom + InterfaceMgr.padding;
            description.Size = new Size(250 * InterfaceMgr.UIScale, 1000);
            description.Text = getResourceDescription(resource);
            description.Height = description.TextSize.Height;

            addControl(description);

            // The lookup result decides both the panel width and whether the Cards button is
            // added.
            card = getRecommendedCard(resource);
            if (card != null)
            {
                // The panel is 100 * UIScale wider than in the no-card branch, and that extra
                // width holds the button on the right.
                Size = new Size(350 * InterfaceMgr.UIScale, description.Rectangle.Bottom);
                TouchSmallButton moreCards = new TouchSmallButton(GFXLibrary.card_circles_card, SK.Text("GENERIC_Cards", "Cards"));

                moreCards.setClickDelegate(viewMoreCards);
                // Right-aligns the button inside the border and centres it vertically: with Width
                // 350, border 10 and a button 80 wide, X is 260; with a panel height of 120 and a
                // button 40 tall, Y is 40.
                moreCards.Position = new Point(Width - InterfaceMgr.border - moreCards.Width, (Height / 2) - (moreCards.Height / 2));

                addControl(moreCards);
            }
            else
                Size = new Size(250 * InterfaceMgr.UIScale, description.Rectangle.Bottom);
        }

        /// <summary>
        /// Click handler for the Cards button: it maps the stored resource to a card category and
        /// opens the cards screen on that category.
        /// </summary>
        private void viewMoreCards()
        {
            int cardCategory = GameEngine.Instance.cardsManager.getCategoryFromGameResource(this.m_resource);
            // A reversible state change is used so the cards screen can return to the screen this
            // popover was opened from.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenState_Cards(cardCategory));
            // The popover is closed only after the new screen state has been requested.
            InterfaceMgr.Instance.closePopover();
        }

        /// <summary>
        /// Picks the owned card with the largest cardEffect1 among the cards the search returns for
        /// this resource and whose cardRank is within the world rank plus one. It returns null when
        /// the search finds nothing or when every found card is above that rank.
        /// </summary>
        private UICard getRecommendedCard(GameResource resource)
        {
            // The search fills cardsManager.ProfileCardsSearch, which is read next as a list of
            // user card IDs that key into ProfileCards.
            GameEngine.Instance.cardsManager.searchProfileCardsByGameResource(resource);
            if (GameEngine.Instance.cardsManager.ProfileCardsSearch != null && GameEngine.Instance.cardsManager.ProfileCardsSearch.Count > 0)
            {
                // The allowed rank is one above getRank(): if getRank() returns 7, a card with
                // cardRank 8 passes and one with cardRank 9 is skipped.
                int worldRank = GameEngine.Instance.World.getRank() + 1;
                int cardID = -1;
                CardTypes.CardDefinition bestCardDef = null;

                foreach (int userCardID in GameEngine.Instance.cardsManager.ProfileCardsSearch)
                {
                    CardTypes.CardDefinition currentCardDef = GameEngine.Instance.cardsManager.ProfileCards[userCardID];

                    // Uses a strict greater-than, so on equal cardEffect1 the card found first is
                    // kept. Trace with worldRank 8 and cards A (effect 10, rank 5), B (20, rank
                    // 12), C (15, rank 3): A is taken, B is rejected by rank, C beats A, and C is
                    // returned.
                    if (bestCardDef == null || currentCardDef.cardEffect1 > bestCardDef.cardEffect1)
                    {
                        // The rank test runs only after a card beats the current best on effect,
                        // so a card rejected here leaves the earlier best in place for the later
                        // comparisons.
                        if (currentCardDef.cardRank <= worldRank)
                        {
                            bestCardDef = currentCardDef;
                            cardID = userCardID;
                        }
                    }
                }

                // The owned-card list holds just the single chosen user card ID; if no card was
                // chosen it holds -1, but in that case the method returns before using it.
                List<int> ownedCards = new List<int>();
                ownedCards.Add(cardID);

                // Reached when the search returned cards but every one was above the allowed rank;
                // the count is logged and no card is shown.
                if (bestCardDef == null)
                {
                    UniversalDebugLog.Log("failed to find a definition in " + GameEngine.Instance.cardsManager.ProfileCardsSearch.Count + " cards");
                    return null;
                }

                // Builds the display card from the chosen definition and its one user card ID,
                // with 1 as the third argument.
                UICard returnableCard = UICard.createOwnedCard(bestCardDef, ownedCards, 1);
                return returnableCard;
            }
            return null;
        }

        /// <summary>
        /// Plays the card whose user ID is in viewingCard against the selected village. It sends
        /// the request, then removes the card locally without waiting for the reply; CardPlayed
        /// later confirms the play or puts the card back.
        /// </summary>
        public void playCard()
        {
            int cardID = viewingCard;
            // Returns without doing anything when the profile cards are unavailable or the viewed
            // ID is not among them, so the indexer on the next line only sees a known key.
            if (GameEngine.Instance.cardsManager.ProfileCards == null || !GameEngine.Instance.cardsManager.ProfileCards.ContainsKey(cardID))
                return;
            CardTypes.CardDefinition def = GameEngine.Instance.cardsManager.ProfileCards[cardID];

            // Only one play request may be outstanding; the flag is cleared at the end of
            // CardPlayed, and until then further calls do nothing.
            if (!waitingResponse)
            {
                waitingResponse = true;
                // Builds a cards provider for the profile cards endpoint from the configured
                // protocol, address, port and path.
                Stronghold.AuthClient.XmlRpcCardsProvider provider = Stronghold.AuthClient.XmlRpcCardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort, URLs.ProfileCardPath, RPCGlobals.XMLRPC);
                // The target is the village selected in the menu; a capital is sent as village -1
                // instead of its own ID.
                int villageID = InterfaceMgr.Instance.getSelectedMenuVillage();
                // if capital then village = -1
                if (GameEngine.Instance.World.isCapital(villageID))
                    villageID = -1;

                // These values are stored before the request goes out so the callback can read
                // which card, village and definition the reply belongs to; the single set of
                // fields is enough because waitingResponse allows only one request at a time.
                autoCardUserID = cardID;
                autoCardVillageID = villageID;
                autoCardDef = def;

                // The play sound is triggered when the request is sent, before the server replies;
                // the success and failure sounds come later from CardPlayed.
                GameEngine.Instance.playInterfaceSound("PlayCardsPanel_play_card");

                // The user and session GUIDs are sent as strings with every hyphen removed, and
                // the card, village and world IDs are sent as decimal strings; CardPlayed is
                // registered as the reply handler.
                provider.PlayUserCard(new Stronghold.AuthClient.XmlRpcCardsRequest(RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty), RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty), Convert.ToString(cardID), Convert.ToString(villageID), Convert.ToString(RemoteServices.Instance.ProfileWorldID)),
                                                      new Stronghold.AuthClient.CardsEndResponseDelegate(this.CardPlayed), this);

                // Local changes are made at once so the panel reflects the play before the reply
                // arrives; an exception from any of these steps shows a generic error alert and
                // does not reach the caller.
                try
                {
                    GameEngine.Instance.cardsManager.removeProfileCard(cardID);
                    // After removal, viewingCard moves to another user card with the same
                    // definition, so a later playCard call targets the next copy.
                    viewingCard = GameEngine.Instance.cardsManager.getUserCardIDByDefinition(def);
                    // The displayed count drops by one to match the removed copy.
                    card.changeCount(-1);
                }
                catch (Exception)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("BuyCardsPanel_Error_Report", "ERROR: Please report this error message"));
                }
            }
        }

        // temps, used when trying to activate the card in the panel
        int autoCardUserID = 0;
        /// <summary>
        /// Definition of the card being played, used by CardPlayed to restore the card by its ID
        /// string on failure and to report category and effect on success.
        /// </summary>
        CardTypes.CardDefinition autoCardDef = null;
        /// <summary>
        /// Village ID sent with the request (-1 for a capital), passed on to
        /// cardsManager.CardPlayed on success.
        /// </summary>
        int autoCardVillageID = 0;

        /// <summary>
        /// Server reply handler. Any reply other than a success code of exactly 1 undoes the local
        /// removal done in playCard; success records the play, and both paths release
        /// waitingResponse.
        /// </summary>
        private void CardPlayed(Stronghold.AuthClient.ICardsProvider provider, Stronghold.AuthClient.ICardsResponse response)
        {
            // A missing success code is treated as failure, like any value other than 1.
            if (response.SuccessCode == null || response.SuccessCode.Value != 1)
            {
                GameEngine.Instance.playInterfaceSound("PlayCardsPanel_play_card_failed");
                // The server's message is translated into a short error text for the alert.
                InterfaceMgr.Instance.showAlert(CardsManager.translateErrorShort(response.Message), 10.0f);

                try
                {
                    // Puts the card back into the local profile under the same user card ID, using
                    // the string form of its definition ID, then raises the displayed count by one
                    // to undo playCard's decrement.
                    GameEngine.Instance.cardsManager.addProfileCard(autoCardUserID, CardTypes.getStringFromCard(autoCardDef.id));
                    card.changeCount(1);
                }
                catch (Exception)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("BuyCardsPanel_Error_Report", "ERROR: Please report this error message"));
                }
            }
            else
            {
                GameEngine.Instance.playInterfaceSound("PlayCardsPanel_play_card_success");
                // On success the user card ID is also taken out of ProfileCardsSet, in addition to
                // the removal playCard already did.
                GameEngine.Instance.cardsManager.ProfileCardsSet.Remove(autoCardUserID);
                // Reports the played card's category, definition ID and target village to the
                // cards manager.
                GameEngine.Instance.cardsManager.CardPlayed(autoCardDef.cardCategory, autoCardDef.id, autoCardVillageID);

                // Adds the definition to the recent-cards list.
                GameEngine.Instance.cardsManager.addRecentCard(autoCardDef.id);

                // The success alert shows the card's full effect text for its definition ID.
                InterfaceMgr.Instance.showAlert(CustomTooltipPanel.getFullCardEffectString(autoCardDef.id));
            }
            // Cleared on both paths so the next playCard call can send a new request.
            waitingResponse = false;
        }

        /// <summary>
        /// User card ID targeted by playCard; -1 until playCard sets it after a play.
        /// </summary>
        private int viewingCard = -1;
        /// <summary>
        /// True from the moment a play request is sent until CardPlayed handles the reply.
        /// </summary>
        private bool waitingResponse = false;

        /// <summary>
        /// Title label in button-text style, filled with getResourceName in the constructor.
        /// </summary>
        private CustomSelfDrawPanel.CSDLabel name = CustomSelfDrawPanel.CSDLabel.ButtonText();
        /// <summary>
        /// Body label in label-text style, filled with getResourceDescription in the constructor.
        /// </summary>
        private CustomSelfDrawPanel.CSDLabel description = CustomSelfDrawPanel.CSDLabel.LabelText();
        private CustomSelfDrawPanel.CSDImage cardArea = new CustomSelfDrawPanel.CSDImage();

        /// <summary>
        /// Maps a resource to its display title through SK.Text with a lookup key and an English
        /// default. Several resources share one title, and any value the switch does not return for
        /// falls back to the value's name.
        /// </summary>
        public static string getResourceName(GameResource resource)
        {
            switch (resource)
            {
                case GameResource.WOOD:
                    return SK.Text("ResourceTypeWood", "Wood");
                case GameResource.RANK:
                    return SK.Text("UserInfoScreen_Rank", "Rank");
                case GameResource.HONOUR:
                    return SK.Text("GENERIC_Honour", "Honour");
                case GameResource.HONOUR_MULTIPLIER:
                    return SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier");
                case GameResource.GOLD:
                    return SK.Text("GENERIC_Gold", "Gold");
                case GameResource.FAITHPOINTS:
                    return SK.Text("VillageMapPanel_Faith_Points", "Faith Points");

                // Tech unlocks, current research and research all share the same Research title.
                case GameResource.TECH_UNLOCKS:
                case GameResource.CURRENT_RESEARCH:
                case GameResource.RESEARCH:
                    return SK.Text("GENERIC_Research", "Research");
                // The base queue and its five numbered variants all show the same Research Queue
                // title.
                case GameResource.RESEARCH_QUEUE:
                case GameResource.RESEARCH_QUEUE1:
                case GameResource.RESEARCH_QUEUE2:
                case GameResource.RESEARCH_QUEUE3:
                case GameResource.RESEARCH_QUEUE4:
                case GameResource.RESEARCH_QUEUE5:
                    return SK.Text("PremiumCardsPanel_Research_Queue", "Research Queue");

                case GameResource.RESEARCH_POINTS:
                    return SK.Text("Research_Research_Points", "Research Points");

                case GameResource.VOTES:
                    return SK.Text("GENERIC_Votes_Available", "Votes Available");

                case GameResource.FLAGS:
                    return SK.Text("STATS_CATEGORY_TITLE_PARISH_FLAGS", "Parish Flags");
                case GameResource.GLORY_POINTS:
                    return SK.Text("FactionInvites_Glory_Points", "Glory Points");

                case GameResource.STONE:
                    return SK.Text("ResourceType_Stone", "Stone");
                case GameResource.PITCH:
                    return SK.Text("ResourceType_Pitch", "Pitch");
                case GameResource.IRON:
                    return SK.Text("ResourceType_Iron", "Iron");

                case GameResource.TOTAL_FOOD:
                    return SK.Text("Touch_Food", "Food");
                case GameResource.APPLES:
                    return SK.Text("ResourceType_Apples", "Apples");
                case GameResource.CHEESE:
                    return SK.Text("ResourceType_Cheese", "Cheese");
                case GameResource.MEAT:
                    return SK.Text("ResourceType_Meat", "Meat");
                case GameResource.VEGETABLES:
                    return SK.Text("ResourceType_Vegetables", "Vegetables");
                case GameResource.BREAD:
                    return SK.Text("ResourceType_Bread", "Bread");
                case GameResource.FISH:
                    return SK.Text("ResourceType_Fish", "Fish");
                case GameResource.ALE:
                    return SK.Text("ResourceType_Ale", "Ale");

                case GameResource.POPULARITY:
                    return SK.Text("TOOLTIPS_VO_POPULARITY", "Popularity");
                case GameResource.POPULATION_CHANGE:
                    return SK.Text("Touch_Migration", "Migration");

                case GameResource.IDLE_VILLAGERS:
                    return SK.Text("TOOLTIP_VILAGEMAP_UNEMPLOYEED_PEASANTS", "Unemployed Peasants");
                case GameResource.TOTAL_VILLAGERS:
                    return SK.Text("TOOLTIP_VILAGEMAP_TOTAL_PEASANTS", "Total Peasants");
                case GameResource.BED_CAPACITY:
                    return SK.Text("TOOLTIP_VILAGEMAP_HOUSING_CAPACITY", "Housing Capacity");

                case GameResource.VENISON:
                    return SK.Text("ResourceType_Venison", "Venison");
                case GameResource.FURNITURE:
                    return SK.Text("ResourceType_Furniture", "Furniture");
                case GameResource.METALWARE:
                    return SK.Text("ResourceType_Metalware", "Metalware");
                case GameResource.CLOTHING:
                    return SK.Text("ResourceType_Clothes", "Clothes");
                case GameResource.WINE:
                    return SK.Text("ResourceType_Wine", "Wine");
                case GameResource.SALT:
                    return SK.Text("ResourceType_Salt", "Salt");
                case GameResource.SPICES:
                    return SK.Text("ResourceType_Spices", "Spices");
                case GameResource.SILK:
                    return SK.Text("ResourceType_Silk", "Silk");
                case GameResource.BOWS:
                    return SK.Text("ResourceType_Bows", "Bows");
                case GameResource.PIKES:
                    return SK.Text("ResourceType_Pikes", "Pikes");
                case GameResource.ARMOUR:
                    return SK.Text("ResourceType_Armour", "Armour");
                case GameResource.SWORDS:
                    return SK.Text("ResourceType_Swords", "Swords");
                case GameResource.CATAPULTS:
                    return SK.Text("ResourceType_Catapults", "Catapults");
                case GameResource.GUARDHOUSE_CAPACITY:
                    return SK.Text("CASTLEMAP_GUARD_HOUSE_CAPACITY", "Guard House Capacity");

                case GameResource.ARMY_CAPACITY:
                    return SK.Text("BARRACKS_Max_Army_Size", "Max Army Size");
                case GameResource.UNIT_SPACE:
                    return SK.Text("BARRACKS_Spare_Unit_Space", "Spare Unit Space");
                case GameResource.CAPTAINS:
                    return SK.Text("GENERIC_Captains", "Captains");

                case GameResource.IDLE_SCOUTS:
                    return SK.Text("GENERIC_Scouts", "Scouts");
                case GameResource.IDLE_MERCHANTS:
                    return SK.Text("GENERIC_Merchants", "Merchants");
                case GameResource.IDLE_MONKS:
                    return SK.Text("GENERIC_Monks", "Monks");
                case GameResource.IDLE_TROOPS:
                    return SK.Text("BARRACKS_Troops", "Troops");

                // Totals use the same keys as the idle counts for scouts and merchants, so idle
                // and total values get the same title; only troops have a separate Army Size
                // title.
                case GameResource.TOTAL_SCOUTS:
                    return SK.Text("GENERIC_Scouts", "Scouts");
                case GameResource.TOTAL_MERCHANTS:
                    return SK.Text("GENERIC_Merchants", "Merchants");
                case GameResource.TOTAL_TROOPS:
                    return SK.Text("ResearchEffect_Army_Size", "Army Size");

                case GameResource.CARDPOINTS:
                    return SK.Text("GENERIC_Card_Points", "Card Points");

                case GameResource.CROWNS:
                    return SK.Text("BuyCrownsPanel_Crowns", "Crowns");
                case GameResource.REAL_CURRENCY:
                    // Real currency gets an empty title, so the name label has no text.
                    return "";

                case GameResource.WHEEL_SPINS:
                    return SK.Text("GENERIC_Wheel_Spins", "Wheel Spins");

                case GameResource.TITLE_STEWARD:
                    return SK.Text("UserinfoScreenLine_Parish_Steward", "Parish Steward");
                case GameResource.TITLE_SHERIFF:
                    return SK.Text("UserinfoScreenLine_County_Sheriff", "County Sheriff");
                case GameResource.TITLE_GOVERNOR:
                    return SK.Text("UserinfoScreenLine_Province_Governor", "Province Governor");
                case GameResource.TITLE_KING:
                    return SK.Text("UserinfoScreenLine_King", "King");

                case GameResource.MAIL:
                    return SK.Text("MailScreen_Mail", "Mail");
                case GameResource.REPORTS:
                    return SK.Text("Reports_Reports", "Reports");

                case GameResource.ATTACKS:
                    return SK.Text("AllArmiesPanel_Attacks", "Attacks");
                case GameResource.SHIELD_CHARGE:
                    return SK.Text("TOOLTIPS_QUEST_REWARD_SHIELD_CHARGES", "A new Charge for your Shield");
                case GameResource.TREASURE_SPIN_TIER1:
                    return SK.Text("WheelPanel_Treasure_Wheel_1", "Treasure Wheel Tier 1");
                case GameResource.TREASURE_SPIN_TIER2:
                    return SK.Text("WheelPanel_Treasure_Wheel_2", "Treasure Wheel Tier 2");
                case GameResource.TREASURE_SPIN_TIER3:
                    return SK.Text("WheelPanel_Treasure_Wheel_3", "Treasure Wheel Tier 3");
                case GameResource.TREASURE_SPIN_TIER4:
                    return SK.Text("WheelPanel_Treasure_Wheel_4", "Treasure Wheel Tier 4");
                case GameResource.TREASURE_SPIN_TIER5:
                    return SK.Text("WheelPanel_Treasure_Wheel_5", "Treasure Wheel Tier 5");
                case GameResource.PREMIUM_TOKEN:
                    return SK.Text("CARDTYPE_GENERIC_PREMIUM", "Premium Token");
                case GameResource.PREMIUM_IN_PLAY:
                    return SK.Text("RETURNED_CARD_ERROR_6", "Premium token already in play");
                case GameResource.CARD_PACKS:
                    return SK.Text("TOOLTIPS_QUEST_REWARD_CARD_PACKS", "Card Packs");
                // TIME and NATURAL_DEFENCES break out of the switch and end at the ToString
                // fallback below, like unlisted values.
                case GameResource.TIME:
                    break;
                case GameResource.NATURAL_DEFENCES:
                    break;
                // All three special wheel tiers share the generic Wheel Spins title; their
                // descriptions differ by tier.
                case GameResource.XMAS_SPIN_TIER1:
                case GameResource.XMAS_SPIN_TIER2:
                case GameResource.XMAS_SPIN_TIER3:
                    return SK.Text("GENERIC_Wheel_Spins", "Wheel Spins");

                case GameResource.POLITICS_UNLOCKS:
                    return SK.Text("Touch_PoliticsUnlocks", "Political abilities");

                case GameResource.FACTION_MEMBERS:
                    return SK.Text("FactionInvites_Members", "Members");

                case GameResource.SMELTER_CAPACITY:
                    return SK.Text("CastlePiece_Smelter","Smelter");

                case GameResource.PEASANT_TROOPS:
                    return SK.Text("GENERIC_Peasants", "Peasants");
                case GameResource.ARCHER_TROOPS:
                    return SK.Text("GENERIC_Archers", "Archers");
                case GameResource.PIKEMEN_TROOPS:
                    return SK.Text("GENERIC_Pikemen", "Pikemen");
                case GameResource.SWORDSMEN_TROOPS:
                    return SK.Text("GENERIC_Swordsmen", "Swordsmen");
                case GameResource.CATAPULT_TROOPS:
                    return SK.Text("GENERIC_Catapults", "Catapults");

                case GameResource.DISCARD_PILE:
                    return SK.Text("ManageCandsPanel_Cash_In", "Cash In");
                case GameResource.VILLAGES:
                    return SK.Text("Stats_Villages", "Villages");

                default:
                    break;
            }
            // Fallback for values not returned above: CASTLE_ENCLOSED, for example, is not a case
            // here, so its title is the enum member's name while getResourceDescription still has
            // text for it.
            return resource.ToString();
        }

        /// <summary>
        /// Returns the Description of the first POLITICS reward for the player's current rank, or
        /// an empty string when there is no world or no such reward.
        /// </summary>
        private static string getPoliticalReward()
        {
            if (GameEngine.Instance.World != null)
            {
                // Rewards are looked up with getRank() as returned, without the +1 used in
                // getRecommendedCard.
                List<KingdomsUnity.GameWorld.WorldMap.RankupRewards> rewards = KingdomsUnity.GameWorld.WorldMap.RankupRewards.getRewards(GameEngine.Instance.World.getRank());
                foreach (KingdomsUnity.GameWorld.WorldMap.RankupRewards rr in rewards)
                {
                    if (rr.rType == KingdomsUnity.GameWorld.WorldMap.RankupRewards.RewardType.POLITICS)
                        return rr.Description;
                }
            }
            // Empty string when the world is not loaded or no politics reward exists at this rank.
            return "";
        }

        /// <summary>
        /// Maps a resource to its localized description text; values without a case, such as
        /// RESEARCH_QUEUE1 to RESEARCH_QUEUE5, MAIL, TOTAL_TROOPS, TIME or REAL_CURRENCY, get an
        /// empty string.
        /// </summary>
        public static string getResourceDescription(GameResource resource)
        {
            switch (resource)
            {
                case GameResource.SHIELD_CHARGE:
                    return SK.Text("TOUCH_TT_SHIELD_CHARGE", "A new emblem for your coat of arms");
                case GameResource.TREASURE_SPIN_TIER1:
                    return SK.Text("TOUCH_TT_TREASURE_SPIN_TIER1", "Tier 1 Treasure Wheel Spin");
                case GameResource.TREASURE_SPIN_TIER2:
                    return SK.Text("TOUCH_TT_TREASURE_SPIN_TIER2", "Tier 2 Treasure Wheel Spin");
                case GameResource.TREASURE_SPIN_TIER3:
                    return SK.Text("TOUCH_TT_TREASURE_SPIN_TIER3", "Tier 3 Treasure Wheel Spin");
                case GameResource.TREASURE_SPIN_TIER4:
                    return SK.Text("TOUCH_TT_TREASURE_SPIN_TIER4", "Tier 4 Treasure Wheel Spin");
                case GameResource.TREASURE_SPIN_TIER5:
                    return SK.Text("TOUCH_TT_TREASURE_SPIN_TIER5", "Tier 5 Treasure Wheel Spin");
                case GameResource.PREMIUM_TOKEN:
                    return SK.Text("TOUCH_TT_PREMIUM_TOKEN", "A token used to activate Premium Mode");
                case GameResource.PREMIUM_IN_PLAY:
                    return SK.Text("TOUCH_TT_PREMIUM_IN_PLAY", "Premium Mode is active on this world");
                case GameResource.CARD_PACKS:
                    return SK.Text("TOUCH_TT_CARD_PACKS", "Each pack contains 5 cards");

                case GameResource.XMAS_SPIN_TIER1:
                    return SK.Text("TOUCH_TT_XMAS_SPIN_TIER1", "Tier 1 Special Wheel Spin");
                case GameResource.XMAS_SPIN_TIER2:
                    return SK.Text("TOUCH_TT_XMAS_SPIN_TIER2", "Tier 2 Special Wheel Spin");
                case GameResource.XMAS_SPIN_TIER3:
                    return SK.Text("TOUCH_TT_XMAS_SPIN_TIER3", "Tier 3 Special Wheel Spin");

                // Rank, honour and the other account-level values have their own keys; the honour
                // multiplier and popularity texts describe the same product from both sides.
                case GameResource.RANK:
                    return SK.Text("TOUCH_TT_RANK", "Your current Rank");
                case GameResource.HONOUR:
                    return SK.Text("TOUCH_TT_HONOUR", "Honor points are used to increase your Rank");
                case GameResource.HONOUR_MULTIPLIER:
                    return SK.Text("TOUCH_TT_HONOUR_MULTIPLIER", "This number is multiplied by your Popularity to determine the amount of Honor generated in the village per day");
                case GameResource.GOLD:
                    return SK.Text("TOUCH_TT_GOLD", "Gold is used for buying goods and recruiting troops. Earn it by taxing your peasants or selling goods to capitals.");
                case GameResource.FAITHPOINTS:
                    return SK.Text("TOUCH_TT_FAITHPOINTS", "Faith Points are needed to use the abilities of monks");
                case GameResource.POLITICS_UNLOCKS:
                    return SK.Text("TOUCH_TT_POLITICS_UNLOCKS", "New political abilities become available at this rank");
                case GameResource.TECH_UNLOCKS:
                    return SK.Text("TOUCH_TT_TECH_UNLOCKS", "New Research becomes available at this rank");
                case GameResource.CURRENT_RESEARCH:
                    return SK.Text("TOUCH_TT_CURRENT_RESEARCH", "This Research is currently in progress");
                case GameResource.RESEARCH:
                    return SK.Text("TOUCH_TT_RESEARCH", "Research unlocks new technologies");
                case GameResource.RESEARCH_QUEUE:
                    return SK.Text("TOUCH_TT_RESEARCH_QUEUE", "Once a Research is complete, the next Research in the queue will begin");
                case GameResource.RESEARCH_POINTS:
                    return SK.Text("TOUCH_TT_RESEARCH_POINTS", "Research Points are used to add research to the queue");
                case GameResource.VOTES:
                    return SK.Text("TOUCH_TT_VOTES", "The number of votes");
                case GameResource.FLAGS:
                    return SK.Text("TOUCH_TT_FLAGS", "Flags are used to build buildings in a capital");
                case GameResource.GLORY_POINTS:
                    return SK.Text("TOUCH_TT_GLORY_POINTS", "A House collects Glory Points to advance in the Glory Race");
                case GameResource.FACTION_MEMBERS:
                    return SK.Text("TOUCH_TT_FACTION_MEMBERS", "The players who are members of this Faction");

                case GameResource.WOOD:
                    return SK.Text("TOUCH_TT_WOOD", "Used for building weapons and buildings in villages and castles");
                case GameResource.STONE:
                    return SK.Text("TOUCH_TT_STONE", "Used for building buildings in villages and castles");
                case GameResource.PITCH:
                    return SK.Text("TOUCH_TT_PITCH", "Used for filling oil pots in castles");
                case GameResource.IRON:
                    return SK.Text("TOUCH_TT_IRON", "Used for building weapons and buildings in castles");

                // Each food has its own key even where the English default is shared, so
                // translations can differ per item; the total uses a separate summary text.
                case GameResource.TOTAL_FOOD:
                    return SK.Text("TOUCH_TT_TOTAL_FOOD", "The total amount of all food of all types in this village");
                case GameResource.APPLES:
                    return SK.Text("TOUCH_TT_APPLES", "Used to feed your villagers, eating multiple different types of food increases popularity");
                case GameResource.CHEESE:
                    return SK.Text("TOUCH_TT_CHEESE", "Used to feed your villagers, eating multiple different types of food increases popularity");
                case GameResource.MEAT:
                    return SK.Text("TOUCH_TT_MEAT", "Used to feed your villagers, eating multiple different types of food increases popularity");
                case GameResource.VEGETABLES:
                    return SK.Text("TOUCH_TT_VEGETABLES", "Used to feed your villagers, eating multiple different types of food increases popularity");
                case GameResource.BREAD:
                    return SK.Text("TOUCH_TT_BREAD", "Used to feed your villagers, eating multiple different types of food increases popularity");
                case GameResource.FISH:
                    return SK.Text("TOUCH_TT_FISH", "Used to feed your villagers, eating multiple different types of food increases popularity");
                case GameResource.ALE:
                    return SK.Text("TOUCH_TT_ALE", "Providing ale to your villagers increases their happiness");

                case GameResource.POPULARITY:
                    return SK.Text("TOUCH_TT_POPULARITY", "This number is multiplied by your Honor Multiplier to determine the amount of Honor generated in the village per day");
                case GameResource.POPULATION_CHANGE:
                    return SK.Text("TOUCH_TT_POPULATION_CHANGE", "Shows if villagers are expected to arrive or to leave based on current popularity");

                case GameResource.IDLE_VILLAGERS:
                    return SK.Text("TOUCH_TT_IDLE_VILLAGERS", "These villagers are not employed at any building, they can be recruited as soldiers, scouts, monks, or merchants");
                case GameResource.TOTAL_VILLAGERS:
                    return SK.Text("TOUCH_TT_TOTAL_VILLAGERS", "The total number of villagers currently in this village");
                case GameResource.BED_CAPACITY:
                    return SK.Text("TOUCH_TT_BED_CAPACITY", "The maximum capacity for villagers in the village.If full or over the capacity, no new villagers will come and villagers may be unhappy or leave.");

                // The eight banquet goods share one English default but keep separate keys.
                case GameResource.VENISON:
                    return SK.Text("TOUCH_TT_VENISON", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.FURNITURE:
                    return SK.Text("TOUCH_TT_FURNITURE", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.METALWARE:
                    return SK.Text("TOUCH_TT_METALWARE", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.CLOTHING:
                    return SK.Text("TOUCH_TT_CLOTHING", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.WINE:
                    return SK.Text("TOUCH_TT_WINE", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.SALT:
                    return SK.Text("TOUCH_TT_SALT", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.SPICES:
                    return SK.Text("TOUCH_TT_SPICES", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.SILK:
                    return SK.Text("TOUCH_TT_SILK", "Used to hold Banquets, using multiple different types of goods increases the honor multiplier");
                case GameResource.BOWS:
                    return SK.Text("TOUCH_TT_BOWS", "Used to equip your archers");
                case GameResource.PIKES:
                    return SK.Text("TOUCH_TT_PIKES", "Used to equip your pikemen");
                case GameResource.ARMOUR:
                    return SK.Text("TOUCH_TT_ARMOUR", "Used to equip your pikemen and swordsmen");
                case GameResource.SWORDS:
                    return SK.Text("TOUCH_TT_SWORDS", "Used to equip your swordsmen");
                case GameResource.CATAPULTS:
                    return SK.Text("TOUCH_TT_CATAPULTS", "Used to equip catapult crew");

                // CASTLE_ENCLOSED has a description even though getResourceName has no case for
                // it.
                case GameResource.CASTLE_ENCLOSED:
                    return SK.Text("TOUCH_TT_CASTLE_ENCLOSED", "Your castle has a gatehouse and is properly enclosed");
                case GameResource.NATURAL_DEFENCES:
                    return SK.Text("TOUCH_TT_NATURAL_DEFENCES", "Some village types have unique attributes");
                case GameResource.GUARDHOUSE_CAPACITY:
                    return SK.Text("TOUCH_TT_GUARDHOUSE_CAPACITY", "The number of troops that can be placed in the castle");
                case GameResource.SMELTER_CAPACITY:
                    return SK.Text("TOUCH_TT_SMELTER_CAPACITY", "The number of oil pots which can be placed in the castle");

                case GameResource.ARMY_CAPACITY:
                    return SK.Text("TOUCH_TT_ARMY_CAPACITY", "The maximum number of troops (this is not the same as Unit Space)");
                case GameResource.UNIT_SPACE:
                    return SK.Text("TOUCH_TT_UNIT_SPACE", "Each troop or scout requires one unit space, each merchant requires 10, each monk requires 25");

                case GameResource.PEASANT_TROOPS:
                    return SK.Text("TOUCH_TT_PEASANT_TROOPS", "Require no equipment to recruit");
                case GameResource.ARCHER_TROOPS:
                    return SK.Text("TOUCH_TT_ARCHER_TROOPS", "Require bows to recruit");
                case GameResource.PIKEMEN_TROOPS:
                    return SK.Text("TOUCH_TT_PIKEMEN_TROOPS", "Require pikes and armour to recruit");
                case GameResource.SWORDSMEN_TROOPS:
                    return SK.Text("TOUCH_TT_SWORDSMEN_TROOPS", "Require swords and armour to recruit");
                case GameResource.CATAPULT_TROOPS:
                    return SK.Text("TOUCH_TT_CATAPULT_TROOPS", "Require catapults to recruit");

                case GameResource.CAPTAINS:
                    return SK.Text("TOUCH_TT_CAPTAINS", "Needed to acquire new villages, require no equipment to recruit");

                case GameResource.IDLE_SCOUTS:
                    return SK.Text("TOUCH_TT_IDLE_SCOUTS", "Scouts available to be sent");
                case GameResource.IDLE_MERCHANTS:
                    return SK.Text("TOUCH_TT_IDLE_MERCHANTS", "Merchants available to be sent");
                case GameResource.IDLE_MONKS:
                    return SK.Text("TOUCH_TT_IDLE_MONKS", "Monks available to be sent");
                case GameResource.IDLE_TROOPS:
                    return SK.Text("TOUCH_TT_IDLE_TROOPS", "Troops available to be sent");

                case GameResource.TOTAL_SCOUTS:
                    return SK.Text("TOUCH_TT_TOTAL_SCOUTS", "Scouts owned by this village, including those currently travelling");
                case GameResource.TOTAL_MERCHANTS:
                    return SK.Text("TOUCH_TT_TOTAL_MERCHANTS", "Merchants owned by this village, including those currently travelling");

                case GameResource.DISCARD_PILE:
                    return SK.Text("TOUCH_TT_DISCARD_PILE", "These are cards you are trading in for Card Points");
                case GameResource.CARDPOINTS:
                    return SK.Text("TOUCH_TT_CARDPOINTS", "Card Points are used to buy specific cards");
                case GameResource.CROWNS:
                    return SK.Text("TOUCH_TT_CROWNS", "Crowns can be bought in the Store and used to purchase Card Packs and Premium Tokens");

                case GameResource.WHEEL_SPINS:
                    return SK.Text("TOUCH_TT_WHEEL_SPINS", "A quest wheel spin");

                case GameResource.TITLE_STEWARD:
                    return SK.Text("TOUCH_TT_TITLE_STEWARD", "The leader of the Parish");
                case GameResource.TITLE_SHERIFF:
                    return SK.Text("TOUCH_TT_TITLE_SHERIFF", "The leader of the County");
                case GameResource.TITLE_GOVERNOR:
                    return SK.Text("TOUCH_TT_TITLE_GOVERNOR", "The leader of the Province");
                case GameResource.TITLE_KING:
                    return SK.Text("TOUCH_TT_TITLE_KING", "The leader of the Country");

                case GameResource.VILLAGES:
                    return SK.Text("TOUCH_TT_VILLAGES", "Number of villages owned");

                // Unlisted resources return an empty string, and the constructor then sizes the
                // description label to that empty text.
                default:
                    return "";

            }
        }
    }
}
