/*
 * Builds one row of a contest list: an icon, the contest name above its description, and a status
 * label on the right. Contests in progress get a confirm colour, larger fonts and "In Progress".
 * Ended contests get the normal button colour and "Tourney Ended". Contests that have not started
 * keep the default colour and fonts, with an empty status label. A row opens the contest view when
 * tapped only if its contest has started.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ContestItem : SideMenuItem
    {
        CSDLabel nameLbl;
        CSDLabel descrLbl;
        CSDLabel datesLbl;

        public ContestItem(ContestData contestDef, Size size)
        {
            contest = contestDef;

            // Size is set first because every label below is sized from Width and Height.
            Size = size;
            Icon = GFXLibrary.TouchContest;
            Text = string.Empty;

            // Rows for contests that have not started get no click handler, so tapping them does
            // nothing.
            if (contest.HasStarted)
            {
                setClickDelegate(delegate
                {
                    openContest(contest);
                });
            }

            nameLbl = CSDLabel.ButtonText();
            nameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            nameLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            nameLbl.Text = contest.ContestName;
            // The name and description share 65% of the width left after the icon and four
            // paddings, and the status label gets 35%. With Width 600, icon 100 and padding 10:
            // 460 remains, so the left labels get 299 and the right label 161. With Height 100 and
            // border 2, the name is 63 high and the description 33.
            nameLbl.Size = new Size((int)((Width - icon.Width - InterfaceMgr.padding*4)*0.65f), (int)(Height*0.65f) - InterfaceMgr.border);
            nameLbl.Position = new Point(icon.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
            addControl(nameLbl);

            descrLbl = CSDLabel.LabelText();
            descrLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            descrLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            descrLbl.Text = contest.ContestDescription;
            descrLbl.Size = new Size((int)((Width - icon.Width - InterfaceMgr.padding * 4)*0.65f), (int)(Height * 0.35f) - InterfaceMgr.border);
            descrLbl.Position = new Point(icon.Rectangle.Right + InterfaceMgr.padding, nameLbl.Rectangle.Bottom);
            addControl(descrLbl);

            datesLbl = CSDLabel.LabelText();
            datesLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            datesLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            datesLbl.Size = new Size((int)((Width - icon.Width - InterfaceMgr.padding * 4) * 0.35f), Height - InterfaceMgr.border*4);
            // The status label is inset by two borders at the top and bottom, so with Height 100
            // and border 2 it is 92 high and starts at y = 4.
            datesLbl.Position = new Point(Width - datesLbl.Width - InterfaceMgr.padding, InterfaceMgr.border*2);
            addControl(datesLbl);

            if (contest.HasStarted && !contest.HasEnded)
            {
                SetColor(AssetLoader.styleManager.ButtonConfirmColor());

                nameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize(), FontStyle.Regular);
                descrLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold);
                datesLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Bold);
                datesLbl.Text = SK.Text("TOUCH_Z_InProgress", "In Progress");
            }
            else if (contest.HasEnded)
            {
                SetColor(AssetLoader.styleManager.ButtonNormalColor());

                nameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
                descrLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Bold);
                datesLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
                datesLbl.Text = SK.Text("TOUCH_Z_TourneyEnded", "Tourney Ended");
            }

            // Fitting comes last because it depends on the fonts chosen in the branches above.
            nameLbl.FitTextOnRow();
            descrLbl.FitTextOnRow();
            datesLbl.FitTextInSize();
        }

        /// <summary>
        /// Change view contest
        /// </summary>
        void openContest(ContestData contest)
        {
            // Opens the contest view through ChangeStateNested, passing only the contest's ID.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewContest(contest.ContestID));
        }

        public ContestData contest { get; private set; }
    }
}
