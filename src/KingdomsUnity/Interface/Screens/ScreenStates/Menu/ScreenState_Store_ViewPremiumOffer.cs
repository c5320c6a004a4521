/*
 * Shows one premium offer by passing the constructor's offer data to the docked view-offer menu on
 * every entry, then hides the menu on exit.
 */
using Kingdoms;
using Stronghold.AuthClient;
using KingdomsUnity;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_ViewPremiumOffer : ScreenState
    {
        /// <summary>
        /// Stays unchanged, so re-entering the state shows the same offer again.
        /// </summary>
        private PremiumOfferData m_offerData;
        
        public ScreenState_Store_ViewPremiumOffer(PremiumOfferData offerData)
        {
            m_offerData = offerData;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.storeMenu_ViewPremiumOffer, true);
            panel.storeMenu_ViewPremiumOffer.PopulateMenu(m_offerData);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.storeMenu_ViewPremiumOffer.Hide();
        }
    }
}
