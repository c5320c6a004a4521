using System;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    /// <summary>
    /// Side menu of the support pages: privacy policy and terms and conditions, opened in the
    /// browser.
    /// </summary>
    internal class SupportMenu : TouchSideMenu
    {
        /// <summary>
        /// Rebuilt each time it opens.
        /// </summary>
        public void populateMenu()
        {
            ClearOptions();
            ClearContent();
            SetTitle(CommonTypes.SK.Text("MENU_Support", "Support"));

            addNavItem(GFXLibrary.TouchBrowser, CommonTypes.SK.Text("TOUCH_X_PrivacyPolicy", "Privacy Policy"),
                delegate { openURL(URLs.PrivacyPolicy); });
            addNavItem(GFXLibrary.TouchBrowser, CommonTypes.SK.Text("TOUCH_X_TermsAndConditions", "Terms and Conditions"),
                delegate { openURL(URLs.TermsAndConditions); });
        }

        /// <summary>
        /// A browser that fails to open is logged and reported to the player.
        /// </summary>
        private void openURL(string url)
        {
            try
            {
                UnityEngine.Application.OpenURL(url);
            }
            catch (Exception e)
            {
                UniversalDebugLog.Log(e.Message);
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_CantOpenBrowser", "Couldn't open your browser"));
            }
        }
    }
}
