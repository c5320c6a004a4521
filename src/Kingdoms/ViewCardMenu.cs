/*
 * Builds and drives a touch menu that shows one card type in detail, with its owned count,
 * duration and effect text, and buttons to play, cancel, buy or trade it in. viewCard builds every
 * control from the card definition and stores that definition in autoCardDef, which each button
 * handler reads afterward. Playing can go through a server pre-validation round trip whose
 * callback plays at once, asks for partial-play confirmation, or shows an alert. Buying goes
 * through an XML-RPC cards provider whose callback records the new profile cards and adjusts card
 * points. After a buy, play or trade-in, updateBigCardButtons recounts owned copies and recomputes
 * which buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.Screens;
using Stronghold.AuthClient;
using CommonTypes;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms
{
	/// <summary>
	/// Horizontal tile menu for a single card type; viewCard must run before Update, the click
	/// handlers or DisableBuyAndSellForTutorial, because it creates the controls and card
	/// definition they use.
	/// </summary>
	internal class ViewCardMenu : HorizontalTileMenu
	{	
		List<UICard> cardList; 		
		/// <summary>
		/// Resource strip showing card points and the discard pile; it is only assigned in
		/// viewCard, so Update relies on viewCard having run.
		/// </summary>
		TouchResourceDisplay cardPoints;
		TouchResourceCircle discardPile;
		UICard bigCard;
		CSDButton tradeInButton;
		CSDButton buyCardButton;
		public CSDButton playCardButton;
		CSDButton cancelCardButton;
		CSDButton cashInButton;
		/// <summary>
		/// Set once the cash-in resource button has been added, so neither viewCard nor cashIn adds
		/// it a second time.
		/// </summary>
		public bool isCashInInitialised = false;
		/// <summary>
		/// Definition of the card type on show, set in viewCard and read by every play, cancel, buy
		/// and trade-in handler.
		/// </summary>
		CommonTypes.CardTypes.CardDefinition autoCardDef = null;
		private bool waitingResponse = false;
		/// <summary>
		/// Optional callback that confirmPlay invokes after a card has been played and the menu
		/// refreshed.
		/// </summary>
		public CSDControl.CSD_ClickDelegate OnPlayCardDelegate;
				
		/// <summary>
		/// Cost and comma-separated card names of the pending purchase, stored by buyCard and read
		/// by MultipleCallback when the server replies.
		/// </summary>
		int newcardcost;
		string newcardnames;
		private bool awaitingPurchase;

		// ------------------------------------------------------------------
		public ViewCardMenu()
		{		
			// Height is the smaller of 595 scaled by UIScale and the screen height less one
			// minimum button height and two paddings; with UIScale 1, button height 80 and padding
			// 10, a 700 pixel screen gives min(595, 600) = 595 and a 600 pixel screen gives
			// min(595, 500) = 500.
			changeSize(new System.Drawing.Size(Screen.width, (Math.Min(595 * InterfaceMgr.UIScale, Screen.height - InterfaceMgr.minButtonSize.Height - InterfaceMgr.padding - InterfaceMgr.padding))));
		}
		
		// ------------------------------------------------------------------
		public void Update()
		{
			// Refreshes the card point and discard pile figures, then re-spaces the top row
			// because the shown values can change width.
			cardPoints.ShowResources();
			adjustResourceSpacing();
		}

		// ------------------------------------------------------------------
		public void viewCard(int cardType)
		{
			// Clears both the content area and the top row so that calling viewCard again for
			// another card does not stack controls.
			MenuContent.clearControls();
			clearTopRow();
			
			cardPoints = new TouchResourceDisplay(new GameResource[]{ GameResource.CARDPOINTS, GameResource.DISCARD_PILE });
			addResource(cardPoints);			
			cardPoints.ExtendOffScreen();
			
			// -------------------------
			this.cashInButton = new CSDButton();
			this.cashInButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.TouchPlus);
			// The label shows five times the discard pile size, so six discarded cards read "Cash
			// In (30)".
			this.cashInButton.Text.Text = (SK.Text("ManageCandsPanel_Cash_In","Cash In")) + " (" + (GameEngine.Instance.cardsManager.numCardsInDiscardPile()*5).ToString() + ")";
			cashInButton.setClickDelegate(onCashIn);
			
			// Show Cash in button
			if ((GameEngine.Instance.cardsManager.numCardsInDiscardPile() >= 5) && (!this.isCashInInitialised))
			{
				// The button goes into the top row only once the discard pile holds at least five
				// cards.
				this.addResource(cashInButton);
				isCashInInitialised = true;
			}	
			// -------------------------
			
			autoCardDef = CommonTypes.CardTypes.getCardDefinition(cardType);

			// All owned copies of this definition; the first becomes the selected user card so
			// later play calls have a copy to act on, and the list length becomes the big card's
			// count.
			List<int> cardIDs = GameEngine.Instance.cardsManager.getAllUserCardIDsByDefinition(autoCardDef);
			if (cardIDs.Count > 0)
			{
				GameEngine.Instance.cardsManager.SelectedUserCardID = cardIDs[0];
			}

			bigCard = UICard.createOwnedCard(autoCardDef, cardIDs,1);
			bigCard.Position = new Point(0, InterfaceMgr.padding * 3);		

			// One is added to the world rank before comparing, so with getRank returning 4 any
			// card of rank 5 or lower passes and rank 6 is locked.
			int playerRank = GameEngine.Instance.World.getRank() + 1;
			if (bigCard.Definition.cardRank > playerRank)
				bigCard.lockCard(SK.Text("BuyCardsPanel_Rank_Too_low","Your rank is too low to play this card.") + "\n\r" + SK.Text("BuyCardsPanel_Required_Rank","Required Rank") + " : " + bigCard.Definition.cardRank.ToString());
			else if (bigCard.Definition.id == 3109 || bigCard.Definition.id == 3110 || bigCard.Definition.id == 3111 || bigCard.Definition.id == 3112 ) // extra food/ale card without enough storage
			{
				if (GameEngine.Instance.Village != null) 
				{
					// For these card ids the card is locked with the inn message when the current
					// village has no building of type 35; with no current village this check is
					// skipped.
					if (GameEngine.Instance.Village.countBuildingType(35) == 0)
					{
						bigCard.lockCard(SK.Text("PlayCard_No_Inn_Available","An inn must be built at the current village before this card can be played."));
					}
				}
			}
			
			MenuContent.addControl(bigCard);

			// Used only for the trade-in button's width; the other buttons keep their standard
			// size.
			int buttonWidth = InterfaceMgr.minButtonSize.Width * 4;
							
			// Tinted strip directly below the big card holding the duration text, sized to the
			// card's width.
			CSDImage cardTypeFrame = new CSDImage();
			cardTypeFrame.Image = (UnityImage) AssetLoader.styleManager.LightTint();
			cardTypeFrame.Size = new Size(bigCard.Width, InterfaceMgr.textFieldheight);
			cardTypeFrame.Position = new Point(bigCard.Rectangle.Left, bigCard.Rectangle.Bottom + InterfaceMgr.border);
			MenuContent.addControl(cardTypeFrame);
			
			CSDLabel cardTypeLabel = CSDLabel.LabelText();
			cardTypeLabel.Size = cardTypeFrame.Size;
			cardTypeLabel.Color = AssetLoader.styleManager.DarkTextColor();
			cardTypeLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			cardTypeLabel.Text = CardTypes.getCardDurationString(autoCardDef.id);
			cardTypeFrame.addControl(cardTypeLabel);
						
			CSDLabel cardLabel = CSDLabel.LabelText();
			cardLabel.Color = AssetLoader.styleManager.LightTextColor();
			cardLabel.Position = new Point(cardTypeFrame.Rectangle.Left, cardTypeFrame.Rectangle.Bottom	+ InterfaceMgr.border);
			cardLabel.Size = new Size(cardTypeFrame.Width, 100);
			cardLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
			cardLabel.Text = CustomTooltipPanel.getFullCardEffectString(autoCardDef.id);
			// Height is taken from the rendered text size so the effect description fits without a
			// fixed height.
			cardLabel.Height = cardLabel.TextSize.Height;
			MenuContent.addControl(cardLabel);			
			
			playCardButton = CSDButton.StandardButton(SK.Text("ConfirmPlayCardPanel_Play_Card","Play Card"));
			// Play and cancel buttons share the same position; only one of them is added below,
			// depending on whether the card is already in play.
			playCardButton.Position = new Point(bigCard.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, bigCard.Rectangle.Top);						
			playCardButton.tint = AssetLoader.styleManager.ButtonNormalColor();
			playCardButton.setClickDelegate(clickPlayCard);
			
			cancelCardButton = CSDButton.StandardButton(SK.Text("TOUCH_Z_CancelCard","Cancel Card"));
			cancelCardButton.Position = new Point(bigCard.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, bigCard.Rectangle.Top);						
			cancelCardButton.tint = AssetLoader.styleManager.ButtonNormalColor();
			cancelCardButton.setClickDelegate(cancelCardSharedFunction);

			if (GameEngine.Instance.cardsManager.isCardInPlay(autoCardDef))
			{				
				MenuContent.addControl(cancelCardButton);
			}
			else
			{		
				MenuContent.addControl(playCardButton);
			}

            // Cards with a point cost get a priced buy button that carries the card id; cards
            // costing nothing get a button that opens the card pack store instead.
            if (autoCardDef.cardPoints > 0)
            {
                buyCardButton = CSDButton.StandardButton(SK.Text("Touch_BuyCard", "Buy Card") + " (" + autoCardDef.cardPoints + ")");
                buyCardButton.tint = AssetLoader.styleManager.ButtonNormalColor();
                buyCardButton.Data = autoCardDef.id;
                buyCardButton.setClickDelegate(buyCard);
            }
            else
            {
                buyCardButton = CSDButton.StandardButton(SK.Text("Touch_FoundInPacks", "Found in Packs"));
                buyCardButton.tint = AssetLoader.styleManager.ButtonNormalColor();
                buyCardButton.setClickDelegate(switchToCardpackStore);
            }
			// Placed under playCardButton's rectangle, which is also where cancelCardButton sits,
			// so the layout holds whichever of the two is shown.
			buyCardButton.Position = new Point(bigCard.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, playCardButton.Rectangle.Bottom + InterfaceMgr.padding);
			
			MenuContent.addControl(buyCardButton);
			
			tradeInButton = CSDButton.StandardButton(SK.Text("ManageCandsPanel_Cash_In","Cash In"));
			tradeInButton.Position = new Point(bigCard.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding, buyCardButton.Rectangle.Bottom + InterfaceMgr.padding);
			tradeInButton.Size = new Size(buttonWidth, InterfaceMgr.minButtonSize.Height);
			tradeInButton.tint = AssetLoader.styleManager.ButtonNormalColor();
			// The click delegate is set even with no copies owned, so a copy bought from this
			// menu can be traded in. updateBigCardButtons disables the button while none is owned.
			tradeInButton.Data = autoCardDef.id;
			tradeInButton.setClickDelegate(cashIn);	
			
			MenuContent.addControl(tradeInButton);
			// The content width ends at the buy button's right edge.
			MenuContent.Width = (buyCardButton.Rectangle.Right);		
			
			// Sets the enabled state of play, buy and trade-in from current ownership, rank and
			// points.
			updateBigCardButtons();				
		}

		/// <summary>
		/// Sends a CancelCard request for every card in the user's card data whose type equals this
		/// definition's id, each reporting to cancelCardCallback; nothing is sent once the world
		/// has ended.
		/// </summary>
		void cancelCardSharedFunction()
		{
			if (!GameEngine.Instance.World.WorldEnded)
			{
				for (int i = 0; i < GameEngine.Instance.cardsManager.UserCardData.cards.Length; i++)
				{	
					int cardIDToPlay = GameEngine.Instance.cardsManager.UserCardData.cards[i];
					int cardType = CommonTypes.CardTypes.getCardType(cardIDToPlay);
					if (cardType == autoCardDef.id )
					{
						// The callback is registered before each request so the reply is routed
						// back to this menu.
						RemoteServices.Instance.set_CancelCard_UserCallBack(cancelCardCallback);
						RemoteServices.Instance.CancelCard(cardIDToPlay);
					}
				}
			}
		}

		/// <summary>
		/// On success with card data present, replaces the manager's card data with the returned
		/// set and closes the menu; a failed reply leaves everything as it was.
		/// </summary>
		void cancelCardCallback(CancelCard_ReturnType returnData)
		{
			if (returnData.Success && returnData.m_cardData != null)
			{
				GameEngine.Instance.cardsManager.UserCardData = returnData.m_cardData;
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
			}
		}
		
		/// <summary>
		/// Disables buying and trading in, though any later updateBigCardButtons call after a buy,
		/// play or trade-in recomputes both flags.
		/// </summary>
		public void DisableBuyAndSellForTutorial()
		{
			buyCardButton.Enabled = false;
			tradeInButton.Enabled = false;	
		}

        /// <summary>
        /// Moves one owned copy of this card to the discard pile when the manager allows another
        /// cash-in, then shows the top-row cash-in button once the pile reaches five; when not
        /// allowed, an alert with a fixed figure of 60 is shown.
        /// </summary>
        void cashIn()
        {
            if (GameEngine.Instance.cardsManager.canCashInCard())
            {
                if (bigCard.cardCount > 0)
                {
                    // The copy's id is looked up again rather than taken from the count, and an id
                    // of zero or less raises an error alert without touching the count.
                    int cardID = GameEngine.Instance.cardsManager.getUserCardIDByDefinition(autoCardDef);
                    if (cardID > 0)
                    {
                        GameEngine.Instance.cardsManager.addCardToDiscardPile(cardID, autoCardDef.id);
                        bigCard.changeCount(-1);
                    }
                    else
                    {
                        InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error") + ": Couldn't find valid user card");
                    }
                }
                Debug.Log("Card cashed in, total at " + GameEngine.Instance.cardsManager.numCardsInDiscardPile().ToString());

                // Only the first time the pile reaches five is the label refreshed and the button
                // added; later trade-ins do not update the label here.
                if ((GameEngine.Instance.cardsManager.numCardsInDiscardPile() >= 5) && (!this.isCashInInitialised))
                {
                    this.cashInButton.Text.Text = (SK.Text("ManageCandsPanel_Cash_In", "Cash In")) + " (" + (GameEngine.Instance.cardsManager.numCardsInDiscardPile() * 5).ToString() + ")";
                    addResource(this.cashInButton);
                    this.isCashInInitialised = true;
                }
                updateBigCardButtons();
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_MaxCardTrade", "Max cards per trade") + ": " + 60);
            }
		}

		/// <summary>
		/// On click of cash in button
		/// </summary>
		void onCashIn()
		{
			// Opens the cash-in confirmation screen nested over the current touch state, so
			// closing it returns to this menu.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ConfirmCashIn(InterfaceMgr.Instance.GetTouchInterface().currentState));
		}

		/// <summary>
		/// Recomputes owned count, in-play overlay and the enabled state of the play, buy and
		/// trade-in buttons from the cards manager and world state.
		/// </summary>
		void updateBigCardButtons()
		{
			// Refreshes the top-row resources first, so the point total shown matches the values
			// used below.
			Update();

			bool cardInPlay = GameEngine.Instance.cardsManager.isCardInPlay(autoCardDef);
			// True when another card sharing this card's basic unique type is already in a play
			// slot; a unique type of -1 means no such group.
			bool cardType = false;
			
			List<int> cardIDs = GameEngine.Instance.cardsManager.getAllUserCardIDsByDefinition(autoCardDef);
			if (cardIDs.Count > 0)
			{
				GameEngine.Instance.cardsManager.SelectedUserCardID = cardIDs[0];
			}
			bigCard.cardCount = cardIDs.Count;
			
			List<int> inPlayCardSlots = GameEngine.Instance.cardsManager.getInPlayCardSlots();
			int uniqueCardType = CommonTypes.CardTypes.getBasicUniqueCardType(autoCardDef.id);
			if (uniqueCardType != -1)
			{
				if (inPlayCardSlots.Contains(uniqueCardType))
				{
					cardType = true;
				}			
			}

			// A card that is itself in play gets the overlay with true; one blocked only by
			// another card of its unique group gets it with false.
			if (cardInPlay)
			{
				bigCard.addInPlayOverlay(true);
			}
			else if (cardType)
			{
				bigCard.addInPlayOverlay(false);
			}
			
			int playerRank = GameEngine.Instance.World.getRank() + 1;
			bool rightRank = true;
			bool meetsRequirements = true;
			// Same rank and building checks that viewCard uses to lock the card, repeated here to
			// decide whether play is enabled.
			if (bigCard.Definition.cardRank > playerRank)
				rightRank = false;
			else if (bigCard.Definition.id == 3109 || bigCard.Definition.id == 3110 || bigCard.Definition.id == 3111 || bigCard.Definition.id == 3112 ) // extra food/ale card without enough storage
			{
				if (GameEngine.Instance.Village != null) 
				{
					if (GameEngine.Instance.Village.countBuildingType(35) == 0)
					{
						meetsRequirements = false;
					}
				}
			}
			
			bool isBuyable = autoCardDef.cardPoints > 0;
			
			// Requires a positive cost as well as enough profile points, so a card costing 3 with
			// 2 points available fails and one costing 3 with 5 points passes.
			bool hasCardPoints = GameEngine.Instance.World.ProfileCardpoints >= autoCardDef.cardPoints && autoCardDef.cardPoints > 0;
			bool hasCards = bigCard.cardCount > 0;
			
			// Cards with no point cost keep the button enabled because it opens the store rather
			// than spending points.
			buyCardButton.Enabled = hasCardPoints || !isBuyable;
			// Play needs at least one owned copy, the card not in play, no card of its unique
			// group in play, enough rank and any required building.
			playCardButton.Enabled = hasCards && !cardInPlay && !cardType && rightRank && meetsRequirements;
			tradeInButton.Enabled = hasCards;
		}

		void switchToCardpackStore()
		{
			// Opens the store screen as a reversible state so the player can come back to this
			// menu.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible( new ScreenState_Store(0) );
		}

			
		/// <summary>
		/// Card types that need validation go through the server pre-check whose callback decides
		/// whether to play; the rest play immediately.
		/// </summary>
		public void clickPlayCard ()
		{
			if (CardTypes.cardNeedsValidation(CardTypes.getCardType(autoCardDef.id)) )
			{
				validateCardPossible(CardTypes.getCardType(autoCardDef.id), InterfaceMgr.Instance.OwnSelectedVillage);
			}
			else
			{
				confirmPlay();
			}
		}

		/// <summary>
		/// Plays the card on the player's selected village, decrements the shown count, and either
		/// closes the menu when the selected card no longer exists or refreshes the buttons.
		/// </summary>
		private void confirmPlay()
		{
			GameEngine.Instance.cardsManager.playCard(autoCardDef, InterfaceMgr.Instance.OwnSelectedVillage);
			bigCard.changeCount(-1);
			
			GameEngine.Instance.playInterfaceSound("PlayCardsPanel_play_card");
			
			if (!GameEngine.Instance.cardsManager.SelectedCardExists())
			{
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
			}
			else
			{
				updateBigCardButtons();
			}
			
			// A positive basic unique type marks the card as in play on the overlay straight away.
			if (CardTypes.getBasicUniqueCardType(autoCardDef.id) > 0)
			{
				bigCard.addInPlayOverlay(true);
			}

			if (OnPlayCardDelegate != null)
			{
				OnPlayCardDelegate();
			}
		}

		/// <summary>
		/// Attempt to spend a Card point to increase the user's persistent card total by +1
		/// </summary>
		public void buyCard()
		{
			// A null definition means viewCard has not set a card, so the purchase is refused with
			// an alert.
			if( this.autoCardDef == null ) 
			{
				InterfaceMgr.Instance.showAlert( SK.Text("GENERIC_Error", "Error") + ": Invalid card ID" );
				return;
			}
			XmlRpcCardsProvider client = XmlRpcCardsProvider.CreateForEndpoint( URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort, URLs.ProfileCardPath, RPCGlobals.XMLRPC );
			
			XmlRpcCardsRequest request = new XmlRpcCardsRequest();
			// The user GUID is sent with its hyphens removed.
			request.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty);
			request.WorldID = RemoteServices.Instance.ProfileWorldID.ToString();
			request.CardString = string.Empty;
			
			
			// Tutorial use fake cards until they buy booster pack
			if (GameEngine.Instance.World.getTutorialStage() == 102)			
			{
				// In this tutorial stage the request is given one card point rather than leaving
				// the field unset.
				request.CardPoints = 1;
			}
			

			// A single card name is sent; the callback splits this string on commas, so it is
			// handled as a one-element list.
			request.CardString = this.autoCardDef.name;
			newcardcost = this.autoCardDef.cardPoints;
			newcardnames = request.CardString;
			
			// All three action buttons stay disabled until MultipleCallback runs
			// updateBigCardButtons.
			buyCardButton.Enabled = false;
			tradeInButton.Enabled = false;
			playCardButton.Enabled = false;
			client.buyMultipleCards( request, MultipleCallback, this );
		}
		
		/// <summary>
		/// Callback for attempt to spend a Card point to increase the user's persistent card total by +1
		/// </summary>
		/// <param name="provider"></param>
		/// <param name="response"></param>
		private void MultipleCallback( ICardsProvider provider, ICardsResponse response )
		{
			if( response.SuccessCode == 1 ) 
			{
				
				// The reply holds comma-separated card ids with a trailing comma, which is trimmed
				// so splitting yields no empty last entry.
				string commaseparatedInts = response.Strings.TrimEnd(",".ToCharArray());
				string[] newnames = newcardnames.Split(",".ToCharArray());
				string[] ids = commaseparatedInts.Split(",".ToCharArray());
				for(int i=0; i<newnames.Length; i++)
				{
					// Names and ids are paired in opposite order: with names "A,B" and ids
					// "501,502", A is stored under 502 and B under 501.
					int tempid = System.Convert.ToInt32(ids[newnames.Length-1-i].Trim());
					GameEngine.Instance.cardsManager.ProfileCards.Add(tempid, CardTypes.getCardDefinitionFromString(newnames[i].Trim()));
					// A bought card whose definition id is 3113 reports objective 10007 to the
					// world.
					if (GameEngine.Instance.cardsManager.ProfileCards[tempid].id == 3113)
					{
						GameEngine.Instance.World.handleQuestObjectiveHappening(10007);
					}
				}
				
				// Tutorial use fake cards until they buy booster pack
				if (GameEngine.Instance.World.getTutorialStage() == 102)			
				{
					GameEngine.Instance.World.FakeCardPoints = 0;
				}
				else
				{
					// Outside the tutorial stage the stored purchase cost is subtracted from the
					// profile card points.
					GameEngine.Instance.World.ProfileCardpoints -= this.newcardcost;
				}
				bigCard.changeCount(1);
				InterfaceMgr.Instance.showAlert(SK.Text("Touch_CardAdded", "Card Added"));
			}
			else
			{
				bigCard.changeCount(-1);
				InterfaceMgr.Instance.showAlert(response.Message);
			}
			
			// updateBigCardButtons also calls Update, so the resource strip is refreshed here as
			// well.
			this.Update();
			updateBigCardButtons();
			
		}

		

		#region validate card types and can it be played


		/// <summary>
		/// Registers the callback before sending the request so the server's answer reaches
		/// preValidateCardToBePlayedCallBack.
		/// </summary>
		public void validateCardPossible(int cardType, int villageID)
		{
			RemoteServices.Instance.set_PreValidateCardToBePlayed_UserCallBack(preValidateCardToBePlayedCallBack);
			RemoteServices.Instance.PreValidateCardToBePlayed(cardType, villageID);
		}

		/// <summary>
		/// Builds the partial-play warning for the confirmation screen from the card type's group,
		/// combining the shared room message, the card description and the amount the server
		/// reports can be played; card types not listed return an empty string.
		/// </summary>
		string getPartialPlayWarning(PreValidateCardToBePlayed_ReturnType returnData)
		{
			string warning = string.Empty;
			
			switch (returnData.cardType)
			{
				case 3264:
				case 3265:
				case 3266:
				case 3267:
				case 3268:
				case 3269:
				case 3270:
				case 3271:
				case 3272:
				case 3273:
				case 3274:
				case 3275:
				case 3276:
				case 3277:
				case 3278:
				case 3279:
				case 3280:
				case 3281:
				case 3282:
				case 3283:
					// Every branch uses the same pattern and differs only in the label for
					// numCanPlay, for example "Number of Troops that can be recruited : 40" when
					// the server allows 40.
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_1", "Number of Troops that can be recruited" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3287:
				case 3288:
				case 3289:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_2", "Number of Scouts that can be recruited" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3290:
				case 3291:
				case 3292:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_3", "Number of Monks that can be recruited" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3293:
				case 3294:
				case 3295:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_4", "Number of Merchants that can be recruited" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3085:
				case 3086:
				case 3087:
				case 3088:
				case 3089:
				case 3090:
				case 3091:
				case 3092:
				case 3093:
				case 3094:
				case 3095:
				case 3096:
				case 3097:
				case 3098:
				case 3099:
				case 3100:
				case 3101:
				case 3102:
				case 3103:
				case 3104:
				case 3105:
				case 3106:
				case 3107:
				case 3108:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_5", "Amount of Food gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;
				
				case 3109:
				case 3110:
				case 3111:
				case 3112:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_6", "Amount of Ale gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3113:
				case 3114:
				case 3115:
				case 3116:
				case 3117:
				case 3118:
				case 3119:
				case 3120:
				case 3121:
				case 3122:
				case 3123:
				case 3124:
				case 3125:
				case 3126:
				case 3127:
				case 3128:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_7", "Amount of Resources gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3129:
				case 3130:
				case 3131:
				case 3132:
				case 3133:
				case 3134:
				case 3135:
				case 3136:
				case 3137:
				case 3138:
				case 3139:
				case 3140:
				case 3141:
				case 3142:
				case 3143:
				case 3144:
				case 3145:
				case 3146:
				case 3147:
				case 3148:
				case 3149:
				case 3150:
				case 3151:
				case 3152:
				case 3153:
				case 3154:
				case 3155:
				case 3156:
				case 3157:
				case 3158:
				case 3159:
				case 3160:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_8", "Amount of Honour Goods gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3161:
				case 3162:
				case 3163:
				case 3164:
				case 3165:
				case 3166:
				case 3167:
				case 3168:
				// These four types join 3161 to 3168 in the weapons message, while 3169 to 3172
				// fall under armour below.
				case 3173:
				case 3174:
				case 3175:
				case 3176:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_9", "Number of Weapons gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3169:
				case 3170:
				case 3171:
				case 3172:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_10", "Amount of Armour gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;
				case 3177:
				case 3178:
				case 3179:
				case 3180:
					warning = SK.Text("RETURNED_CARD_ERROR_BASE2", "There isn't enough room to fully play this card.") 
						+ CardTypes.getDescriptionFromCard(returnData.cardType) + Environment.NewLine + SK.Text("RETURNED_CARD_ERROR_15_11", "Number of Catapults gained will be" ) + " : " + returnData.numCanPlay.ToString();
					break;			
			}
			
			return warning;
		}


		/// <summary>
		/// Decides what happens after pre-validation: full play goes ahead at once, partial play
		/// asks for confirmation, known error codes alert, and a type that cannot be played shows a
		/// storage message; an unsuccessful reply does nothing.
		/// </summary>
		public void preValidateCardToBePlayedCallBack(PreValidateCardToBePlayed_ReturnType returnData)
		{
			UniversalDebugLog.Log("Prevalidate callback");
			
			this.waitingResponse = false;
			
			if (returnData.Success)
			{				

				if (CardTypes.isMercenaryTroopCardType (returnData.cardType) && returnData.otherErrorCode == 9999)
				{
					string extraError = SK.Text ("RETURNED_CARD_ERROR_UNIT_SPACE","There is not enough unit space to accomodate these troops. If troops are dispatched from this village some may be lost upon their return.");
					extraError += SK.Text ("PlayCard_Still_Play" , "Do you still wish to Play this Card?");			
					extraError += SK.Text ("PlayCards_Confirm_play","Confirm Play Card");
				}
				// The checks run in order, so a card that can play fully never reaches the partial
				// or error branches.
				if (returnData.canPlayFully)
				{
					confirmPlay();
				}
				else if (returnData.canPlayPartially)
				{
					string warningString = getPartialPlayWarning(returnData);					
					
					// The nested confirmation screen receives the warning and the card definition
					// and takes over the decision to play.
					InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ConfirmPartialCardPlay(warningString, autoCardDef));
				}
				
				else if (returnData.otherErrorCode != 0)
				{
					if (returnData.otherErrorCode == -2)
					{
						InterfaceMgr.Instance.showAlert(CardsManager.translateCardError(string.Empty, returnData.cardType, 5));
					}
					else if (returnData.otherErrorCode == -3)
					{
						InterfaceMgr.Instance.showAlert(SK.Text("GameEngine_Lost_Control_Of_Village", "You have lost control of this village!"));
					}
				}
				else
				{	
					// Card types outside the listed groups reach no case and show nothing.
					MyMessageBoxPopUp extraMessage = null;
					
					switch( returnData.cardType )
					{												
						case 3264:
						case 3265:
						case 3266:
						case 3267:
						case 3268:
						case 3269:
						case 3270:
						case 3271:
						case 3272:
						case 3273:
						case 3274:
						case 3275:
						case 3276:
						case 3277:
						case 3278:
						case 3279:
						case 3280:
						case 3281:
						case 3282:
						case 3283:
							InterfaceMgr.Instance.showAlert( CardsManager.translateCardError(string.Empty, returnData.cardType, 1) );
							break;
						case 3287:
						case 3288:
						case 3289:
							InterfaceMgr.Instance.showAlert( CardsManager.translateCardError(string.Empty, returnData.cardType, 2) );
							break;
						case 3290:
						case 3291:
						case 3292:
							InterfaceMgr.Instance.showAlert( CardsManager.translateCardError(string.Empty, returnData.cardType, 3) );
							break;
						case 3293:
						case 3294:
						case 3295:
							InterfaceMgr.Instance.showAlert( CardsManager.translateCardError(string.Empty, returnData.cardType, 4) );
							break;					
						case 3085:
						case 3086:
						case 3087:
						case 3088:
						case 3089:
						case 3090:
						case 3091:
						case 3092:
						case 3093:
						case 3094:
						case 3095:
						case 3096:
						case 3097:
						case 3098:
						case 3099:
						case 3100:
						case 3101:
						case 3102:
						case 3103:
						case 3104:
						case 3105:
						case 3106:
						case 3107:
						case 3108:
							InterfaceMgr.Instance.showAlert( SK.Text("RETURNED_CARD_ERROR_BASE", "Could not play") + ": " + SK.Text("RETURNED_CARD_ERROR_101", "Not enough space in the Granary.") );
							break;
						
						case 3109:
						case 3110:
						case 3111:
						case 3112:
							InterfaceMgr.Instance.showAlert( SK.Text("RETURNED_CARD_ERROR_BASE", "Could not play") + ": " + SK.Text("RETURNED_CARD_ERROR_102", "Not enough space in the Inn.") );
							break;
						
						case 3113:
						case 3114:
						case 3115:
						case 3116:
						case 3117:
						case 3118:
						case 3119:
						case 3120:
						case 3121:
						case 3122:
						case 3123:
						case 3124:
						case 3125:
						case 3126:
						case 3127:
						case 3128:
							InterfaceMgr.Instance.showAlert( SK.Text("RETURNED_CARD_ERROR_BASE", "Could not play") + ": " + SK.Text("RETURNED_CARD_ERROR_103", "Not enough space on the Stockpile.") );
							break;
						case 3129:
						case 3130:
						case 3131:
						case 3132:
						case 3133:
						case 3134:
						case 3135:
						case 3136:
						case 3137:
						case 3138:
						case 3139:
						case 3140:
						case 3141:
						case 3142:
						case 3143:
						case 3144:
						case 3145:
						case 3146:
						case 3147:
						case 3148:
						case 3149:
						case 3150:
						case 3151:
						case 3152:
						case 3153:
						case 3154:
						case 3155:
						case 3156:
						case 3157:
						case 3158:
						case 3159:
						case 3160:
							InterfaceMgr.Instance.showAlert( SK.Text("RETURNED_CARD_ERROR_BASE", "Could not play") + ": " + SK.Text("RETURNED_CARD_ERROR_104", "Not enough space in the Village Hall.") );
							break;
						// Weapons, armour and the last group all report lack of space in the same
						// building, unlike the separate partial-play messages above.
						case 3161:
						case 3162:
						case 3163:
						case 3164:
						case 3165:
						case 3166:
						case 3167:
						case 3168:
						case 3169:
						case 3170:
						case 3171:
						case 3172:
						case 3173:
						case 3174:
						case 3175:
						case 3176:
						case 3177:
						case 3178:
						case 3179:
						case 3180:
							InterfaceMgr.Instance.showAlert( SK.Text("RETURNED_CARD_ERROR_BASE", "Could not play") + ": " + SK.Text("RETURNED_CARD_ERROR_105", "Not enough space in the Armoury.") );
							break;
					}
				}
			}
		}
		

		#endregion

	}

}
