/*
 * Shows a modal store popup for free cards in one of two forms, chosen at construction: a reveal
 * prompt when a card is ready, or a countdown with a veteran-level message when it is not.
 * EnterState adds a background image wired to goBack and then builds the popup, and ExitState
 * removes both controls again. In the countdown form, PerFrameUpdate reads the world's free-card
 * timer each frame. Once the timer runs out, it replaces this state with a fresh instance in the
 * reveal form. Reveal opens the free-cards screen, while the close button and a tap on the
 * background both leave the menu.
 */
using System;
using System.Linq;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_GetFreeCardPopup : ScreenState
    {
        private TouchStorePopup m_popup;
        private TouchStoreTimeIndicator m_timeIndicator;
        private CSDImage m_backgroundImg;
        /// <summary>
        /// Fixed for the life of the instance; it decides which popup EnterState builds and whether
        /// PerFrameUpdate reads the timer.
        /// </summary>
        private bool m_freeCardAvailable;

        #region Public Methods

        public ScreenState_Store_GetFreeCardPopup(bool freeCardAvailable)
        {
            m_freeCardAvailable = freeCardAvailable;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            // The veteran levels menu is marked visible under the popup, so a
            // ScreenState_Store_VeteranMenu entered while it is still visible only repopulates it.
            panel.storeMenu_VeteranLevels.Visible = true;

            // Added before the popup and built with goBack as its tap action.
            m_backgroundImg = TouchStorePopup.CreateBackgroundImg(goBack);
            panel.addControl(m_backgroundImg);

            if (m_freeCardAvailable)
            {
                showGetFreeCardPopup(panel);
            }
            else
            {
                showNoCardPopup(panel);
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            // The veteran levels menu made visible on entry is left visible here.
            panel.storeMenu_MainMenu.Visible = false;
            
            panel.removeControl(m_backgroundImg);
            panel.removeControl(m_popup);
        }

        #endregion

        #region Private Methods

        private void showGetFreeCardPopup(TouchInterfacePanel panel)
        {
            // The popup is 45% of the screen width by half its height, e.g. 864 x 540 on a 1920 x
            // 1080 screen, which gives a 432 x 180 reveal button.
            m_popup = new TouchStorePopup(new Size(
                (int)(0.45f * UnityEngine.Screen.width),
                UnityEngine.Screen.height / 2
            ));

            m_popup.SetColor(TouchStorePanel.Blue);
            // A no-op click handler on the popup body, unlike the background, which was built with
            // goBack.
            m_popup.setClickDelegate(() => { });
            panel.addControl(m_popup);

            Size buttonSize = new Size(m_popup.Width / 2, m_popup.Height / 3);
            TouchStoreButton button_reveal = m_popup.AddButton(SK.Text("FreeCardsPanel_Reveal", "Reveal"), buttonSize, revealCard);
            button_reveal.SetColor(TouchStoreButton.Blue);

            CSDLabel label_text = CSDLabel.ButtonText();
            label_text.SetColor(AssetLoader.styleManager.DarkTextColor());
            label_text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            // Height / 16 is integer division before the cast, so a 540-high popup gives a
            // 33-point font rather than 33.75.
            label_text.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 16), FontStyle.Regular);
            label_text.Text = SK.Text("TOUCH_Z_FreeCardAvailable", "You have a free card to collect, my lord!");
            // The label spans the popup width less twice the vertical padding, and its height is
            // taken from the measured text.
            label_text.Width = m_popup.Width - (m_popup.GetPadding().Y * 2);
            label_text.Height = label_text.TextSize.Height;

            // Places the label just above the reveal button, 1.1 label heights up and nudged down
            // by the button's padding. It is never placed lower than one padding plus a label
            // height above the popup's bottom; whichever position is higher wins.
            int y = Math.Min(button_reveal.Rectangle.Top - (int)(label_text.Height * 1.1f) + button_reveal.GetPadding().Y, m_popup.Height - m_popup.GetPadding().Y - label_text.Height);
            label_text.Position = new Point(m_popup.Width / 2 - label_text.Width / 2, y);
            m_popup.addControl(label_text);

            float aspect = (float)GFXLibrary.store_free_cards_icon.Width / (float)GFXLibrary.store_free_cards_icon.Height;
            // The icon's height is the label's top plus one padding, and its width keeps the
            // image's aspect ratio. Its bottom therefore lands a quarter padding below the label's
            // top, and its top sits three quarters of a padding above the popup's top edge.
            int icon_height = label_text.Rectangle.Top + m_popup.GetPadding().Y;
            CSDImage img_icon = new CSDImage();
            img_icon.Image = GFXLibrary.store_free_cards_icon;
            img_icon.Size = new Size((int)(aspect * icon_height), icon_height);
            img_icon.Position = new Point(m_popup.Width / 2 - img_icon.Width / 2, label_text.Rectangle.Top - img_icon.Height + (m_popup.GetPadding().Y / 4));
            m_popup.addControl(img_icon);

            // Added last; the close button and the background both call goBack.
            m_popup.AddCloseButton(goBack);
        }

        private void showNoCardPopup(TouchInterfacePanel panel)
        {
            // Stays 0 when FreeCardInfo is null, which selects the "want more cards" wording and
            // keeps the Upgrade label.
            int veteranLevel = 0;

            if (GameEngine.Instance.World.FreeCardInfo != null)
            {
                veteranLevel = GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel;
            }

            m_popup = new TouchStorePopup(new Size(
                (int)(0.45f * UnityEngine.Screen.width),
                UnityEngine.Screen.height / 2
            ));

            m_popup.SetColor(TouchStorePanel.Blue);
            m_popup.setClickDelegate(() => { });
            panel.addControl(m_popup);
            enableControl(m_popup);


            Size buttonSize = new Size(m_popup.Width / 2, m_popup.Height / 3);
            // The Upgrade button is wired to goBack; at level 10 only its text changes, to Done.
            TouchStoreButton button_upgrade = m_popup.AddButton(SK.Text("TOUCH_Z_Upgrade", "Upgrade"), buttonSize, goBack);
            button_upgrade.SetColor(TouchStoreButton.Blue);
            if (veteranLevel == 10)
            {
                button_upgrade.SetText(SK.Text("TOUCH_Z_Done", "Done"));
            }

            // The indicator spans the popup width less horizontal padding on each side, and its
            // height is a fifth of the popup height, e.g. 108 on a 540-high popup.
            m_timeIndicator = new TouchStoreTimeIndicator(new Size(m_popup.Width - (m_popup.GetPadding().X * 2), m_popup.Height / 5));

            // Uses the same rule as the reveal label: just above the Upgrade button, nudged down
            // by 0.9 of its padding, and clamped so it never sits lower than one padding plus its
            // own height above the popup bottom.
            int y_time = Math.Min(button_upgrade.Rectangle.Top - m_timeIndicator.Height + (int)(button_upgrade.GetPadding().Y * 0.9f), m_popup.Height - m_popup.GetPadding().Y - m_timeIndicator.Height);

            m_timeIndicator.Position = new Point(m_popup.Width / 2 - m_timeIndicator.Width / 2, y_time);
            m_timeIndicator.SetColor(TouchStoreButton.Blue_SolidInset);
            // Sets only the prefix; PerFrameUpdate supplies the remaining time each frame through
            // UpdateTimer.
            m_timeIndicator.SetHelpText(SK.Text("TOUCH_Z_FreeCardIn", "Free Card in") + ": ");
            m_popup.addControl(m_timeIndicator);


            // The elements are stacked bottom-up, and each one's Y comes from the top of the
            // element placed before it. Resizing one therefore moves everything above it.
            CSDLabel label_text = CSDLabel.ButtonText();
            label_text.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            label_text.SetColor(AssetLoader.styleManager.DarkTextColor());
            label_text.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 18), FontStyle.Regular);
            if (veteranLevel == 10)
            {
                label_text.Text = SK.Text("TOUCH_Z_VeteranLvlComplete", "You have achieved the maximum veteran level.");
            }
            else
            {
                label_text.Text = SK.Text("TOUCH_Z_WantCards", "Want more cards per week?");
                label_text.Text += "\n" + SK.Text("TOUCH_Z_UpgradeVeteran", "Upgrade your veteran level!");
            }
            label_text.Width = m_popup.Width - (int)(m_popup.GetPadding().X * 2.25f);
            label_text.Height = label_text.TextSize.Height;
            // The message's bottom edge sits on the time indicator's top.
            label_text.Position = new Point(m_popup.Width / 2 - label_text.Width / 2, m_timeIndicator.Rectangle.Top - label_text.Height);
            m_popup.addControl(label_text);

            CSDLabel label_text2 = CSDLabel.ButtonText();
            label_text2.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            label_text2.SetColor(AssetLoader.styleManager.DarkTextColor());
            label_text2.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 17), FontStyle.Regular);
            label_text2.Text = SK.Text("FreeCardsPanel_Free_Cards", "Free Cards");
            label_text2.Width = m_popup.Width - (int)(m_popup.GetPadding().X * 2.25f);
            label_text2.Height = label_text2.TextSize.Height;
            // The "Free Cards" heading sits directly on top of the message label.
            label_text2.Position = new Point(m_popup.Width / 2 - label_text2.Width / 2, label_text.Rectangle.Top - label_text2.Height);
            m_popup.addControl(label_text2);


            float aspect = (float)GFXLibrary.store_cards_unknown_x3.Width / (float)GFXLibrary.store_cards_unknown_x3.Height;
            // The image is as tall as the heading's top plus a third of the popup height. Its Y
            // puts its bottom level with the heading's bottom, so it rises past the popup's top
            // edge by a third of the popup height minus the heading height.
            int fcImageheight = label_text2.Rectangle.Top + (m_popup.Height / 3);
            CSDImage img_icon = new CSDImage();
            img_icon.Image = GFXLibrary.store_cards_unknown_x3;
            img_icon.Size = new Size((int)(aspect * fcImageheight), fcImageheight);
            img_icon.Position = new Point(m_popup.Width / 2 - img_icon.Width / 2, label_text2.Rectangle.Top - img_icon.Height + label_text2.Height);
            m_popup.addControl(img_icon);

            m_popup.AddCloseButton(goBack);
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // Polls only in the countdown form, and only once the indicator exists and the world
            // has free-card data.
            if (!m_freeCardAvailable && m_timeIndicator != null && GameEngine.Instance.World.FreeCardInfo != null)
            {
                // TotalSeconds is truncated toward zero, so 0.9 seconds left already counts as
                // available, as does any negative time.
                bool cardAvailable = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds <= 0;

                if (cardAvailable)
                {
                    // The replacement's back chain is the veteran menu and then the main menu, so
                    // backing out of the reveal popup lands on the veteran levels.
                    ScreenState state = new ScreenState_Store_GetFreeCardPopup(true);
                    ScreenState backState = new ScreenState_Store_VeteranMenu();
                    backState.SetBackState(new ScreenState_Store_MainMenu());
                    state.SetBackState(backState);
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
                    // Returning here keeps this replaced state from updating its indicator after
                    // the change.
                    return;
                }

                m_timeIndicator.UpdateTimer(GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard());
            }
        }

        private void revealCard()
        {
            // Opens ScreenState_FreeCards through ChangeStateNested, not ChangeState as the timer
            // swap does.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_FreeCards());
        }

        private void goBack()
        {
            // TapOutOfMenu is the shared exit for the close button, the background tap and the
            // Upgrade button.
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        #endregion
    }
}
