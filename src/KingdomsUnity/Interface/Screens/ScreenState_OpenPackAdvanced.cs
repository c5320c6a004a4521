/*
 * Opens card packs from one offer's category and shows the drawn cards, letting the player open
 * more packs from the reveal screen. EnterState resets InterfaceMgr.Instance.OpenPackMultiple to 1
 * and calls openPacks. Each open request sets that shared count, then calls TryOpenPack with
 * onOpenPacks as its completion. A successful response is shown in a DynamicPackRevealMenu. Its
 * next-pack callback, onOpenNext, hides the menu and starts another request, so the cycle repeats
 * until a request fails or the menu is left.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Stronghold;
using System;
using System.Collections.Generic;
using System.Linq;
using AssetLoading;
using CommonTypes;
using Stronghold.AuthClient;
using KingdomsUnity.Interface.TouchUIComponents;


namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_OpenPackAdvanced : ScreenState
    {
        bool m_OpenMultiple;
        CardTypes.CardOffer m_Offer;

        public ScreenState_OpenPackAdvanced(CardTypes.CardOffer offer)
        {
            m_Offer = offer;
        }

        void openPacks()
        {
            // If no packs are owned in this category, the menu is left and no request is made.
            int ownedCards = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(m_Offer.Category);
            if (ownedCards < 1)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            // Opening several packs is capped at five: 3 owned gives 3, and 8 owned gives 5.
            if (m_OpenMultiple)
            {
                InterfaceMgr.Instance.OpenPackMultiple = System.Math.Min(ownedCards, 5);
            }
            else
            {
                InterfaceMgr.Instance.OpenPackMultiple = 1;
            }
            GameEngine.Instance.cardPackManager.TryOpenPack(m_Offer.ID, onOpenPacks);
        }
        void onOpenPacks(ICardsResponse response)
        {
            // Only a SuccessCode of 1 counts as success. Any other code shows the response Message
            // and leaves the menu.
            if (response.SuccessCode == 1)
            {
                UniversalDebugLog.Log(response.Strings);
                Dictionary<int, CardTypes.CardDefinition> cardsInResponse = GameEngine.Instance.cardPackManager.getCardsFromServerResponse(response.Strings);
                var quantity = 1;                  
                
                UICard[] displayCards = new UICard[ cardsInResponse.Count ];
                int index = 0;
                UniversalDebugLog.Log("cards in response: " + displayCards.Length);
                // Cards are sorted by cardGrade, lowest first, and the array is filled in that
                // order. Each card gets quantity 1.
                foreach(var cardKeyPair in cardsInResponse.OrderBy(key => key.Value.cardGrade))
                {                    
                    displayCards[ index ] = UICard.createCard( cardKeyPair.Value, quantity);
                    index++;
                }
                DynamicPackRevealMenu packReveal = new DynamicPackRevealMenu();
                packReveal.NextPackCallback = onOpenNext;
                packReveal.show(displayCards, m_Offer.Category);
                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(packReveal, true);
                // The overlay popup behind the reveal is half transparent and tinted with the dark
                // text colour.
                popup.Alpha = 0.5f;
                popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            }
            else
            {
                InterfaceMgr.Instance.showAlert(response.Message);
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }
        void onOpenNext()
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            // The wanted count comes from the Data of the last clicked control and is clamped to
            // the packs owned. For example, wanting 5 with 2 owned opens 2.
            int desiredPacks = StaticClickedControl.Data;
            int ownedCards = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(m_Offer.Category);
            InterfaceMgr.Instance.OpenPackMultiple = System.Math.Min(ownedCards, desiredPacks);
            GameEngine.Instance.cardPackManager.TryOpenPack(m_Offer.ID, onOpenPacks);
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;
            panel.popupBgd.Visible = true;
            InterfaceMgr.Instance.OpenPackMultiple = 1;
            openPacks();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
        }
    }
}
