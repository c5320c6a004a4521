/*
 * Runs the crown-purchase store menu. On entry it docks the menu, shows a loading view and asks
 * the profile server over XML-RPC whether this user and session can make a purchase. The
 * asynchronous callback fills the menu with the response. Each tick polls the billing validator.
 * When a purchase finishes, it either alerts the error or switches to the reward state and adds
 * the crowns, then clears the purchase.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using Stronghold.AuthClient;
using Kingdoms.Unity.Game;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
	class ScreenState_Store_BuyCrowns : ScreenState
	{
		private Store_BuyCrownsMenu m_menu;

        public ScreenState_Store_BuyCrowns() : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            m_menu = panel.storeMenu_BuyCrowns;
            enableDockedMenu(m_menu, true);

            // The loading view stays until the CanMakePurchase callback reaches ShowMenu.
            m_menu.ShowLoading();

            XmlRpcPurchaseCountryProvider client = XmlRpcPurchaseCountryProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);

            var request = new XmlRpcPurchaseCountryRequest();
            request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
            request.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;

            client.CanMakePurchase(request, delegate(IPurchaseCountryProvider sender, IPurchaseCountryResponse response)
            {
                ShowMenu(response);
            }, null);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.storeMenu_BuyCrowns.Hide();
        }

        public void ShowMenu(IPurchaseCountryResponse response)
        {
            m_menu.PopulateMenu(response);
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            base.PerTickUpdate(panel);

            BillingTransaction transaction = Program.billingValidator.getCurrentPurchase();

            // A missing or unfinished transaction is skipped here and checked again on the next
            // tick.
            if (transaction != null && transaction.Finished)
            {
                if (!string.IsNullOrEmpty(transaction.Error))
                    InterfaceMgr.Instance.showAlert(transaction.Error);
                else
                {
                    // The current state is handed to the reward state, and the purchased crown
                    // count is shown and added to the profile total.
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_GotResourceReward(InterfaceMgr.Instance.GetTouchInterface().currentState, GameResource.CROWNS, transaction.Crowns));
                    GameEngine.Instance.World.ProfileCrowns += transaction.Crowns;
                }

                // Clearing the purchase runs on both the error and the success path, so a finished
                // purchase is handled only once.
                Program.billingValidator.clearCurrentPurchase();
            }
        }
    }
}
