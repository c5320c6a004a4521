/*
 * Presents a popup for claiming tourney prizes from the world's pending prize list, one per tap,
 * always taking the first entry. A tap sends a claim request with session, user, prize and world
 * IDs. A successful reply removes that first entry, adds the prize's cards to the profile and
 * switches to the prize view, whose back state is the world screen. The popup shows the pending
 * count and disables its button when the list is empty.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Stronghold.AuthClient;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    class ScreenState_FreeStuffPopup : ScreenState
    {

        public ScreenState_FreeStuffPopup() {
            
        }

        private bool HasContestPrizes {
            get { return GameEngine.Instance.World.pendingPrizes.Count > 0; }
        }

        #region ScreenState Members

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // ignoreDXInput stays set for the life of this state and is cleared in ExitState.
            ignoreDXInput = true;
            showPopup();
        }


        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
        }



        #endregion

        #region Layout for Errors
        private void showPopup() {
            CSDControl c = new CSDControl();
            c.Size = new Size(400 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);


            CSDLabel title = CSDLabel.HeaderText();
            title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            title.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
            title.SetColor(AssetLoader.styleManager.LightTextColor());
            title.Text = SK.Text("TOUCH_Z_ClaimRewards", "Claim your Rewards");
            title.Width = c.Width;
            title.Height = title.TextSize.Height;
            c.addControl(title);
            
            // The prize button fills the width inside the padding and the height left below the
            // title, less half a minimum button height. Its image is a square of 85% of the
            // smaller of the two. For example, with dimW 360 and dimH 200, the button is 360 by
            // 200 and the image 170 by 170.
            int dimW = c.Width - InterfaceMgr.padding * 2;
            int dimH = c.Height - title.Rectangle.Bottom - InterfaceMgr.minButtonSize.Height / 2;
            int dim = Math.Min(dimW, dimH);
            TouchExtendingButton prizeImg = new TouchExtendingButton(dimW, dimH);            
            prizeImg.Position = new Point(c.Width / 2 - prizeImg.Width / 2, title.Rectangle.Bottom + InterfaceMgr.padding);
            prizeImg.SetImage(GFXLibrary.TouchContestPrize, new Size((int)(dim * 0.85f), (int)(dim * 0.85f)));
            prizeImg.setClickDelegate(openEventPrize);
            c.addControl(prizeImg);
            
            CSDLabel but_pay_label = CSDLabel.LabelText();
            but_pay_label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            but_pay_label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
            but_pay_label.SetColor(AssetLoader.styleManager.LightTextColor());            
            but_pay_label.Text = SK.Text("TOUCH_Z_ClaimTourneyPrize", "Claim Tourney Prize");
            // The count is read when the popup is built, so it does not change while the popup
            // stays open.
            but_pay_label.Text += "\n(" + SK.Text("CONTEST_Prizes_Remaining", "Prizes waiting to be claimed") + ": " + GameEngine.Instance.World.pendingPrizes.Count + ")";
            but_pay_label.Width = prizeImg.Width;
            // Two lines of text height are reserved, one for the prize text and one for the count
            // line. FitTextInSize then fits the text into that box.
            but_pay_label.Height = but_pay_label.TextSize.Height*2;
            but_pay_label.FitTextInSize();
            but_pay_label.Position = new Point(prizeImg.X, prizeImg.Rectangle.Bottom + InterfaceMgr.border);
            c.addControl(but_pay_label);

            // With no pending prizes, the button is disabled and the label text is replaced
            // entirely, which drops the count line. Otherwise the button gets the confirm colour.
            if(!HasContestPrizes)
            {
                prizeImg.DisableButton();
                but_pay_label.Text = SK.Text("TOUCH_Z_NoTourneyPrize", "No Tourney Prize Available");
            }
            else
            {
                prizeImg.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
            }
            
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(c, true);
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.addBorder(ARGBColors.Gold);
            popup.hideCloseButton();

            // Each time the popup is built, the user GUID without hyphens, the profile world ID
            // and every pending prize ID are written to the Unity log as a warning.
            string prizeVerboseHelper = "User GUID: " + RemoteServices.Instance.UserGuid.ToString().Replace("-", String.Empty);
            prizeVerboseHelper += "\nWorld ID: " + RemoteServices.Instance.ProfileWorldID;
            prizeVerboseHelper += "\nPrize IDs: ";
            foreach (int prizeID in GameEngine.Instance.World.pendingPrizes)
                prizeVerboseHelper += prizeID + " ; ";

            UnityEngine.Debug.LogWarning(prizeVerboseHelper);
        }

        /// <summary>
        /// Only the first pending prize is claimed. ClaimPrizeCallback removes index 0 on success,
        /// which moves the next prize to the front for the following tap.
        /// </summary>
        private void openEventPrize() {
            if (HasContestPrizes)
                claimPrize(GameEngine.Instance.World.pendingPrizes[0]);
        }

        private void claimPrize(int prizeID) {
            // A new contest provider is created for each claim from the profile server's URL
            // parts, and its reply arrives in ClaimPrizeCallback. Session and user GUIDs are sent
            // as 32 hex digits with the hyphens stripped.
            XmlRpcContestProvider contestProvider = XmlRpcContestProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
            XmlRpcContestRequest activationCodeRequest = new XmlRpcContestRequest();

            activationCodeRequest.SessionID = RemoteServices.Instance.SessionGuid.ToString().Replace("-", String.Empty);
            activationCodeRequest.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", String.Empty);
            activationCodeRequest.PrizeID = prizeID;
            activationCodeRequest.WorldID = RemoteServices.Instance.ProfileWorldID;

            contestProvider.ClaimContestPrize(activationCodeRequest, ClaimPrizeCallback, null);
        }

        private void ClaimPrizeCallback(IContestProvider provider, IContestResponse response) {
            // Acts only when the reply has SuccessCode 1 and carries a claimed prize. Any other
            // reply leaves the list, the popup and the state unchanged.
            if (response.SuccessCode == 1 && response.SuccessCode.HasValue && ((XmlRpcContestResponse)response).ClaimedPrize != null) {
                ContestPrizeContent prize = ((XmlRpcContestResponse)response).ClaimedPrize;
                GameEngine.Instance.World.pendingPrizes.RemoveAt(0);

                InterfaceMgr.Instance.getTouchOverlay().HideAllPopups();

                ScreenState nextState = new ScreenState_ViewContestPrize(prize, false, true);
                nextState.SetBackState(new ScreenState_WorldNormal());

                // Every unique ID of every card in the prize is added to the profile under its
                // card type's string, so a card with three unique IDs adds three profile cards.
                // This happens before ChangeState opens the prize view.
                foreach (ContestPrizeCardDefinition card in prize.Cards) {
                    String newCardString = CardTypes.getStringFromCard(card.ID);
                    foreach (int guid in card.UniqueIDs) {
                        GameEngine.Instance.cardsManager.addProfileCard(guid, newCardString);
                    }
                }
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);
            }
        }
        #endregion

    }
}
