/*
 * Builds the touch popup that confirms an army attack. It shows a title, a horizontal journey
 * indicator between the two villages, and a row of cost and attack-type widgets beneath them. The
 * constructor lays out the fixed parts once and then calls layoutButtons, which clears the row and
 * rebuilds it from the current attack type and the public requirement fields. updateValues is the
 * entry point for each change: it stores the attack type and captain count, rebuilds the row, then
 * recomputes travel time for the journey indicator. pillageAmount, honourReq and captainsReq are
 * read during that rebuild, so they must be set before updateValues is called.
 */
using System;
using System.Drawing;
using UnityEngine;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using SK = CommonTypes.SK;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CSDLabel = Kingdoms.CustomSelfDrawPanel.CSDLabel;
using CSDButton = Kingdoms.CustomSelfDrawPanel.CSDButton;
using CSDTrackBar = Kingdoms.CustomSelfDrawPanel.CSDTrackBar;
using CSD_Text_Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class ArmyPopupLayout : CSDControl
    {
        CSDLabel title;
        /// <summary>
        /// Recreated on every layoutButtons call; captainCost and villageCount are only replaced
        /// when their condition holds, so they can still reference controls from an earlier layout.
        /// </summary>
        TouchResourceCircle honourCost, captainCost, villageCount;
        JourneyIndicator journey;
        CSDButton attackTypeIndicator;
        CSDControl buttonsMount;
        CSDLabel sliderValueLabel;
        CSDTrackBar slider;

        /// <summary>
        /// Stays 0 until updateValues runs, so the constructor's first layout is built for whatever
        /// attack type 0 is.
        /// </summary>
        int m_attackType;

        int fromVillage;
        int toVillage;
        /// <summary>
        /// Only changes the ATTACK_TYPE_ATTACK label, which reads "Vandalise" when true and
        /// "Attack" when false.
        /// </summary>
        bool pvp;

        /// <summary>
        /// Shown as a percentage for pillage types and as a building count for ransack; the
        /// gold-raid slider overwrites it.
        /// </summary>
        public int pillageAmount = 0;
        public int honourReq = 0;
        public int captainsReq = 0;
        int captainsPlaced = 0;

        /// <summary>
        /// Bounds of the gold-raid slider, in percent of gold; the slider starts at the maximum.
        /// </summary>
        static readonly int GOLDRAID_MIN_PERCENTAGE = 1;
        static readonly int GOLDRAID_MAX_PERCENTAGE = 50;

        /// <summary>
        /// Kept so that layoutButtons can attach them to the new plus and minus buttons it creates
        /// on each rebuild.
        /// </summary>
        CSD_ClickDelegate increasePillage;
        CSD_ClickDelegate decreasePillage;

        TouchSmallButton plus;
        TouchSmallButton minus;

        public ArmyPopupLayout(int from, int to, CSD_ClickDelegate increase, CSD_ClickDelegate decrease)
        {
            fromVillage = from;
            toVillage = to;

            // Example: a special target that is not a capital gives false; an ordinary village or
            // any capital gives true.
            pvp = !GameEngine.Instance.World.isSpecial(toVillage) || GameEngine.Instance.World.isCapital(toVillage);
            increasePillage = increase;
            decreasePillage = decrease;

            title = CSDLabel.ButtonText();
            title.Color = AssetLoader.styleManager.DarkTextColor();
            title.Alignment = CSD_Text_Alignment.TOP_LEFT;
            title.Width = InterfaceMgr.minButtonSize.Width * 9;
            title.Text = SK.Text("LaunchAttackPopup_Confirm_Attack", "Confirm Attack");
            title.Height = title.TextSize.Height;
            addControl(title);

            Width = InterfaceMgr.minButtonSize.Width * 10;

            journey = new JourneyIndicator(from, to, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 8);
            addControl(journey);
            // Placed one padding below the title; buttonsMount is positioned relative to the
            // journey's bottom edge.
            journey.centerHorizontally(title.Rectangle.Bottom + InterfaceMgr.padding);

            // Created once and reused; layoutButtons empties and refills it instead of replacing
            // it.
            buttonsMount = new CSDControl();
            layoutButtons();

            // Computed only here, so later rebuilds from updateValues do not change the popup's
            // height.
            Height = buttonsMount.Rectangle.Bottom;
        }

        /// <summary>
        /// Lays controls out left to right in this order: minus, honour, captains, villages, attack
        /// type, plus. Each control goes at the current buttonsMount.Width plus padding, and Width
        /// is then extended to that control's right edge, so Width always marks the end of the row
        /// built so far.
        /// </summary>
        private void layoutButtons()
        {

            // Without clearing, every updateValues call would stack a new row of controls on top
            // of the previous one.
            buttonsMount.clearControls();

            // Resetting to 0 restarts the running x position used to place each control.
            buttonsMount.Width = 0;

            // Pillage and ransack types get plus and minus buttons on either side of the row.
            bool plusMinusLayout = m_attackType == CastlesCommon.ATTACK_TYPE_PILLAGE_ARMOURY ||
                m_attackType == CastlesCommon.ATTACK_TYPE_PILLAGE_BARRACKS ||
                m_attackType == CastlesCommon.ATTACK_TYPE_PILLAGE_WAREHOUSE ||
                m_attackType == CastlesCommon.ATTACK_TYPE_PILLAGE_ADMIN_BLOCK ||
                m_attackType == CastlesCommon.ATTACK_TYPE_PILLAGE_VILLAGE ||
                m_attackType == CastlesCommon.ATTACK_TYPE_RANSACK;

            if (plusMinusLayout)
            {

                minus = new TouchSmallButton(GFXLibrary.TouchMinus, SK.Text("GENERIC_Remove", "Remove"));
                minus.setClickDelegate(decreasePillage);
                minus.Position = new System.Drawing.Point(0, 0);
                buttonsMount.addControl(minus);

                buttonsMount.Width = minus.Rectangle.Right;
            }

            honourCost = new TouchResourceCircle(GameResource.HONOUR);
            honourCost.Position = new System.Drawing.Point(buttonsMount.Width + InterfaceMgr.padding, 0);
            buttonsMount.addControl(honourCost);
            buttonsMount.Width = honourCost.Rectangle.Right;
            // Always added and counted in the row width even when hidden, so the slot stays the
            // same whether or not honour is required.
            honourCost.Visible = honourReq > 0;

            if (captainsReq > 0)
            {
                captainCost = new TouchResourceCircle(GameResource.CAPTAINS);
                // Example: 2 placed of 3 required shows "2/3" in the cancel colour; 3 of 3 shows
                // in the default colour.
                if (captainsPlaced >= captainsReq)
                {
                    captainCost.ShowCustom(captainsPlaced + "/" + captainsReq);
                }
                else
                {
                    captainCost.ShowCustom(captainsPlaced + "/" + captainsReq, AssetLoader.styleManager.ButtonCancelColor());
                }
                captainCost.Position = new System.Drawing.Point(buttonsMount.Width + InterfaceMgr.padding, 0);
                buttonsMount.addControl(captainCost);
                buttonsMount.Width = captainCost.Rectangle.Right;
            }

            if (m_attackType == CastlesCommon.ATTACK_TYPE_CONQUER)
            {
                villageCount = new TouchResourceCircle(GameResource.VILLAGES);
                villageCount.ShowResources();
                villageCount.Position = new System.Drawing.Point(buttonsMount.Width + InterfaceMgr.padding, 0);
                buttonsMount.addControl(villageCount);
                buttonsMount.Width = villageCount.Rectangle.Right;
            }

            attackTypeIndicator = new CSDButton();
            // getAttackIcon returns null for unknown types, and the vandalise icon is used in that
            // case.
            attackTypeIndicator.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, getAttackIcon(m_attackType) ?? GFXLibrary.TouchVandalise);
            attackTypeIndicator.Text.Text = getAttackName(m_attackType, pvp);

            // The "\n\r" breaks put the amount on a second line under the attack name.
            if (CastlesCommon.isPillage(m_attackType))
            {
                attackTypeIndicator.Text.Text += "\n\r" + pillageAmount + " % ";
            }

            if (m_attackType == CastlesCommon.ATTACK_TYPE_RANSACK)
            {
                attackTypeIndicator.Text.Text += "\n\r" + SK.Text("Stats_Buildings_Destroyed", "Buildings Destroyed") + ": " + pillageAmount;
            }

            attackTypeIndicator.Position = new System.Drawing.Point(buttonsMount.Width + InterfaceMgr.padding, 0);
            buttonsMount.addControl(attackTypeIndicator);
            buttonsMount.Width = attackTypeIndicator.Rectangle.Right;

            // The gold-raid slider appears only when both villages are capitals. The slider and
            // its label sit to the left of the attack indicator and are not added to the running
            // width.
            if (GameEngine.Instance.World.isCapital(fromVillage) && GameEngine.Instance.World.isCapital(toVillage) && m_attackType == CastlesCommon.ATTACK_TYPE_GOLD_RAID)
            {
                sliderValueLabel = CSDLabel.BodyText();
                // Sizing the label around the maximum, "50%", gives it room for the widest value
                // the slider can reach.
                sliderValueLabel.Text = GOLDRAID_MAX_PERCENTAGE + "%";
                sliderValueLabel.fitContents();
                sliderValueLabel.Position = new System.Drawing.Point(attackTypeIndicator.Rectangle.Left - sliderValueLabel.Width,
                    attackTypeIndicator.Rectangle.Top + (int)(attackTypeIndicator.Height / 2) - sliderValueLabel.Height / 2);
                sliderValueLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;

                buttonsMount.addControl(sliderValueLabel);

                slider = new CSDTrackBar();
                slider.Create(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height);
                slider.Min = GOLDRAID_MIN_PERCENTAGE;
                slider.StepValue = 1;
                slider.Max = GOLDRAID_MAX_PERCENTAGE;
                slider.Value = GOLDRAID_MAX_PERCENTAGE;
                slider.setValueChangeDelegate(this.onHandleDragged);
                slider.Position = new System.Drawing.Point(sliderValueLabel.Rectangle.Left - slider.Width, attackTypeIndicator.Rectangle.Top);
                slider.SetTabIcon(GFXLibrary.GameResourceImage(GameResource.GOLD));

                buttonsMount.addControl(slider);

                // Each rebuild resets pillageAmount to 50, so an earlier drag is lost when
                // updateValues runs again.
                pillageAmount = slider.Value;
            }

            if (plusMinusLayout)
            {
                plus = new TouchSmallButton(GFXLibrary.TouchPlus, SK.Text("MailScreen_Add", "Add"));
                plus.setClickDelegate(increasePillage);
                plus.Position = new System.Drawing.Point(buttonsMount.Width + InterfaceMgr.padding, 0);
                buttonsMount.addControl(plus);
                buttonsMount.Width = plus.Rectangle.Right;
            }

            buttonsMount.Height = attackTypeIndicator.Rectangle.Bottom;
            // Vertical position is two paddings below the journey; the horizontal position is then
            // replaced by centerHorizontally.
            buttonsMount.Position = new System.Drawing.Point(journey.Width / 2 - buttonsMount.Width / 2, journey.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding);
            addControl(buttonsMount);
            buttonsMount.centerHorizontally();
        }

        /// <summary>
        /// Returns null for any command not listed, which the caller replaces with a default icon.
        /// </summary>
        private BaseImage getAttackIcon(int command)
        {
            switch (command)
            {
                case CastlesCommon.ATTACK_TYPE_ATTACK:
                    return GFXLibrary.TouchVandalise;
                case CastlesCommon.ATTACK_TYPE_PILLAGE_VILLAGE:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_ADMIN_BLOCK:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_WAREHOUSE:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_BARRACKS:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_ARMOURY:
                    return GFXLibrary.send_army_buttons[5];
                case CastlesCommon.ATTACK_TYPE_RANSACK:
                    return GFXLibrary.TouchRansack;
                case CastlesCommon.ATTACK_TYPE_RAZE:
                    return GFXLibrary.TouchRaze;
                case CastlesCommon.ATTACK_TYPE_CONQUER:
                    return GFXLibrary.TouchCapture;
                case CastlesCommon.ATTACK_TYPE_GOLD_RAID:
                    return GFXLibrary.com_64_money_DS;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rebuilds the row before computing the journey time, so the honour circle set below is
        /// the one just created.
        /// </summary>
        public void updateValues(int from, int to, TroopCount count, int command)
        {
            m_attackType = command;
            captainsPlaced = count.captains;
            layoutButtons();

            WorldData wd = GameEngine.Instance.LocalWorldData;

            // Raw distance is scaled by a speed factor that depends on the source and the troops
            // sent; the first matching branch wins.
            double distance = GameEngine.Instance.World.getDistance(from, to);

            if (GameEngine.Instance.World.isCapital(from))
            {
                double rate = GameEngine.Instance.CastleAttackerSetup.CapitalAttackRate;
                // A capital attack rate of 0 is treated as 1, so the time does not collapse to
                // zero.
                if (rate == 0) rate = 1;
                distance *= (wd.armyMoveSpeed * wd.gamePlaySpeed * rate);
            }
            else if (GameEngine.Instance.CastleAttackerSetup.containsCaptain())
            {
                // The captain time factor is looked up by the current village's Courtiers research
                // level.
                distance *= (wd.CaptainsMoveSpeed * wd.gamePlaySpeed * ResearchData.CaptainTimes[GameEngine.Instance.World.GetResearchDataForCurrentVillage().Research_Courtiers]);
            }
            else
            {
                // The army time factor is looked up by the current village's ForcedMarch research
                // level.
                distance *= (wd.armyMoveSpeed * wd.gamePlaySpeed * ResearchData.ArmyTimes[GameEngine.Instance.World.GetResearchDataForCurrentVillage().Research_ForcedMarch]);
            }

            // The card speed multiplier is applied after the research factors, and the island
            // adjustment comes last.
            double time = distance * CardTypes.getArmySpeed(GameEngine.Instance.cardsManager.UserCardData);
            time = GameEngine.Instance.World.adjustIfIslandTravel(time, from, to);

            if (honourReq > 0)
            {
                honourCost.Visible = true;
                // The requirement is passed as a negative number to show it as a cost.
                honourCost.ShowRequirement(-honourReq);
            }
            else
            {
                honourCost.Visible = false;
            }

            journey.SetTime(time);
        }

        /// <summary>
        /// Slider value-change callback; keeps pillageAmount and the percentage label in step with
        /// the handle.
        /// </summary>
        void onHandleDragged()
        {
            pillageAmount = slider.Value;
            sliderValueLabel.Text = pillageAmount + "%";
        }

        /// <summary>
        /// Unlisted commands fall through to the literal "Command".
        /// </summary>
        private string getAttackName(int command, bool pvp)
        {
            switch (command)
            {
                case CastlesCommon.ATTACK_TYPE_ATTACK: return pvp ? SK.Text("LaunchAttackPopup_Vandalise", "Vandalise") : SK.Text("GENERIC_Attack", "Attack");
                case CastlesCommon.ATTACK_TYPE_PILLAGE_VILLAGE: return SK.Text("GENERIC_Pillage", "Pillage") + " " + VillageBuildingsData.getBuildingName((int)BuildingTypes.TOWN_HALL);
                case CastlesCommon.ATTACK_TYPE_PILLAGE_ARMOURY: return SK.Text("GENERIC_Pillage", "Pillage") + " " + SK.Text("BuildingTypes_Armoury", "Armoury");
                case CastlesCommon.ATTACK_TYPE_PILLAGE_BARRACKS: return SK.Text("GENERIC_Pillage", "Pillage") + " " + VillageBuildingsData.getBuildingName((int)BuildingTypes.BARRACKS);
                case CastlesCommon.ATTACK_TYPE_PILLAGE_WAREHOUSE: return SK.Text("GENERIC_Pillage", "Pillage") + " " + VillageBuildingsData.getBuildingName((int)BuildingTypes.WAREHOUSE);
                case CastlesCommon.ATTACK_TYPE_PILLAGE_ADMIN_BLOCK: return SK.Text("GENERIC_Pillage", "Pillage") + " " + VillageBuildingsData.getBuildingName((int)BuildingTypes.ADMIN_BUILDING);
                case CastlesCommon.ATTACK_TYPE_RANSACK: return SK.Text("GENERIC_Ransack", "Ransack");
                case CastlesCommon.ATTACK_TYPE_RAZE: return SK.Text("GENERIC_Raze", "Raze");
                case CastlesCommon.ATTACK_TYPE_CONQUER: return SK.Text("GENERIC_Capture", "Capture");
                case CastlesCommon.ATTACK_TYPE_GOLD_RAID: return SK.Text("GENERIC_Gold_Raid", "Gold Raid");
            }

            return "Command";
        }

        /// <summary>
        /// Returns tooltip text for a command, picking the wording from the target's special type;
        /// returns an empty string for unlisted commands.
        /// </summary>
        private string getAttackDescription(int command, int target)
        {
            int special = GameEngine.Instance.World.getSpecial(target);

            switch (command)
            {
                case CastlesCommon.ATTACK_TYPE_ATTACK:
                    return SpecialVillageTypes.IS_TREASURE_CASTLE(special) ? SK.Text("LaunchAttackPopup_Attack_tooltip_treasure_castle", "Attack a Treasure Castle.") :
                        SK.Text("LaunchAttackPopup_Attack_tooltip", "Attack an enemy castle.");

                case CastlesCommon.ATTACK_TYPE_PILLAGE_ADMIN_BLOCK:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_ARMOURY:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_BARRACKS:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_VILLAGE:
                case CastlesCommon.ATTACK_TYPE_PILLAGE_WAREHOUSE:
                    return SK.Text("LaunchAttackPopup_Pillage_tooltip", "Steal resources from an enemy.");

                case CastlesCommon.ATTACK_TYPE_RANSACK:
                    return SK.Text("LaunchAttackPopup_Ransack_tooltip", "Destroy enemy village buildings.");

                case CastlesCommon.ATTACK_TYPE_RAZE:
                    return SK.Text("LaunchAttackPopup_Raze_tooltip", "Completely destroy target.");

                case CastlesCommon.ATTACK_TYPE_CONQUER:
                    return SpecialVillageTypes.IS_ROYAL_TOWER(special) ? SK.Text("LaunchAttackPopup_Capture_tooltip_RT", "Capture Royal Tower.") :
                        SK.Text("LaunchAttackPopup_Capture_tooltip", "Captures enemy village.");
                case CastlesCommon.ATTACK_TYPE_GOLD_RAID:
                    return SK.Text("LaunchAttackPopup_Goldraid_tooltip", "Steals gold from capital.");
            }

            return String.Empty;
        }
    }
}
