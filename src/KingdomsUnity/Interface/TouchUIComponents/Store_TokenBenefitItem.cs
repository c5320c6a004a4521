/*
 * Tappable image tile for one premium token benefit, showing the benefit's picture with its
 * localized name along the bottom. The benefit value picks both the picture and the name through
 * two switches. A tap opens the benefit info screen with that value and name.
 */
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using System.Collections.Generic;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_TokenBenefitItem : CSDImage
    {
        /// <summary>
        /// Store_PremiumTokens uses the underlying values 0 to 8 to place each tile in a
        /// three-by-three grid, so reordering or adding members changes that layout.
        /// </summary>
        public enum TokenBenefit
        {
            AutoScouting, AutoTrading, AutoAttacking, ResearchQueue, BuildingQueue, AdvancedTrading, VillageOverview, AutoRecruiting, VacationMode
        }

        private TokenBenefit m_benefit;

        public Store_TokenBenefitItem(Size size, TokenBenefit benefit)
        {
            m_benefit = benefit;
            animationType = ButtonAnimationTypes.EASE;
            setClickDelegate(openInfo);

            // Size must be set before the label is built, because the label's font, width and
            // position read Height and Width.
            Image = getBenefitImage();
            Size = size;

            CSDLabel benefitLabel = CSDLabel.ButtonText();
            benefitLabel.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            benefitLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            // The font is a sixth of the tile height. The label spans 80% of the width, and its
            // bottom sits a tenth of its own height above the tile's bottom.
            benefitLabel.Font = FontManager.GetFont("Arial", Height / 6, FontStyle.Regular);
            benefitLabel.Text = getBenefitTitle();
            benefitLabel.Width = (int)(Width * 0.8f);
            benefitLabel.FitTextOnRow();
            benefitLabel.Height = benefitLabel.TextSize.Height;
            benefitLabel.Position = new Point(Width / 2 - benefitLabel.Width / 2, Height - (int)(benefitLabel.Height * 1.1f));
            addControl(benefitLabel);
        }

        private void openInfo()
        {
            // The title is passed along with the benefit, so the info screen shows the same text
            // as the tile's label.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_BenefitInfo(m_benefit, getBenefitTitle()));
        }

        private BaseImage getBenefitImage()
        {
            switch(m_benefit)
            {
                case TokenBenefit.AutoScouting: return GFXLibrary.token_benefits_auto_scouting;
                case TokenBenefit.AutoTrading: return GFXLibrary.token_benefits_auto_trading;
                case TokenBenefit.AutoAttacking: return GFXLibrary.token_benefits_auto_attack;
                case TokenBenefit.ResearchQueue: return GFXLibrary.token_benefits_research_queue;
                case TokenBenefit.BuildingQueue: return GFXLibrary.token_benefits_building_queue;
                case TokenBenefit.AdvancedTrading: return GFXLibrary.token_benefits_advanced_trading;
                case TokenBenefit.VillageOverview: return GFXLibrary.token_benefits_village_overview;
                case TokenBenefit.AutoRecruiting: return GFXLibrary.token_benefits_auto_recruiting;
                case TokenBenefit.VacationMode: return GFXLibrary.token_benefits_vacation_mode;
            }
            // This line is reached only for a value outside the named members, such as a cast
            // integer, and the question-mark image is then used.
            return GFXLibrary.TouchHelpQuestionMark;
        }

        private string getBenefitTitle()
        {
            switch(m_benefit)
            {
                case TokenBenefit.AutoScouting: return CommonTypes.SK.Text("PremiumCardsPanel_Auto_Scouting", "Auto Scouting");
                case TokenBenefit.AutoTrading: return CommonTypes.SK.Text("PremiumCardsPanel_Auto_Trading", "Auto Trading");
                case TokenBenefit.AutoAttacking: return CommonTypes.SK.Text("PremiumCardsPanel_Auto_Attacking", "Auto Attacking");
                case TokenBenefit.ResearchQueue: return CommonTypes.SK.Text("PremiumCardsPanel_Research_Queue", "Research Queue");
                case TokenBenefit.BuildingQueue: return CommonTypes.SK.Text("PremiumCardsPanel_Building_Queue", "Building Queue");
                case TokenBenefit.AdvancedTrading: return CommonTypes.SK.Text("TOUCH_Z_Advanced_Trading", "Advanced Trading");
                case TokenBenefit.VillageOverview: return CommonTypes.SK.Text("PremiumCardsPanel_Village_Overview", "Village Overview");
                case TokenBenefit.AutoRecruiting: return CommonTypes.SK.Text("TOUCH_Z_Auto_Recruiting", "Auto Recruiting");
                case TokenBenefit.VacationMode: return CommonTypes.SK.Text("PremiumCardsPanel_Vacation_Mode", "Vacation Mode");
            }
            // Titles have the same fallback: a value outside the named members gets an empty
            // label.
            return string.Empty;
        }
    }
}
