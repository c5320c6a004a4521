/*
 * Shows the free-card timer as a popup. If the wait is over, it shows a card back and requests the
 * card at once; otherwise it shows the time left and a progress bar. A request goes through
 * revealCard, which sends an XML-RPC getFreeCard call for the current user. On success,
 * revealCardCallback stores the returned veteran and timer data in the world, and
 * revealCardCallbackPanel then adds each granted card to the profile cards and opens the reward
 * screen. Two static fields, shared by every instance, mark a request in flight so that repeats
 * are dropped for 30 seconds.
 */
using System;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.Village;
using System.Drawing;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.Sound;
using static Kingdoms.Advertising;
using Stronghold.AuthClient;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_FreeCards : ScreenState
    {
        /// <summary>
        /// Time the last card request was sent. It is read together with inRevealClick so that an
        /// in-flight flag with no reply expires after 30 seconds.
        /// </summary>
        static DateTime lastRevealClick = DateTime.MinValue;
        /// <summary>
        /// Set when a free-card request is sent and cleared by either callback. While it is set and
        /// under 30 seconds old, new requests do nothing.
        /// </summary>
        static bool inRevealClick = false;

        CSDButton revealButton;

        public ScreenState_FreeCards()
	    {
	    }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // Builds the popup before the background is shown. If the timer has already run out,
            // this also starts a card request.
            showPopup();

            panel.popupBgd.Visible = true;
            this.ignoreDXInput = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            panel.popupBgd.Visible = false;
            this.ignoreDXInput = false;
        }

        private void showPopup()
        {
            // Remaining wait in seconds, truncated to whole seconds, and the full interval in
            // seconds; a 24-hour duration gives 86400.
            int remainingSeconds = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
            double totalSeconds = GameEngine.Instance.World.FreeCardInfo.durationHours() * 3600;

            CSDControl popupPanel = new CSDControl();

            CSDLabel statusLabel = CSDLabel.ButtonText();
            statusLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            // Six minimum button widths. In both branches this becomes the popup's width.
            statusLabel.Width = InterfaceMgr.minButtonSize.Width * 6;
            popupPanel.addControl(statusLabel);

            // Are we ready to give out a card?
            if (remainingSeconds <= 0)
            {
                // Zero or negative time left means the card is due.
                statusLabel.Text = SK.Text("TOUCH_X_FreeCardReady", "Free card ready!");
                statusLabel.Height = statusLabel.TextSize.Height;

                CSDImage phantomCard = new CSDImage();
                phantomCard.Image = GFXLibrary.CardBackBig;
                phantomCard.Size = phantomCard.Size * InterfaceMgr.UIScale;
                // Centres the card horizontally under the label, one padding below it.
                phantomCard.Position = new Point(statusLabel.Width / 2 - phantomCard.Width / 2, statusLabel.Rectangle.Bottom + InterfaceMgr.padding);
                popupPanel.addControl(phantomCard);

                popupPanel.Size = new Size(statusLabel.Width, phantomCard.Rectangle.Bottom);

                // Requests the card straight away with no ad. The reward screen appears later,
                // from the callback.
                revealCard();
            }
            else
            {
                statusLabel.Text = SK.Text("TOUCH_X_NextFreeCard", "Next free card in") + ": " + VillageMap.createBuildTimeString(remainingSeconds);
                statusLabel.Height = statusLabel.TextSize.Height;
                
                CSDFillBar progressBar = new CSDFillBar();
                progressBar.Size = new Size(statusLabel.Width - InterfaceMgr.padding * 4, InterfaceMgr.IconSize.Height);
                progressBar.Position = new Point(InterfaceMgr.padding * 2, statusLabel.Rectangle.Bottom + InterfaceMgr.border);
                // The bar shows the elapsed part of the interval. With 86400 total and 21600 left,
                // it is set to 64800 of 86400, so three quarters full.
                progressBar.setValues(totalSeconds - remainingSeconds, totalSeconds);
                progressBar.overMaxImage = AssetLoader.styleManager.LightTint();
                popupPanel.addControl(progressBar);

                popupPanel.Size = new Size(statusLabel.Width, progressBar.Rectangle.Bottom);
            }

            InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupPanel);
        }

        private void openVeteran()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenStates.ScreenState_VeteranLevel());            
        }        

        private void revealCard()
        {
            revealCard(false);
        }

        /// <summary>
        /// Requests the card either directly or after an ad. The guard lets a stale flag expire: if
        /// the last request went out 40 seconds ago with no reply, the flag is cleared and a new
        /// request is sent, but at 10 seconds the call returns and does nothing.
        /// </summary>
        private void revealCard(bool showAd)
        {
            if (inRevealClick)
            {
                double elapsedTime = (DateTime.Now - lastRevealClick).TotalSeconds;
                if (elapsedTime < 30)
                {
                    return;
                }
                else
                {
                    inRevealClick = false;
                }
            }

            if (showAd)
            {
                // When no ad provider is ready, the card is still requested, just without an ad.
                Kingdoms.IAdProvider nextReadyAdUnit = Behaviour.GetNextReadyAdProvider();

                if (nextReadyAdUnit != null)
                {
                    // The ad calls back into the parameterless overload, which requests with
                    // showAd false, so no second ad is shown.
                    Action postAdAction = new Action(revealCard);
                    nextReadyAdUnit.ShowAdAndCallBack(postAdAction);
                }
                else
                {
                    revealCard(false);
                }
            }
            else
            {
                // Flag and time are set before the call, so a repeat click during the round trip
                // is dropped.
                inRevealClick = true;
                lastRevealClick = DateTime.Now;
                XmlRpcCardsProvider provider = XmlRpcCardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort, URLs.ProfileCardPath, RPCGlobals.XMLRPC);
                // Identifies the user by GUID with its hyphens removed.
                XmlRpcCardsRequest request = new XmlRpcCardsRequest(RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty));

                provider.getFreeCard(request, revealCardCallback, this);
            }
        }

        /// <summary>
        /// Parses response.Strings as ';'-separated "id,definition" pairs. Any piece without
        /// exactly two comma parts is skipped, such as the empty piece after a trailing ';'. For
        /// each valid pair, the card is added to ProfileCards under that id, and the state switches
        /// to a one-card reward screen that returns to the world view.
        /// </summary>
        void revealCardCallbackPanel(ICardsProvider provider, ICardsResponse response)
        {
            inRevealClick = false;
            string[] gaveOutCards = response.Strings.Split(";".ToCharArray());
            foreach (string i in gaveOutCards)
            {
                string[] cardInfo = i.Split(",".ToCharArray());
                if (cardInfo.Length == 2)
                {
                    GameEngine.Instance.cardsManager.ProfileCards.Add(Convert.ToInt32(cardInfo[0].Trim()), CardTypes.getCardDefinitionFromString(cardInfo[1].Trim()));
                    List<int> ids = new List<int>();
                    ids.Add(Convert.ToInt32(cardInfo[0].Trim()));
                    UICard uiCard = UICard.createOwnedCard(CardTypes.getCardDefinitionFromString(cardInfo[1].Trim()), ids, 1);
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.ScreenState_GotCardReward(new ScreenState_WorldNormal(), uiCard, true));                    
                }
            }         
        }

        void revealCardCallback(ICardsProvider provider, ICardsResponse response)
        {
            inRevealClick = false;
            // Only a success code of exactly 1 counts. A missing code or any other value shows the
            // failure alert and leaves the menu.
            if (response.SuccessCode.HasValue && response.SuccessCode.Value == 1)
            {
                GFXLibrary.Instance.closeBigCardsLoader();
                XmlRpcCardsResponse cardsResponse = (XmlRpcCardsResponse)response;
                // The ten 0/1 veteran-level fields become ten booleans, in order from level 1 to
                // level 10.
                bool[] flagArray = new bool[10] { cardsResponse.VeteranLevel1 == 1, cardsResponse.VeteranLevel2 == 1, cardsResponse.VeteranLevel3 == 1,
                                                  cardsResponse.VeteranLevel4 == 1, cardsResponse.VeteranLevel5 == 1, cardsResponse.VeteranLevel6 == 1,
                                                  cardsResponse.VeteranLevel7 == 1, cardsResponse.VeteranLevel8 == 1, cardsResponse.VeteranLevel9 == 1,
                                                  cardsResponse.VeteranLevel10 == 1 };
                // The next free card is due at now plus VeteranSecondsLeft, so 3600 means one hour
                // from now. The timer is stored before the cards are handed out.
                GameEngine.Instance.World.importFreeCardData(cardsResponse.VeteranCurrentLevel.Value,
                                                             flagArray,
                                                             DateTime.Now.AddSeconds(cardsResponse.VeteranSecondsLeft.Value),
                                                             DateTime.Now);

                revealCardCallbackPanel(provider, response);
            }
            else
            {
                InterfaceMgr.Instance.showAlert (SK.Text("FreeCardsPanel_Cannot_Free_Card","Could not get free card."));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }
    }
}
