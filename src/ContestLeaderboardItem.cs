/*
 * Builds one row of a contest leaderboard that shows an entry's rank and name on the left and its
 * score on the right, with fonts that set the signed-in user's row apart. Clicking the row opens
 * that player's info screen, and going back from there returns to the contest view and then to the
 * world view.
 */
using System.Drawing;
using System.Windows.Forms;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using AssetLoading;

class ContestLeaderboardItem : SideMenuItem
{
    CSDLabel nameLbl;
    CSDLabel scoreLbl;

    public ContestLeaderboardItem(ContestEntry info)
    {
        Info = info;
    }

    public ContestEntry Info { get; private set; }

    /// <summary>
    /// Width and Height must be set before this runs, because the labels take their height from the
    /// row and the score's position from its width.
    /// </summary>
    public void Initialise()
    {
        Icon = null;
        Text = string.Empty;

        setClickDelegate(openPlayerInfo);

        SetColor(AssetLoader.styleManager.DarkTextColor());
        Alpha = 0.95f;
        
        nameLbl = CSDLabel.ButtonText();
        nameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
        if (Info.UserID == RemoteServices.Instance.UserID)
            nameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
        nameLbl.SetColor(AssetLoader.styleManager.LightTextColor());
        // Padding the rank to nine characters lines names up in a column, for example rank 3
        // becomes "3" plus eight spaces before the name.
        nameLbl.Text = Info.Rank.ToString().PadRight(9) + Info.Name;
        nameLbl.Width = nameLbl.TextSize.Width;
        nameLbl.Height = Height;
        nameLbl.Position = new Point(InterfaceMgr.padding, 0);
        addControl(nameLbl);

        scoreLbl = CSDLabel.LabelText();
        scoreLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
        // Only the signed-in user's score is upright; every other entry's score is italic.
        if (Info.UserID == RemoteServices.Instance.UserID)
            scoreLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Regular);
        else
            scoreLbl.Font = FontManager.GetFont("Arial", 20 * InterfaceMgr.UIScale, FontStyle.Italic);
        scoreLbl.SetColor(AssetLoader.styleManager.LightTextColor());
        scoreLbl.Text = "(" + SK.Text("TOUCH_Z_Score", "Score") + ": " + Info.Score.ToString("N", GameEngine.NFI) + ")";
        scoreLbl.Width = scoreLbl.TextSize.Width;
        scoreLbl.Height = Height;
        // Right-aligns the score: with Width 500, a label width of 120 and padding 10, it starts
        // at x = 370.
        scoreLbl.Position = new Point(Width - scoreLbl.Width - InterfaceMgr.padding, 0);
        addControl(scoreLbl);
    }

    void openPlayerInfo()
    {
        ScreenState backState = new ScreenState_ViewContest(ContestManager.Instance.CurrentContest.ContestID, ContestManager.Instance.CurrentTier);
        backState.SetBackState(new ScreenState_WorldNormal());
        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_UserInfo(Info.UserID));
        // This runs after ChangeState, so the back state is attached to the new user info screen
        // rather than to the screen being left.
        InterfaceMgr.Instance.GetTouchInterface().currentState.SetBackState(backState);
    }
}
