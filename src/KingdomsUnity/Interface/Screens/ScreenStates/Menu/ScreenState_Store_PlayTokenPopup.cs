/*
 * Asks the player to confirm playing one premium token type, given as an int, in a modal popup
 * over the premium tokens menu. EnterState marks that menu visible, adds a background wired to
 * goBack and builds the popup; ExitState hides the menu and removes both controls. Tapping Play
 * sends a play request through the premium token manager. The reply shows a success or error alert
 * and leaves the menu if this state is still current, and a flag ignores taps while a request is
 * pending.
 */
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_PlayTokenPopup : ScreenState
    {
        #region Properties

        private TouchStorePopup m_popup;
        private CSDImage m_backgroundImg;
        /// <summary>
        /// Used as an index into GFXLibrary.PremiumTokens and compared against
        /// PremiumCards.ValidTypes values; getTitle has text for only three of them.
        /// </summary>
        private int m_tokenType;
        /// <summary>
        /// Set when a request goes out and cleared in onPlayToken whatever the result, so taps in
        /// between do nothing.
        /// </summary>
        private bool m_isWaiting;

        #endregion

        #region Public Methods

        public ScreenState_Store_PlayTokenPopup(int tokenType)
        {
            m_tokenType = tokenType;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            panel.storeMenu_PremiumTokens.Visible = true;

            m_backgroundImg = TouchStorePopup.CreateBackgroundImg(goBack);
            panel.addControl(m_backgroundImg);

            showPopup(panel);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            
            panel.storeMenu_PremiumTokens.Visible = false;
            panel.removeControl(m_backgroundImg);
            panel.removeControl(m_popup);
        }

        #endregion

        #region Private Methods

        private void showPopup(TouchInterfacePanel panel)
        {
            // The popup is half the screen width by 45% of its height, e.g. 960 x 486 on 1920 x
            // 1080, which gives a 320 x 162 Play button.
            m_popup = new TouchStorePopup(new Size(
                (int)(UnityEngine.Screen.width * 0.50f),
                (int)(UnityEngine.Screen.height * 0.45f)
            ));

            m_popup.SetColor(TouchStorePanel.Blue);
            m_popup.setClickDelegate(() => { });
            panel.addControl(m_popup);
            enableControl(m_popup);

            TouchStoreButton button_play = new TouchStoreButton(new Size(m_popup.Width / 3, m_popup.Height / 3));
            button_play.SetColor(TouchStoreButton.Blue);
            button_play.SetText(SK.Text("WORLD_Play", "Play"));
            button_play.setClickDelegate(playToken);
            button_play.animationType = CSDControl.ButtonAnimationTypes.EASE;
            // The button is centred and anchored to the popup bottom, and every other element is
            // placed upward from its top.
            button_play.Position = new Point(m_popup.Width / 2 - button_play.Width / 2, m_popup.Height - m_popup.GetPadding().Y - button_play.GetPadding().Y);
            m_popup.addControl(button_play);

            CSDLabel subtext = CSDLabel.ButtonText();
            subtext.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            subtext.SetColor(AssetLoader.styleManager.DarkTextColor());
            // This font is provisional: 486 / 12 is integer division, giving 40 points. The label
            // is placed here so that the icon and body text have a bottom edge, and it is
            // re-fonted and moved at the end.
            subtext.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 12), FontStyle.Regular);
            subtext.Text = SK.Text("PremiumCardsPanel_PlayToken2", "Are you sure you wish to play this Token?");
            subtext.Width = m_popup.Width - m_popup.GetPadding().X * 2;
            subtext.FitTextOnRow();
            subtext.Height = subtext.TextSize.Height;
            subtext.Position = new Point(m_popup.Width / 2 - subtext.Width / 2, button_play.Rectangle.Top - subtext.Height);
            m_popup.addControl(subtext);


            CSDImage icon = new CSDImage();
            icon.Image = GFXLibrary.PremiumTokens[m_tokenType][0];
            // The icon is a square whose side runs from one vertical padding below the popup top
            // down to the subtext's top. Its right edge sits 0.75 of a vertical padding in from
            // the popup's right edge.
            icon.Size = new Size(subtext.Rectangle.Top - m_popup.GetPadding().Y, subtext.Rectangle.Top - m_popup.GetPadding().Y);
            icon.Position = new Point(m_popup.Width - icon.Width - (int)(m_popup.GetPadding().Y * 0.75f), subtext.Rectangle.Top - icon.Height);
            m_popup.addControl(icon);

            CSDLabel title = CSDLabel.ButtonText();
            title.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            title.SetColor(AssetLoader.styleManager.DarkTextColor());
            title.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 9), FontStyle.Regular);
            // For a token type without a title, the label reads just " ?".
            title.Text = getTitle() + " ?";
            // The title fills the row left of the icon, less 1.25 horizontal paddings.
            title.Width = icon.Rectangle.Left - (int)(m_popup.GetPadding().X * 1.25f);

            // The height is fixed to what the title font measures for a newline, and FitTextInSize
            // then fits the text into that box.
            UnityEngine.Vector2 titMarginSize = title.FontUnityStyle.CalcSize(new UnityEngine.GUIContent("\n"));
            title.Height = (int)titMarginSize.y;
            
            title.FitTextInSize();
            title.Position = new Point(m_popup.GetPadding().X, m_popup.GetPadding().Y);
            m_popup.addControl(title);

            CSDLabel content = CSDLabel.ButtonText();
            content.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            content.SetColor(AssetLoader.styleManager.DarkTextColor());
            // The body font is 70% of the title's size after fitting, and the body fills the gap
            // from the title's bottom down to the subtext's provisional top.
            content.Font = FontManager.GetFont("Arial", title.FontUnityStyle.fontSize * 0.7f, FontStyle.Regular);
            content.Text = SK.Text("PremiumCardsPanel_PlayToken", "You are about to play this Premium Token. This Premium Token will only affect the current game world.");
            content.Width = title.Width;
            content.Height = subtext.Rectangle.Top - title.Rectangle.Bottom;
            content.FitTextInSize();
            content.Position = new Point(title.X, title.Rectangle.Bottom);
            m_popup.addControl(content);

            // The subtext is re-fonted to the body's size and re-centred, with its bottom 0.9 of
            // the button's padding below the Play button's top.
            subtext.Font = FontManager.GetFont("Arial", content.FontUnityStyle.fontSize, FontStyle.Regular);
            subtext.FitTextOnRow();
            subtext.Height = subtext.TextSize.Height;
            subtext.Position = new Point(m_popup.Width / 2 - subtext.Width / 2, button_play.Rectangle.Top - subtext.Height + (int)(button_play.GetPadding().Y * 0.9f));

            m_popup.AddCloseButton(goBack);
        }

        private void playToken()
        {
            if (!m_isWaiting)
            {
                // Blocks only when all three conditions hold; m_isWaiting is not set on this path,
                // so Play can be tapped again after the alert.
                if (GameEngine.Instance.premiumTokenManager.PremiumInPlay &&
                    m_tokenType == (int)PremiumCards.ValidTypes.VT_2_6 &&
                    GameEngine.Instance.cardsManager.UserCardData.premiumCard == 4113 //same as above
                )
                {
                    //Cannot extend a 2 day token with another 2 day token
                    InterfaceMgr.Instance.showAlert(SK.Text("PremiumCardsPanel_Already_In_Play_2_2", "You cannot extend a 2 day Premium Token using another 2 day Premium Token."));
                    return;
                }
                m_isWaiting = true;
                // Looks up the user's token of this type and sends it; onPlayToken handles the
                // reply.
                CardTypes.PremiumToken token = GameEngine.Instance.premiumTokenManager.getUserTokenOfType(m_tokenType);
                GameEngine.Instance.premiumTokenManager.PlayToken(token, onPlayToken, null);
            }
        }

        private void onPlayToken(Stronghold.AuthClient.ICardsProvider sender, Stronghold.AuthClient.ICardsResponse response)
        {
            m_isWaiting = false;
            
            // Only SuccessCode 1 counts as success. A missing code shows the error text followed
            // by nothing, and any other code shows its number.
            if (!response.SuccessCode.HasValue || response.SuccessCode.Value != 1)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorPlayingToken", "Error playing token") + " " + response.SuccessCode);
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_PlayedTokenSuccessfully", "Played token successfully"));
            }

            // Leaves the menu only while this popup is still the current state, so a late reply
            // does not tap the user out of another screen.
            if (InterfaceMgr.Instance.GetTouchInterface().currentState == this)
            {
                goBack();
            }
        }

        private string getTitle()
        {
            // Three types map to titles; any other type returns an empty string.
            if (m_tokenType == (int)PremiumCards.ValidTypes.VT_2_6)
            {
                return SK.Text("TOUCH_Z_PlayToken2", "Play a 2 Day Premium Token");
            }
            else if (m_tokenType == (int)PremiumCards.ValidTypes.VT_7_10)
            {
                return SK.Text("TOUCH_Z_PlayToken7", "Play a 7 Day Premium Token");
            }
            else if (m_tokenType == (int)PremiumCards.ValidTypes.VT_30_10)
            {
                return SK.Text("TOUCH_Z_PlayToken30", "Play a 30 Day Premium Token");
            }
            return string.Empty;
        }

        private void goBack()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
        #endregion
    }
}
