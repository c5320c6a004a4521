/*
 * Shows the veteran-level menu. Before filling it, the menu fetches veteran data from the cards
 * server and stores it in the world's free-card info. If the first veteran stage flag is false,
 * free cards are initialised through RemoteServices first. Only after a successful initialise does
 * it call getVeteranLevel, and only after a successful reply does it populate the menu. Any
 * failure leaves the menu. The panel saved on entry is reused for the population step and for
 * per-tick updates.
 */
using System;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Village;
using CommonTypes;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.Advertising;
using static Kingdoms.Sound;
using Stronghold.AuthClient;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    public class ScreenState_VeteranLevel : ScreenState
    {
        /// <summary>
        /// Panel saved in EnterState so the async callbacks and PerTickUpdate can reach the menu.
        /// </summary>
        private TouchInterfacePanel nextPanel;

        public ScreenState_VeteranLevel()
        {
        
        }


        public override void EnterState(TouchInterfacePanel panel)
        {
            nextPanel = panel;

            enableDockedMenu(nextPanel.veteranLevelMenu, true);
            
            // A false first stage flag is taken to mean the data needs refreshing. The callback is
            // registered before the request is sent.
            if (GameEngine.Instance.World.FreeCardInfo.VeteranStages[0] == false)
            {
                // We need to refresh this data
                RemoteServices.Instance.set_InitialiseFreeCards_UserCallBack(new RemoteServices.InitialiseFreeCards_UserCallBack(onInitialiseCallback));
                RemoteServices.Instance.InitialiseFreeCards();
            }
            else
            {
                updateVeteranLevel();
            }
        }

        /// <summary>
        /// On success, moves on to the veteran-level request; on failure, leaves the menu.
        /// </summary>
        private void onInitialiseCallback(InitialiseFreeCards_ReturnType returnData)
        {
            if (returnData.Success == true)
            {
                updateVeteranLevel();    
            }
            else
            {
                // Back out
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        private void updateVeteranLevel()
        {
            XmlRpcCardsProvider provider = XmlRpcCardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort, URLs.ProfileCardPath, RPCGlobals.XMLRPC);
            XmlRpcCardsRequest request = new XmlRpcCardsRequest(RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty));

            // Uses the same endpoint and hyphen-free user GUID as the free-card request.
            provider.getVeteranLevel(request, getVeteranLevelCallback, this);
        }
        
        private void getVeteranLevelCallback(ICardsProvider provider, ICardsResponse response)
        {
            if (response.SuccessCode.HasValue && response.SuccessCode.Value == 1)
            {
                XmlRpcCardsResponse cardsResponse = (XmlRpcCardsResponse)response;
                // Ten 0/1 fields become the level-1 to level-10 flags. The next free card is due
                // at now plus VeteranSecondsLeft.
                bool[] flagArray = new bool[10] { cardsResponse.VeteranLevel1 == 1, cardsResponse.VeteranLevel2 == 1, cardsResponse.VeteranLevel3 == 1,
                                                  cardsResponse.VeteranLevel4 == 1, cardsResponse.VeteranLevel5 == 1, cardsResponse.VeteranLevel6 == 1,
                                                  cardsResponse.VeteranLevel7 == 1, cardsResponse.VeteranLevel8 == 1, cardsResponse.VeteranLevel9 == 1,
                                                  cardsResponse.VeteranLevel10 == 1 };
                GameEngine.Instance.World.importFreeCardData(cardsResponse.VeteranCurrentLevel.Value,
                                                             flagArray,
                                                             DateTime.Now.AddSeconds(cardsResponse.VeteranSecondsLeft.Value),
                                                             DateTime.Now);

                // The menu is populated only after the world data is updated, so it shows the
                // fresh values.
                openMenu();
            }
            else
            {
                // Back out
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        private void openMenu()
        {
            if (nextPanel != null)
            {
                nextPanel.veteranLevelMenu.populateMenu();
            }
        }

        public override void PerTickUpdate (TouchInterfacePanel panel)
	    {
            // Relies on EnterState having set nextPanel.
            nextPanel.veteranLevelMenu.Update();
	    }
	
	    public override void ExitState(TouchInterfacePanel panel)
	    {
            panel.veteranLevelMenu.Hide();
	    }
    }
}
