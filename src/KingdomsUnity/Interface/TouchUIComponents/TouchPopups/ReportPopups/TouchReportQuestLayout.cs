/*
 * Lays out a quest report: an optional wide circle with the report's wheel text, then, for a
 * nonzero quest ID, a row of the quest's rewards and a circle with the quest tab icon naming the
 * quest. Controls are stacked downward, each placed one padding below the current Height, which
 * then grows to that control's bottom.
 */
using CommonTypes;
using Kingdoms;
using System.Collections.Generic;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReportQuestLayout : TouchReportLayout
    {
        public TouchReportQuestLayout(ParsedReportDataTypes.ParsedQuestReport report)
            : base(report)
        {
            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);

            // Skipped when the wheel text is null or empty, leaving Height for the quest section
            // unchanged.
            if (report.wheelText != null && report.wheelText != string.Empty)
            {
                CustomSelfDrawPanel.CSDButton attacker = new CustomSelfDrawPanel.CSDButton();
                attacker.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
                attacker.Text.Text = report.wheelText;
                addControl(attacker);
                attacker.centerHorizontally(Height + InterfaceMgr.padding);
                this.Height = attacker.Rectangle.Bottom;
            }

            // A quest ID of 0 shows no rewards and no quest name.
            if (report.QuestID != 0)
            {
                NewQuests.NewQuestDefinition questDef = NewQuests.getNewQuestDef(report.QuestID);

                // Used when the quest ID has no definition; otherwise the name is looked up from
                // the quest's tag string.
                string name = "Unknown Quest";
                if (questDef != null)
                    name = SK.NoStoreText("Z_QUESTS_" + questDef.tagString);
                Dictionary<GameResource, double> rewards = QuestsHelper.GetRewards(questDef);

                //Add Shield Charges
                string reward_charges = questDef != null ? questDef.reward_charges : null;
                if (reward_charges != null && reward_charges != string.Empty)
                {
                    // Any nonempty reward_charges string adds one shield charge to the shown
                    // rewards, whatever its content.
                    rewards.Add(GameResource.SHIELD_CHARGE, 1);
                }

                TouchResourceDisplay resources = new TouchResourceDisplay(rewards);
                addControl(resources);
                resources.centerHorizontally(Height + InterfaceMgr.padding);
                this.Height = resources.Rectangle.Bottom;

                CustomSelfDrawPanel.CSDButton attacker = new CustomSelfDrawPanel.CSDButton();
                attacker.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 4, GFXLibrary.tab_quest_normal);
                attacker.Text.Text = name;
                addControl(attacker);
                attacker.centerHorizontally(Height + InterfaceMgr.padding);
                this.Height = attacker.Rectangle.Bottom;
            }
        }

    }
}
