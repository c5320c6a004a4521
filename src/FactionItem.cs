/*
 * Builds a side-menu row for one faction that shows its flag, name and points, and opens the
 * faction's member list when tapped. The flag is scaled to the row height and placed at the left,
 * and the name and points labels share the width to the right of it.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using AssetLoading;
using System.Drawing;
using Touch = CommonTypes.SK;

internal class FactionItem : SideMenuItem
{
    /// <summary>
    /// Kept so the tap handler can read factionID after construction.
    /// </summary>
    private CommonTypes.FactionData m_factionData;

    public FactionItem(CommonTypes.FactionData factionData, Size itemSize)
    {
        m_factionData = factionData;
        Text = string.Empty;
        Icon = null;
        Size = itemSize;
        setClickDelegate(openFaction);

        // Flag Icon
        CSDFactionFlagImage flagIcon = new CSDFactionFlagImage();
        flagIcon.createFromFlagData(factionData.flagData);

        // The flag's longer side is scaled to the row height and the other side keeps its
        // proportion; e.g. a 120x80 flag in a 40-high row becomes 40x26.
        float factionImageScale = System.Math.Max(flagIcon.Width, flagIcon.Height);
        float factionImageSideScale = Height / (float)factionImageScale;
        flagIcon.Size = new Size((int)(flagIcon.Width * factionImageSideScale), (int)(flagIcon.Height * factionImageSideScale));
        flagIcon.Position = new Point(InterfaceMgr.border, Height / 2 - flagIcon.Height / 2);
        addControl(flagIcon);

        // Name label
        CSDLabel factionLabel = CSDLabel.ButtonText();
        factionLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
        factionLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(),
            FontStyle.Regular);
        factionLabel.SetColor(AssetLoader.styleManager.LightTextColor());
        factionLabel.Text = factionData.factionName;
        // The name takes 60% and the points 39% of the width right of the flag; e.g. a row 400
        // wide with the flag ending at 60 gives 204 and 132 pixels.
        factionLabel.Width = (int)((Width - flagIcon.Rectangle.Right) * 0.6f);
        factionLabel.FitTextOnRow();
        factionLabel.Height = factionLabel.TextSize.Height;
        factionLabel.Position = new Point(flagIcon.Rectangle.Right + InterfaceMgr.border,
            Height / 2 - factionLabel.Height / 2);
        addControl(factionLabel);

        // Points label
        CSDLabel pointsLabel = CSDLabel.LabelText();
        pointsLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
        pointsLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(),
            FontStyle.Bold);
        pointsLabel.SetColor(AssetLoader.styleManager.LightTextColor());
        // The points value followed by the lower-cased word for points.
        pointsLabel.Text = factionData.points + " " + Touch.Text("Stats_Points", "Points").ToLower();
        pointsLabel.Width = (int)((Width - flagIcon.Rectangle.Right) * 0.39f);
        pointsLabel.FitTextOnRow();
        pointsLabel.Height = pointsLabel.TextSize.Height;
        // Right-aligned one padding in from the row's right edge and vertically centred.
        pointsLabel.Position = new Point(Width - pointsLabel.Width - InterfaceMgr.padding,
            Height / 2 - pointsLabel.Height / 2);
        addControl(pointsLabel);
    }

    private void openFaction()
    {
        InterfaceMgr.Instance.GetTouchInterface()
            .ChangeStateNested(new ScreenState_ViewFactionMembers(m_factionData.factionID));
    }
}
