/*
 * Builds a fixed-layout popup for sending monks. It stacks a title and description label, a
 * horizontal journey indicator between two villages, and a centered row holding a minus button, a
 * monk count, a plus button, a faith cost and a target button. The constructor only lays out
 * controls with placeholder text and wires the three caller-supplied click delegates. The caller
 * then calls updateValues, which fills the displayed values from the monks manager, world data and
 * getFaithCost. Travel time starts from the world distance and is then scaled by research, cards
 * and island travel before it goes to the journey indicator.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class MonkPopupLayout : CustomSelfDrawPanel.CSDControl
    {

        #region Constructor

        /// <summary>
        /// Text controls whose content updateValues replaces; their heights are measured once, here
        /// in the constructor.
        /// </summary>
        private CustomSelfDrawPanel.CSDLabel title, label;
        private TouchResourceCircle count;
        private JourneyIndicator journey;
        private TouchResourceCircle faithCost;
        private CustomSelfDrawPanel.CSDButton info;
        private int ability;

        public MonkPopupLayout(int from, int to, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate decrease, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate increase, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate changeVoteTarget)
        {

            #region title and label

            // The placeholder text is set only so that TextSize yields a one-line height.
            // updateValues later changes Text but never Height, so a longer title or description
            // keeps this measured height.
            title = CustomSelfDrawPanel.CSDLabel.ButtonText();
            title.Color = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            title.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_LEFT;
            title.Width = InterfaceMgr.minButtonSize.Width * 7;
            title.Text = "title";
            title.Height = title.TextSize.Height;
            addControl(title);

            label = CustomSelfDrawPanel.CSDLabel.LabelText();
            label.Color = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            label.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.TOP_LEFT;
            label.Width = InterfaceMgr.minButtonSize.Width * 7;
            label.Text = "label";
            label.Height = label.TextSize.Height;
            // Each block stacks below the previous one's bottom edge plus padding: title, label,
            // journey, then the button row.
            label.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
            addControl(label);

            #endregion

            #region journey indicator

            // The indicator is six minimum buttons wide, and the button row below is centered
            // against this width.
            journey = new JourneyIndicator(from , to, JourneyIndicator.style.HORIZONTAL, (InterfaceMgr.minButtonSize.Width * 6));
            journey.Position = new Point(0, label.Rectangle.Bottom + InterfaceMgr.padding);
            addControl(journey);

            #endregion

            #region buttons and circles

            // This row container grows left to right. Each child is placed at the current Width
            // plus padding, and Width then moves to that child's right edge, so the order of these
            // blocks is the order on screen.
            CustomSelfDrawPanel.CSDControl controls = new CustomSelfDrawPanel.CSDControl();
            TouchSmallButton minus = new TouchSmallButton(GFXLibrary.TouchMinus,SK.Text("GENERIC_Remove","Remove"));
            minus.setClickDelegate(decrease);
            minus.Position = new Point(0, 0);
            controls.addControl(minus);
            controls.Width = minus.Rectangle.Right;

            // Shows the number of monks to send; "xx" stays until updateValues runs.
            count = new TouchResourceCircle(GameResource.IDLE_MONKS);
            count.ShowCustom("xx", AssetLoading.AssetLoader.styleManager.DarkTextColor());
            count.Position = new Point(controls.Width + InterfaceMgr.padding, 0);
            controls.addControl(count);
            controls.Width = count.Rectangle.Right;

            TouchSmallButton plus = new TouchSmallButton(GFXLibrary.TouchPlus,SK.Text("MailScreen_Add","Add"));
            plus.setClickDelegate(increase);
            plus.Position = new Point(controls.Width + InterfaceMgr.padding, 0);
            controls.addControl(plus);
            controls.Width = plus.Rectangle.Right;

            faithCost = new TouchResourceCircle(GameResource.FAITHPOINTS);
            faithCost.ShowCustom("xx", AssetLoading.AssetLoader.styleManager.DarkTextColor());
            faithCost.Position = new Point(controls.Width +InterfaceMgr.padding, 0);
            controls.addControl(faithCost);
            controls.Width = faithCost.Rectangle.Right;
            
            // This button carries changeVoteTarget. updateValues rewrites its caption and hides it
            // when the command has nothing to show.
            info = new CustomSelfDrawPanel.CSDButton();
            info.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 2);
            info.Position = new Point(controls.Width + InterfaceMgr.padding, 0);
            info.setClickDelegate(changeVoteTarget);
            info.Text.Text = SK.Text("TOUCH_X_Target","Target");
            controls.addControl(info);
            controls.Width = info.Rectangle.Right;
            

            controls.Height = info.Rectangle.Bottom;
            // Centers the row under the journey indicator. For example, a 600-wide journey and a
            // 400-wide row give X = 300 - 200 = 100. A row wider than the journey gets a negative
            // X.
            controls.Position = new Point(journey.Width / 2 - controls.Width / 2, journey.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding);
            addControl(controls);




            #endregion

            Size = new Size(journey.Rectangle.Right, controls.Rectangle.Bottom);



        }
        
        #endregion

        #region methods to update values

        /// <summary>
        /// Refreshes every displayed value for one command. numToSend drives the effect duration,
        /// the description, the faith cost and the count circle. from and to drive the travel time
        /// and, for some commands, the cost and the disease lookup.
        /// </summary>
        public void updateValues(int from, int to, int numToSend, int command, ParishMember target)
        {
            title.Text = MonkCommands.getName(command);

            //update the effect text
            double duration = GameEngine.Instance.monksManager.getEffectDuration(command, numToSend);
            label.Text = GameEngine.Instance.monksManager.getDescription(command, duration, numToSend);

            //get the time it would take to get to the target location
            WorldData wd = GameEngine.Instance.LocalWorldData;
            double distance = GameEngine.Instance.World.getDistance(from, to);
            // Base time grows linearly with distance. Each following step then adjusts the running
            // value in turn: research, then a card multiplier, then island travel.
            double time = distance * wd.PriestMoveSpeed * wd.gamePlaySpeed;
            time = GameEngine.Instance.World.UserResearchData.adjustPriestTimes(time);
            time *= CardTypes.adjustMonkSpeed(GameEngine.Instance.cardsManager.UserCardData);
            time = GameEngine.Instance.World.adjustIfIslandTravel(time, from, to);

            //update the time
            journey.SetTime(time);

            String buildTimeString = VillageMap.createBuildTimeString((int) time);


            int faith = getFaithCost(from, to, command, numToSend, target);
            faithCost.ShowCustom(faith.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());

            // Cleared first, so a command not named in the switch leaves the caption empty and the
            // button is hidden below.
            info.Text.Text = string.Empty;


            switch (command)
            {
                case (MonkCommands.INFLUENCE2):
                case (MonkCommands.VOTE):
                {
                    // With no target chosen yet, the caption ends in "?".
                    if (target != null)
                        info.Text.Text = SK.Text("TOUCH_X_Target", "Target") + ": " + target.userName;
                    else
                        info.Text.Text = SK.Text("TOUCH_X_Target", "Target") + ": ?";
                    break;
                }
                case (MonkCommands.RESTORATION2):
                {
                    // Shows the plague level of the region that the destination village belongs
                    // to.
                    int plague = GameEngine.Instance.World.getParishPlague(GameEngine.Instance.World.getVillageRegion(to));
                    info.Text.Text = SK.Text("VillageMapPanel_Disease", "Disease") + ": " + plague.ToString();
                    break;
                }
            }


            if (info.Text.Text == string.Empty)
                info.Visible = false;
            else
                info.Visible = true;

            count.ShowCustom(numToSend.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());            

        }

        /// <summary>
        /// Returns the faith point cost as a per-command base value from local world data, adjusted
        /// for the destination and then multiplied by the number of monks. Commands not listed keep
        /// a cost of 0, and numMonks of 0 also gives 0. Example: an influence base of 10 sent to a
        /// county capital with 3 monks gives 10 × 2 × 3 = 60.
        /// </summary>
        public int getFaithCost(int from, int to, int command, int numMonks, ParishMember target)
        {
            int cost = 0;

            switch (command)
            {
                case (MonkCommands.BLESS2):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Blessings;
                    break;
                }
                case (MonkCommands.INQUISITION):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Inquisition;
                    break;
                }
                case (MonkCommands.ABSOLUTION):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Absolution;
                    break;
                }
                case (MonkCommands.EXCOMMUNICATE):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Excommunication;
                    break;
                }
                case (MonkCommands.INFLUENCE2):
                case (MonkCommands.VOTE):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Influence;
                    // Influence and voting cost double when the destination is a county capital.
                    if (GameEngine.Instance.World.isCountyCapital(to))
                        cost = cost * 2;
                    break;
                }
                case (MonkCommands.INTERDICTION2):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Interdicts;
                    
                    // Interdiction at a capital costs ten times the base and skips the rank
                    // adjustment. Elsewhere, the cost is adjusted by the target's rank only when a
                    // target is given.
                    if (GameEngine.Instance.World.isCapital(to))
                        cost = cost * 10;
                    else if (target != null)
                        cost = TradingCalcs.adjustInterdictionCostByTargetRank(cost, target.rank, GameEngine.Instance.World.SecondAgeWorld);

                    break;
                }
                case (MonkCommands.RESTORATION2):
                {
                    cost = GameEngine.Instance.LocalWorldData.MonkCommandPointsCost_Restoration;
                    break;
                }
            }

            cost = cost * numMonks;
            return cost;
        }

        #endregion

    }
}
