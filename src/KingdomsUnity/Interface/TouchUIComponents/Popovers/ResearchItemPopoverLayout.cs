/*
 * Popover describing one research type at a given level. It shows the name, a circle with the
 * level, and then the description and effect text stacked below. The effect text depends on the
 * current world's age flags and ruleset. The width grows when the name would run into the level
 * circle, and the height ends at the effect label.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
    class ResearchItemPopoverLayout : CSDControl
    {
        CircleTextOverlay levelCircle;
        CSDLabel name = CSDLabel.ButtonText();
        CSDLabel description = CSDLabel.LabelText();
        CSDLabel effect = CSDLabel.LabelText();

        public ResearchItemPopoverLayout(int researchType, int level)
        {
            // Negative levels are clamped to 0, so the circle shows at least "1".
            if (level < 0) level = 0;
            
            Size = new Size(300 * InterfaceMgr.UIScale, 200 * InterfaceMgr.UIScale);

            // Labels
            name.Size = new Size(1000, 1000);
            // The label first gets a large size so the text is measured unconstrained, then its
            // size is set to the measured text size.
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.TOP_LEFT;
            name.Text = ResearchData.getResearchName(researchType);
            name.Size = name.TextSize;
            name.Position = new Point(0, 0);
            addControl(name);

            // Level circle
            levelCircle = new CircleTextOverlay();
            // Shown one higher than the stored level: level 0 shows "1".
            levelCircle.Text = (level + 1).ToString();
            // Aligned to the top-right corner, inside the padding.
            levelCircle.Position = new Point(Width - levelCircle.Width - InterfaceMgr.padding, InterfaceMgr.padding);
            addControl(levelCircle);

            // If the circle would overlap the name, it moves to the right of the name and the
            // popover widens to match.
            if (levelCircle.Rectangle.Left < name.Rectangle.Right + InterfaceMgr.padding)
            {
                levelCircle.X = name.Rectangle.Right + InterfaceMgr.padding;
                Width = levelCircle.Rectangle.Right;
            }

            // More labels
            description.Position = new Point(0, levelCircle.Rectangle.Bottom + InterfaceMgr.border);
            // The text labels stop at the circle's left edge.
            description.Width = levelCircle.Rectangle.Left;
            description.Text = ResearchData.getDescriptionText(researchType, level);
            description.Height = description.TextSize.Height;
            addControl(description);

            effect.Width = levelCircle.Rectangle.Left;
            effect.Position = new Point(0, description.Rectangle.Bottom + InterfaceMgr.padding);
            // Effect wording depends on the world's third, fourth and sixth age flags and on
            // whether Alternate_Ruleset equals 1.
            effect.Text = ResearchData.getEffectText(researchType,
                                                     level,
                                                     GameEngine.Instance.World.ThirdAgeWorld,
                                                     GameEngine.Instance.World.FourthAgeWorld,
                                                     GameEngine.Instance.World.SixthAgeWorld,
                                                     GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1,
                                                     GameEngine.Instance.LocalWorldData);
            effect.Color = AssetLoader.styleManager.ButtonConfirmColor();
            effect.Height = effect.TextSize.Height;
            addControl(effect);

            // The popover ends at the bottom of the effect label.
            this.Height = effect.Rectangle.Bottom;
        }
    }
}
