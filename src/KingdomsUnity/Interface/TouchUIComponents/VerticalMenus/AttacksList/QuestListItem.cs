/*
 * A side-menu row for one quest, with a quest-type icon, the localized quest name in an underlined
 * label, and a fill bar with a text overlay under the name. The Size setter redoes the layout of
 * the icon, action icon, label and bar on every resize, so the constructor's placement is only a
 * first pass. ActiveQuest switches between full and faded styling. The SetProgress overloads fill
 * the bar and its text, and addRewards lays reward circles leftwards from near the right edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdoms;
using AssetLoading;
using static CommonTypes.NewQuests;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList
{
    class QuestListItem : SideMenuItem
		
    {
		
        CSDLabel progressLabel = CSDLabel.BodyText();
        CSDFillBar progressBar = new CSDFillBar();
		
        public QuestListItem(NewQuestDefinition def)
        {
            // Quest types beyond the end of the icon table use the last icon. For example, with 5
            // icons a questType of 9 uses index 4.
            Icon = GFXLibrary.quest_icons[Math.Min(def.questType, GFXLibrary.quest_icons.Length - 1)];

            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Underline);
            label.Y = InterfaceMgr.padding - InterfaceMgr.border;
			label.Alignment = CSD_Text_Alignment.TOP_LEFT;
            Text = CommonTypes.SK.NoStoreText("Z_QUESTS_" + def.tagString);
			// The bar is the row width less 400 scaled units wide and two paddings high, and it
			// sits 13 scaled units above the bottom edge. The Size setter repeats these formulas,
			// so keep both places in step.
			progressBar.Size = new Size(Width-400*InterfaceMgr.UIScale, InterfaceMgr.padding + InterfaceMgr.padding);
			progressBar.Position = new Point(label.X - InterfaceMgr.border, Height - progressBar.Height-13*InterfaceMgr.UIScale);
			addControl(progressBar);
			progressLabel.X = InterfaceMgr.border;
			progressLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			progressLabel.Color = AssetLoader.styleManager.LightTextColor();
			progressLabel.Size = progressBar.Size;
			// The progress label is a child of the bar, so its X is relative to the bar. It takes
			// the bar's size so that CENTER_LEFT centres the text vertically inside the bar.
			progressBar.addControl(progressLabel);
            progressLabel.Text = "0/100";
        }
		
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                icon.centerVertically(InterfaceMgr.padding);
                actionIcon.centerVertically(Width - actionIcon.Width - InterfaceMgr.padding);
                // The label spans the gap between the icon's right edge and the action icon's left
                // edge, less two borders. The icons must be placed first because this reads their
                // rectangles.
                label.Size = new Size(actionIcon.Rectangle.Left - icon.Rectangle.Right - InterfaceMgr.border - InterfaceMgr.border, Height);
                // The label's X must be set before the bar is placed, because the bar's position
                // is taken from label.X.
                label.X = icon.Rectangle.Right + InterfaceMgr.padding;
                label.Y = InterfaceMgr.padding - InterfaceMgr.border;
                progressBar.Size = new Size(Width-400*InterfaceMgr.UIScale, InterfaceMgr.padding + InterfaceMgr.padding);
                progressBar.Position = new Point(label.X - InterfaceMgr.border, Height - progressBar.Height-13*InterfaceMgr.UIScale);
                progressLabel.Size = progressBar.Size;
            }
        }
		
        /// <summary>
        /// This property is write-only. True gives a regular font, a light action icon and full
        /// opacity. False gives an underlined font, an action icon at alpha 120 of the dark colour,
        /// and opacity 0.6.
        /// </summary>
        public bool ActiveQuest
        {
            set
            {
                if (value)
                {
                    label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
                    actionIcon.SetColor(AssetLoader.styleManager.LightTextColor());
                    Alpha = 1.0f;
                }
                else
                {
                    label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Underline);
                    actionIcon.SetColor(Color.FromArgb(120, AssetLoader.styleManager.DarkTextColor()));
                    Alpha = 0.6f;
                }
            }
        }

        /// <summary>
        /// A yes/no objective shows the bar either full (1 of 1) or empty (0 of 1).
        /// </summary>
        public void SetProgress(string text, bool complete)
		{
            progressLabel.Text = text;
			progressBar.setValues(complete ? 1 : 0,1);
		}

        /// <summary>
        /// With text "Kill", progress 3 and target 10, the label shows "Kill: 3 / 10". With
        /// progress 0 it shows "Kill: 10", and with target 0 the text is left as given. A negative
        /// progress fills the bar as 0.
        /// </summary>
        public void SetProgress(string text, int progress, int target)
		{
			progressLabel.Text = text;
            if (target > 0)
            {
                if (progress <= 0)
                {
                    progressLabel.Text += ": " + target;
                }
                else
                {
                    progressLabel.Text += ": " + progress + " / " + target;

                }
            }
			progressBar.setValues(Math.Max(0, progress), target);
		}

        /// <summary>
        /// The first circle is centred at the row width less two minimum button widths. Each later
        /// circle moves left by one button width plus a border, in the dictionary's enumeration
        /// order, and shows its amount as a short quantity string.
        /// </summary>
        public void addRewards(Dictionary<GameResource,double> rewards, string shieldCharge)
        {
            int rightEdge = this.Width - InterfaceMgr.minButtonSize.Width * 2;
            foreach (KeyValuePair<GameResource, double> resource in rewards)
            {
                TouchResourceCircle rCircle = new TouchResourceCircle(resource.Key);
                rCircle.ShowCustom(VillageMap.createShortQuantityString(resource.Value));
                this.addControl(rCircle);
                rCircle.centerVertically(rightEdge);
                rightEdge -= InterfaceMgr.minButtonSize.Width + InterfaceMgr.border;
            }

        }






    }
}
