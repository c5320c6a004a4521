/*
 * Offers the player a claim of free friend-reward crowns. Entering shows the backdrop, blocks
 * direct input and escape, and builds a popup: a spinning starburst behind pulsing glow and crown
 * images, a message, and a claim button. Tapping claim disables the button and sends an XML-RPC
 * claim carrying the profile-site session and user GUIDs. On success the callback adds the awarded
 * crowns to the world's profile crown count and swaps in a summary popup. On failure it logs the
 * message and re-enables the button. PerFrameUpdate spins the starburst, and ExitState restores
 * the input flags and hides the overlay popup.
 */
using AssetLoading;
using CommonTypes;
using System.Drawing;
using UnityEngine;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_FriendRewardsPopup : ScreenState
    {
        /// <summary>
        /// The overlay popup currently on screen; the success summary reassigns it, so ExitState's
        /// HidePopup still covers whichever popup is showing.
        /// </summary>
        TouchPopup m_popup;

        /// <summary>
        /// Starburst that PerFrameUpdate rotates; it stays null until showPopup runs, which is why
        /// PerFrameUpdate checks it.
        /// </summary>
        CSDImage m_rosette;
        /// <summary>
        /// Kept so claimCrowns can disable the button and the failure path can re-enable it.
        /// </summary>
        CSDButton m_claimBtn;

        public ScreenState_FriendRewardsPopup()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;

            ignoreDXInput = true;
            ignoreEscape = true;

            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;

            ignoreDXInput = false;
            ignoreEscape = false;

            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        void showPopup()
        {
            CSDControl panel = new CSDControl();
            panel.Width = 475 * InterfaceMgr.UIScale;

            CSDExtendingPanel gold_bgd = new CSDExtendingPanel();
            gold_bgd.SetColor(ARGBColors.Gold);
            // The gold frame is 80% of the panel width wide and 65% of it tall. At UIScale 1 the
            // panel is 475 wide, so the frame is 380 by 308 (308.75 truncated).
            gold_bgd.Size = new Size((int)(panel.Width * 0.8f), (int)(panel.Width * 0.65f));
            gold_bgd.CreateDark();
            gold_bgd.Position = new Point(panel.Width / 2 - gold_bgd.Width / 2, 0);
            panel.addControl(gold_bgd);

            CSDExtendingPanel black_bgd = new CSDExtendingPanel();
            black_bgd.SetColor(AssetLoader.styleManager.DarkTextColor());
            // The black panel is one border smaller in each dimension and centred, leaving half a
            // border of gold showing on every side.
            black_bgd.Size = new Size(gold_bgd.Width - InterfaceMgr.border, gold_bgd.Height - InterfaceMgr.border);
            black_bgd.CreateDark();
            black_bgd.Position = new Point(gold_bgd.Width / 2 - black_bgd.Width / 2, gold_bgd.Height / 2 - black_bgd.Height / 2);
            black_bgd.Alpha = 0.99f;
            gold_bgd.addControl(black_bgd);
            
            m_rosette = new CSDImage();
            m_rosette.Image = GFXLibrary.Starburst;
            // The rosette is square, with each side 95% of the black panel's height.
            m_rosette.Size = new Size((int)(black_bgd.Height * 0.95f), (int)(black_bgd.Height * 0.95f));
            m_rosette.Position = new Point(black_bgd.Width / 2 - m_rosette.Width / 2, black_bgd.Height / 2 - m_rosette.Height / 2);
            // The pivot is the rosette's own centre, so per-frame rotation spins it in place.
            m_rosette.RotateCentre = new PointF(m_rosette.Width / 2, m_rosette.Height / 2);
            black_bgd.addControl(m_rosette);

            CSDImage glowImg = new CSDImage();
            glowImg.Image = GFXLibrary.CircleGradient;
            glowImg.Size = m_rosette.Size;
            glowImg.Position = new Point(black_bgd.Width / 2 - glowImg.Width / 2, black_bgd.Height / 2 - glowImg.Height / 2);
            glowImg.SetColor(ARGBColors.Gold);
            // The glow eases its size by −40 in each dimension (scaled by UIScale) in a ping-pong
            // loop, so it keeps shrinking and regrowing.
            glowImg.SetEasingController(new EaseSizeBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.INOUT, EaseController.EaseLoop.PINGPONG, 1.25f, new Size(-40, -40) * InterfaceMgr.UIScale));
            black_bgd.addControl(glowImg);

            CSDImage crownImage = new CSDImage();
            crownImage.Image = GFXLibrary.store_buy_crowns_8;
            crownImage.Size = new Size((int)(m_rosette.Width * .7f), (int)(m_rosette.Height * .7f));
            crownImage.Position = new Point(black_bgd.Width / 2 - crownImage.Width / 2, black_bgd.Height / 2 - crownImage.Height / 2);
            // The crown is 70% of the rosette's size and pulses by half the glow's amount.
            crownImage.SetEasingController(new EaseSizeBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.INOUT, EaseController.EaseLoop.PINGPONG, 1.25f, new Size(-20, -20) * InterfaceMgr.UIScale));
            black_bgd.addControl(crownImage);

            CSDLabel descTxt = CSDLabel.ButtonText();
            descTxt.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            descTxt.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            descTxt.SetColor(AssetLoader.styleManager.LightTextColor());
            descTxt.Text = SK.Text("TOUCH_Z_AvailableCrowns", "You have FREE Crowns available to claim!");
            descTxt.Position = new Point(0, black_bgd.Rectangle.Bottom + InterfaceMgr.padding);
            descTxt.Width = panel.Width;
            descTxt.Height = descTxt.TextSize.Height;
            panel.addControl(descTxt);

            // The panel height stops at the message, and the claim button is positioned relative
            // to that height below it.
            panel.Height = descTxt.Rectangle.Bottom;

            m_claimBtn = CSDButton.StandardButton((int)(panel.Width * 0.75f), InterfaceMgr.minButtonSize.Height);
            m_claimBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
            // The button's Y is the panel height plus half the button height, minus padding, which
            // places it just under the message.
            m_claimBtn.Position = new Point(panel.Width/2 - m_claimBtn.Width/2, panel.Height + m_claimBtn.Height/2 - InterfaceMgr.padding);
            m_claimBtn.Text.Text = SK.Text("TOUCH_Z_ClaimCrowns", "Claim Crowns");
            m_claimBtn.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            m_claimBtn.setClickDelegate(claimCrowns);
            panel.addControl(m_claimBtn);

            // The close button is hidden, and with escape ignored the claim popup stays until the
            // claim succeeds.
            m_popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, false);
            m_popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            m_popup.addBorder(ARGBColors.Gold);
            m_popup.hideCloseButton();
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            base.PerFrameUpdate(panel);

            if (m_rosette != null)
            {
                // The rotation advances 30 degrees per second scaled by frame time and is wrapped
                // by modulo. For example, 350 plus 30 × 0.5 gives 365, which wraps to 5.
                float rotationRateDegPerSec = 30;
                float rotAmount = m_rosette.Rotate + rotationRateDegPerSec * Time.deltaTime;
                m_rosette.Rotate = rotAmount % 360;
            }
        }

        void claimCrowns()
        {
            // Disabled first so repeated taps cannot send more than one claim request; it is
            // re-enabled only if the claim fails.
            m_claimBtn.Enabled = false;

            //Call the remote services
            Stronghold.AuthClient.XmlRpcClaimFriendRewardsProvider claimProvider = Stronghold.AuthClient.XmlRpcClaimFriendRewardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
            // The request carries the profile-site session and user GUIDs, and ClaimRewards routes
            // its reply to claimCrownsCallback.
            Stronghold.AuthClient.XmlRpcClaimFriendRewardsRequest claimRequest = new Stronghold.AuthClient.XmlRpcClaimFriendRewardsRequest();
            claimRequest.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;
            claimRequest.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
            claimProvider.ClaimRewards(claimRequest, claimCrownsCallback, null);
        }

        void claimCrownsCallback(Stronghold.AuthClient.IClaimFriendRewardsProvider sender, Stronghold.AuthClient.IClaimFriendRewardsResponse response)
        {
            // Only success code 1 grants crowns; any other code logs, re-enables the button and
            // lets escape dismiss the claim popup.
            if (response.SuccessCode == 1)
            {
                // Escape is re-enabled so the success summary can be dismissed.
                ignoreEscape = false;

                // The awarded total is added locally to the world's profile crowns and also shown
                // in the summary label.
                int numAwardedCrowns = response.TotalCrowns.Value;

                GameEngine.Instance.World.ProfileCrowns += numAwardedCrowns;

                CSDControl panel = new CSDControl();
                panel.Width = 375 * InterfaceMgr.UIScale;

                CSDLabel descTxt = CSDLabel.ButtonText();
                descTxt.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                descTxt.SetColor(AssetLoader.styleManager.LightTextColor());
                descTxt.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
                descTxt.Text = SK.Text("TOUCH_Z_ReceivedCrownsFriends", "You have received Crowns from your friends") + ":";
                descTxt.Width = panel.Width;
                descTxt.Height = descTxt.TextSize.Height;
                panel.addControl(descTxt);
                
                CSDExtendingPanel gold_bgd = new CSDExtendingPanel();
                gold_bgd.SetColor(ARGBColors.Gold);
                // The amount box is 65% of the panel width and one minimum button height tall.
                gold_bgd.Size = new Size((int)(panel.Width * 0.65f), InterfaceMgr.minButtonSize.Height);
                gold_bgd.CreateDark();
                gold_bgd.Position = new Point(panel.Width / 2 - gold_bgd.Width / 2, descTxt.Rectangle.Bottom + InterfaceMgr.padding * 2);
                panel.addControl(gold_bgd);

                CSDExtendingPanel black_bgd = new CSDExtendingPanel();
                black_bgd.SetColor(AssetLoader.styleManager.DarkTextColor());
                black_bgd.Size = new Size(gold_bgd.Width - InterfaceMgr.border, gold_bgd.Height - InterfaceMgr.border);
                black_bgd.CreateDark();
                black_bgd.Position = new Point(gold_bgd.Width / 2 - black_bgd.Width / 2, gold_bgd.Height / 2 - black_bgd.Height / 2);
                black_bgd.Alpha = 0.99f;
                gold_bgd.addControl(black_bgd);

                CSDLabel crownsCounterLbl = CSDLabel.ButtonText();
                crownsCounterLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                crownsCounterLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Bold);
                crownsCounterLbl.SetColor(AssetLoader.styleManager.LightTextColor());
                crownsCounterLbl.Text = numAwardedCrowns + " " + SK.Text("BuyCrownsPanel_Crowns", "Crowns");
                // The counter label fills the black panel less two borders each way and is centred
                // in it.
                crownsCounterLbl.Size = new Size(black_bgd.Width - InterfaceMgr.border * 2, black_bgd.Height - InterfaceMgr.border * 2);
                crownsCounterLbl.Position = new Point(black_bgd.Width / 2 - crownsCounterLbl.Width / 2, black_bgd.Height / 2 - crownsCounterLbl.Height / 2);
                black_bgd.addControl(crownsCounterLbl);

                // The panel height ends two paddings above the gold box's bottom edge.
                panel.Height = gold_bgd.Rectangle.Bottom - InterfaceMgr.padding * 2;

                // The summary popup replaces the claim popup and is kept in m_popup for ExitState.
                m_popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(panel, true);
                m_popup.SetColor(AssetLoader.styleManager.DarkTextColor());
                m_popup.addBorder(ARGBColors.Gold);
                m_popup.hideCloseButton();
            }
            else
            {
                // On failure the popup stays up, escape becomes usable, and the button can be
                // tapped again to retry.
                Debug.LogError("Could not claim friend rewards: " + response.Message);
                ignoreEscape = false;
                m_claimBtn.Enabled = true;
            }
        }
    }
}
