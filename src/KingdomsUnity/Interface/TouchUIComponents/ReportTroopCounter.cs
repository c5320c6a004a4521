/*
 * A report panel that lays out six troop tiles in two rows of three: peasant, archer and pikeman
 * above, swordsman, catapult and captain below. Each tile shows a unit picture with a count strip
 * along its bottom. The setValues overloads turn troop counts into tile text. Negative counts are
 * clamped to zero and shown as "left/total", "?/total" or a plain total, and everything ends in
 * the six-string overload. The wolf variant overrides both virtual overloads so that only the
 * swordsman figure reaches a single label over a wolf picture. This also holds when the
 * non-virtual overload is called on it.
 */
using System;
using UnityEngine;
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ReportTroopCounter : CSDExtendingPanel
    {
        MiniTroopCountTile peasantImage;
        MiniTroopCountTile archerImage;
        MiniTroopCountTile pikemanImage;
        MiniTroopCountTile swordsmanImage;
        MiniTroopCountTile catapultImage;
        MiniTroopCountTile captainImage;

        public ReportTroopCounter()
        {
            tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();

            CreateRounded();

            peasantImage = new MiniTroopCountTile(GFXLibrary.UnitIllustration_Peasant);
            archerImage = new MiniTroopCountTile(GFXLibrary.UnitIllustration_Archer);
            pikemanImage = new MiniTroopCountTile(GFXLibrary.UnitIllustration_Pikeman);
            swordsmanImage = new MiniTroopCountTile(GFXLibrary.UnitIllustration_Swordsman);
            catapultImage = new MiniTroopCountTile(GFXLibrary.UnitIllustration_Catapult);
            captainImage = new MiniTroopCountTile(GFXLibrary.UnitIllustration_Captain);

            // All tiles share one scaled size, which matches the size each tile sets for itself.
            Size sz = new Size(77 * InterfaceMgr.UIScale, 110 * InterfaceMgr.UIScale);
            peasantImage.Size = sz;
            archerImage.Size = sz;
            pikemanImage.Size = sz;
            swordsmanImage.Size = sz;
            catapultImage.Size = sz;
            captainImage.Size = sz;

            peasantImage.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            // Each tile starts one border gap right of the previous tile's right edge. The second
            // row starts one border below the peasant tile.
            archerImage.Position = new Point(peasantImage.Rectangle.Right + InterfaceMgr.border, InterfaceMgr.padding);
            pikemanImage.Position = new Point(archerImage.Rectangle.Right + InterfaceMgr.border, InterfaceMgr.padding);

            swordsmanImage.Position = new Point(InterfaceMgr.padding, peasantImage.Rectangle.Bottom + InterfaceMgr.border);
            catapultImage.Position = new Point(swordsmanImage.Rectangle.Right + InterfaceMgr.border, swordsmanImage.Y);
            captainImage.Position = new Point(catapultImage.Rectangle.Right + InterfaceMgr.border, catapultImage.Y);

            addControl(peasantImage);
            addControl(archerImage);
            addControl(pikemanImage);

            addControl(swordsmanImage);
            addControl(catapultImage);
            addControl(captainImage);

            // The panel's size comes from the captain tile, which is the bottom-right one, plus
            // padding on the far sides. This gives padding × 2 + 3 tile widths + 2 borders across.
            Size = new Size(captainImage.Rectangle.Right + InterfaceMgr.padding, captainImage.Rectangle.Bottom + InterfaceMgr.padding);
        }

        public virtual void setValues(string peasants, string archers, string pikemen, string swordsmen, string catapults, string captains)
        {
            peasantImage.setText(peasants);
            archerImage.setText(archers);
            pikemanImage.setText(pikemen);
            swordsmanImage.setText(swordsmen);
            catapultImage.setText(catapults);
            captainImage.setText(captains);
        }

        /// <summary>
        /// Shows survivors over totals for each unit type. For example, left archers −3 and total
        /// archers 12 display as "0/12".
        /// </summary>
        public virtual void setValues(TroopCount count, TroopCount left)
        {
            setValues(
                Math.Max(left.peasants, 0) + "/" + Math.Max(count.peasants, 0),
                Math.Max(left.archers, 0) + "/" + Math.Max(count.archers, 0),
                Math.Max(left.pikemen, 0) + "/" + Math.Max(count.pikemen, 0),
                Math.Max(left.swordsmen, 0) + "/" + Math.Max(count.swordsmen, 0),
                Math.Max(left.catapults, 0) + "/" + Math.Max(count.catapults, 0),
                Math.Max(left.captains, 0) + "/" + Math.Max(count.captains, 0)
            );

        }

        /// <summary>
        /// When setAsTotals is false, the count is shown as an unknown remainder over the total,
        /// for example "?/12". Otherwise only the clamped total is shown, for example "12".
        /// </summary>
        public void setValues(TroopCount count, bool setAsTotals = true)
        {
            if(!setAsTotals)
            {
                setValues(
                    "?/" + Math.Max(count.peasants, 0),
                    "?/" + Math.Max(count.archers, 0),
                    "?/" + Math.Max(count.pikemen, 0),
                    "?/" + Math.Max(count.swordsmen, 0),
                    "?/" + Math.Max(count.catapults, 0),
                    "?/" + Math.Max(count.captains, 0)
                );
            } else {
                setValues(
                    Math.Max(count.peasants, 0)+"",
                    Math.Max(count.archers, 0)+"",
                    Math.Max(count.pikemen, 0)+"",
                    Math.Max(count.swordsmen, 0)+"",
                    Math.Max(count.catapults, 0)+"",
                    Math.Max(count.captains, 0)+""
                );
            }
        }
    }
	
    /// <summary>
    /// A unit picture with a dark strip along its bottom. The strip is as tall as the label text
    /// plus two borders and holds a centred count label that starts as "?".
    /// </summary>
    public class MiniTroopCountTile : CSDImage
    {

        private CSDImage peasantTextBgd = new CSDImage();
        private CSDLabel peasantCount = CSDLabel.LabelText();

        public MiniTroopCountTile(AssetLoading.BaseImage image)
        {
            Image = image;
            // The size is set before the strip is built, because the strip's width and vertical
            // position are taken from it. Resizing the tile later does not move the strip.
            Size = new Size(77 * InterfaceMgr.UIScale, 110 * InterfaceMgr.UIScale);

            peasantTextBgd.Image = AssetLoading.AssetLoader.styleManager.DarkTint();
            peasantTextBgd.Size = new Size(Width, (int)AssetLoading.AssetLoader.styleManager.LabelTextSize() + InterfaceMgr.border + InterfaceMgr.border);
            peasantTextBgd.Position = new Point(0, Height - peasantTextBgd.Height);
            addControl(peasantTextBgd);

            peasantCount.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            peasantCount.Text = "?";
            peasantCount.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            peasantCount.Size = peasantTextBgd.Size;
            peasantTextBgd.addControl(peasantCount);
        }

        public void setText(string txt)
        {
            peasantCount.Text = txt;
        }
    }

    /// <summary>
    /// A troop counter for wolf reports. The base constructor has already built and added the six
    /// tiles, and this one places a wolf picture and a count label on top.
    /// </summary>
    class WolfTroopCounter : ReportTroopCounter
    {
        private CSDLabel wolfCount = CSDLabel.TutorialText();

        public WolfTroopCounter()
        {
            tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();

            CreateRounded();

            Size troopCountSize = new Size(77 * InterfaceMgr.UIScale, 110 * InterfaceMgr.UIScale);
            // Repeats the base layout sizing: padding on both sides, three tile widths and two
            // borders across, two tile heights and one border down.
            Size = new Size(
                InterfaceMgr.padding + InterfaceMgr.padding + troopCountSize.Width * 3 + InterfaceMgr.border + InterfaceMgr.border, 
                InterfaceMgr.padding + InterfaceMgr.padding + troopCountSize.Height * 2 + InterfaceMgr.border
            );

            CSDImage wolfImage = new CSDImage();
            wolfImage.Image = GFXLibrary.PopIllustration_Wolves;
            wolfImage.Position = new Point(Width / 2 - wolfImage.Width / 2, Height / 2 - wolfImage.Height / 2);
            addControl(wolfImage);

            // The label spans the panel and is bottom-aligned, so its text sits one padding above
            // the bottom edge.
            wolfCount.Size = new Size(Width, Height - InterfaceMgr.padding);
            wolfCount.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            wolfCount.Text = "?";
            wolfCount.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            addControl(wolfCount);
        }

        /// <summary>
        /// Wolves are carried in the swordsmen field. For example, left 3 and total 5 display as
        /// "3/5", and only this label changes.
        /// </summary>
        public override void setValues(TroopCount count, TroopCount left)
        {
            wolfCount.Text = Math.Max(left.swordsmen, 0) + "/" + Math.Max(count.swordsmen, 0);
        }

        public override void setValues(string peasants, string archers, string pikemen, string swordsmen, string catapults, string captains)
        {
            wolfCount.Text = swordsmen;
        }
    }
}
