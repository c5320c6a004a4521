/*
 * Shows a popup that describes one token benefit, over a dimmed full-screen backdrop. EnterState
 * sets ignoreDXInput, shows the premium tokens menu, adds the backdrop and then builds the popup
 * in showPopup. The popup lays out a title and an info text from getInfo, fits its height to that
 * text with a cap of half the screen, and centres itself again. Tapping the backdrop or the close
 * button runs goBack. ExitState reverses the visibility and input flags and removes both controls
 * that EnterState added.
 */
using U = UnityEngine;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents;
using AssetLoading;
using static KingdomsUnity.Interface.TouchUIComponents.Store_TokenBenefitItem;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_BenefitInfo : ScreenState
    {
        private TouchStorePanel m_popup;
        private CSDImage m_backgroundImg;
        /// <summary>
        /// The channels are given as 0–255 values divided by 255, because Unity colours use 0–1;
        /// for example, 24/255 ≈ 0.094.
        /// </summary>
        private U.Color BackgroundColor = new U.Color(24 / 255f, 33 / 255f, 38 / 255f);
        private TokenBenefit m_benefit;
		private string m_title;

        public ScreenState_Store_BenefitInfo(TokenBenefit benefit, string title)
            : base()
        {
            m_benefit = benefit;
			m_title = title;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            // This stays set for the whole life of the state and is cleared again in ExitState.
            ignoreDXInput = true;
            panel.storeMenu_PremiumTokens.Visible = true;

            m_backgroundImg = new CSDImage();
            m_backgroundImg.Image = new BaseImage(BackgroundColor);
            m_backgroundImg.Alpha = 0.95f;
            // The backdrop covers the whole screen, so a tap outside the popup lands on it and
            // triggers goBack.
            m_backgroundImg.Size = new Size(U.Screen.width, U.Screen.height);
            m_backgroundImg.setClickDelegate(new CSDControl.CSD_ClickDelegate(goBack));
            panel.addControl(m_backgroundImg);
            enableControl(m_backgroundImg);

            // showPopup assigns m_popup, which ExitState later removes together with the backdrop.
            showPopup(panel);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.storeMenu_PremiumTokens.Visible = false;

            panel.removeControl(m_backgroundImg);
            panel.removeControl(m_popup);
        }

        private void showPopup(TouchInterfacePanel panel)
        {
            // The starting size is 45% of the screen width by 50% of its height; on 1920x1080 that
            // is 864x540. The height is provisional and is recomputed after the labels are laid
            // out.
            m_popup = new TouchStorePanel(new Size((int)(U.Screen.width * 0.45f), (int)(U.Screen.height * 0.5f)));
            m_popup.AddCloseButton(new CSDControl.CSD_ClickDelegate(goBack));
            m_popup.SetColor(TouchStorePanel.Blue);
            // This click handler does nothing, so tapping the popup body, unlike the backdrop or
            // the close button, has no effect.
            m_popup.setClickDelegate(new CSDControl.CSD_ClickDelegate(() => { return; } ));

            // The popup is centred now so it has a position while children are added, and centred
            // again at the end once its height has changed.
            m_popup.CenterPanel();
            panel.addControl(m_popup);
            enableControl(m_popup);

			CSDLabel title = CSDLabel.ButtonText();
            title.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            title.SetColor(AssetLoader.styleManager.DarkTextColor());
            // Font size scales with popup height using integer division; 540/13 gives 41.
            title.Font = FontManager.GetFont("Arial", m_popup.Height / 13, FontStyle.Regular);
            title.Text= m_title;
            title.Width = m_popup.Width - (m_popup.GetPadding().X * 2);
            // The width is the popup width minus padding on both sides. FitTextOnRow keeps the
            // title on one row, and the height is then taken from the rendered text.
            title.FitTextOnRow();
            title.Height = title.TextSize.Height;
            title.Position = new Point(m_popup.Width / 2 - title.Width / 2, m_popup.GetPadding().Y);
            m_popup.addControl(title);

            CSDLabel infoLabel = CSDLabel.ButtonText();
            infoLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            infoLabel.SetColor(AssetLoader.styleManager.DarkTextColor());
            // The body font is smaller; 540/16 gives 33.
            infoLabel.Font = FontManager.GetFont("Arial", m_popup.Height / 16, FontStyle.Regular);
            infoLabel.Text = getInfo();
            infoLabel.Width = m_popup.Width - (m_popup.GetPadding().X * 2);
            infoLabel.Height = infoLabel.TextSize.Height;
			// The x position uses title.Width, which equals infoLabel's width, so both labels
			// share the same left edge. The label starts half a title height below the title.
			infoLabel.Position = new Point(m_popup.Width/2 - title.Width/2, title.Rectangle.Bottom + (int)(title.Height * 0.5f));
            m_popup.addControl(infoLabel);

            // Popup height becomes the info label's bottom plus the bottom padding, which shrinks
            // or grows it to fit the text.
            m_popup.Size = new Size(m_popup.Width, infoLabel.Rectangle.Bottom + m_popup.GetPadding().Y);

            // Height is capped at half the screen. Long text makes the label fill only the
            // remaining space, and FitTextInSize is then applied.
            if (m_popup.Height > U.Screen.height / 2)
            {
                m_popup.Size = new Size(m_popup.Width, U.Screen.height / 2);
                infoLabel.Height = m_popup.Height - infoLabel.Y - m_popup.GetPadding().Y;
                infoLabel.FitTextInSize();
            }

            // The panel is centred again because its size may have changed since the first
            // CenterPanel.
            m_popup.CenterPanel();
        }

        /// <summary>
        /// Each case passes a key and an English string to SK.Text. The four automatic benefits
        /// also append a blank line and a bracketed frequency note. Any other benefit value returns
        /// an empty string.
        /// </summary>
        private string getInfo()
        {
            string info = string.Empty;
            switch (m_benefit)
            {
                case TokenBenefit.AutoScouting:
                    info += SK.Text("PremiumCardsPanel_Auto_Scouting_Info", "This will send out all available scouts to stashes within the parish the village is located, automatically while you are logged out.") + "\n\n(" + SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                    break;
                case TokenBenefit.AutoTrading:
                    info += SK.Text("PremiumCardsPanel_Auto_Trading_Info", "This allows the trade one type of good to the parish capitals market automatically while you are logged out.") + "\n\n(" + SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                    break;
                case TokenBenefit.AutoAttacking:
                    info += SK.Text("PremiumCardsPanel_Auto_Attacking_Info", "This will send out attacks to chosen targets automatically while you are logged out.") + "\n\n(" + SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                    break;
                case TokenBenefit.ResearchQueue:
                    info += SK.Text("PremiumCardsPanel_Research_Queue_Info", "This allows up to 5 researches to be queued in the research screen.");
                    break;
                case TokenBenefit.BuildingQueue:
                    info += SK.Text("PremiumCardsPanel_Buildings_Queue_Info", "This allows up to 5 buildings to be queued for construction in the village. You can also move all buildings within your village screen.");
                    break;
                case TokenBenefit.AdvancedTrading:
                    info += SK.Text("PremiumCardsPanel_AdvancedTrading_Info", "This allows players to find the best prices for goods in nearby Markets.");
                    break;
                case TokenBenefit.VillageOverview:
                    info += SK.Text("PremiumCardsPanel_Village_Overview_Info","This allows players to keep track of essential information on all their villages, such as income from taxes, housing capacity, popularity and more.");
                    break;
                case TokenBenefit.AutoRecruiting:
                    info += SK.Text("PremiumCardsPanel_Auto_Recruit_Info", "This will automatically conscript idle peasants to your army.") + "\n\n(" + SK.Text("PremiumCardsPanel_Auto_Extra", "Activates once every 2 to 4 hours.") + ")";
                    break;
                case TokenBenefit.VacationMode:
                    info += SK.Text("PremiumCardsPanel_Vacation_Mode_Info", "This allows players to protect their villages from attack for up to 15 days.");
                    break;
                default:
                    break;
            }

            return info;
        }

        /// <summary>
        /// The backdrop and the close button share this handler.
        /// </summary>
        private void goBack()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
