/*
 * Shows the store's veteran levels menu, first loading the player's veteran data when the menu is
 * not already on screen. On that path it shows a loading view and, if the first veteran stage flag
 * is unset, initialises free cards through RemoteServices. It then requests the veteran level over
 * XML-RPC and writes the response into the world's free-card data before populating the menu. A
 * failure at either server step taps out of the menu. When the menu is already visible, entry only
 * repopulates it.
 */
using System;
using Kingdoms;
using KingdomsUnity;
using AssetLoading;
using Stronghold.AuthClient;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_VeteranMenu : ScreenState
    {
        #region Properties

        /// <summary>
        /// Kept from EnterState because the server callbacks that lead to openMenu receive no
        /// panel.
        /// </summary>
        private TouchInterfacePanel m_panel;

        #endregion

        #region Public Methods

        public ScreenState_Store_VeteranMenu()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;
            
            m_panel = panel;
			// The free-card popup sets this menu visible, so entering from it takes the repopulate
			// branch and skips the server round trip.
			if (!panel.storeMenu_VeteranLevels.Visible)
            {
                enableDockedMenu(panel.storeMenu_VeteranLevels, true);
                panel.storeMenu_VeteranLevels.ShowLoading();

                // If stage 0 is unset, free cards are initialised first, and onInitialiseCallback
                // continues to updateVeteranLevel on success.
                if (!GameEngine.Instance.World.FreeCardInfo.VeteranStages[0])
                {
                    RemoteServices.Instance.set_InitialiseFreeCards_UserCallBack(onInitialiseCallback);
                    RemoteServices.Instance.InitialiseFreeCards();
                }
                else
                {
                    updateVeteranLevel();
                }
            }
            else
            {
                panel.storeMenu_VeteranLevels.PopulateMenu();
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.storeMenu_VeteranLevels.Hide();
        }

        #endregion

        #region Private Methods

        private void onInitialiseCallback(CommonTypes.InitialiseFreeCards_ReturnType returnData)
        {
            if (returnData.Success)
            {
                updateVeteranLevel();
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        private void updateVeteranLevel()
        {
            // A new provider is built for each request from the profile server settings in URLs.
            XmlRpcCardsProvider cardsProvider = XmlRpcCardsProvider.CreateForEndpoint(
                URLs.ProfileProtocol,
                URLs.ProfileServerAddressCards,
                URLs.ProfileServerPort,
                URLs.ProfileCardPath,
                RPCGlobals.XMLRPC
            );

            // The user GUID is sent without hyphens, so its 36-character text form becomes 32
            // characters.
            XmlRpcCardsRequest request = new XmlRpcCardsRequest(
                                            RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty)
                                            );
            cardsProvider.getVeteranLevel(request, getVeteranLevelCallback, this);
        }

        void getVeteranLevelCallback(ICardsProvider provider, ICardsResponse response)
        {
            // Any code other than 1, or no code at all, closes the menu.
            if (response.SuccessCode.HasValue && response.SuccessCode.Value == 1)
            {
                // Each of the ten flags is true only when the server value is present and equal to
                // 1; a missing value counts as false.
                bool[] veteranstates = new bool[]
                {
                    ((XmlRpcCardsResponse)response).VeteranLevel1.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel1.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel2.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel2.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel3.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel3.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel4.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel4.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel5.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel5.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel6.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel6.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel7.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel7.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel8.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel8.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel9.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel9.Value == 1,
                    ((XmlRpcCardsResponse)response).VeteranLevel10.HasValue && ((XmlRpcCardsResponse)response).VeteranLevel10.Value == 1
                };
                // The next-card time is now plus the server's seconds left, e.g. 3600 seconds
                // becomes one hour from the local clock, and the current time is passed as the
                // last argument.
                GameEngine.Instance.World.importFreeCardData(((XmlRpcCardsResponse)response).VeteranCurrentLevel.Value,
                                                        veteranstates,
                                                        DateTime.Now.AddSeconds(((XmlRpcCardsResponse)response).VeteranSecondsLeft.Value),
                                                        DateTime.Now);
                openMenu();
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        private void openMenu()
        {
            m_panel.storeMenu_VeteranLevels.PopulateMenu();
        }

        #endregion
    }
}
