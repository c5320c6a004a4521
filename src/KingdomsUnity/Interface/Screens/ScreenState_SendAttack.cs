/*
 * Builds and runs the touch popup that launches an army from one village at another. The
 * constructor classifies both ends, decides whether razing is allowed and fixes the list of
 * selectable attack types. EnterState calls showPopup, which stops early when that list is null.
 * The chosen attackType is shared by every handler: changeAbility cycles it, increase and decrease
 * adjust the layout's pillage amount, and refresh recomputes honour cost, captain need and the
 * launch button after each change. sendAttack passes type and amount to CastleAttackerSetup and
 * returns to the world view.
 */
using System;
using System.Collections.Generic;
using Kingdoms;
using CommonTypes;
using UnityEngine;
using KingdomsUnity.Interface.TouchUIComponents;
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_SendAttack : ScreenState
    {
        /// <summary>
        /// Only CAPITAL is ever assigned; any other source keeps the default VILLAGE, which
        /// setAttackTypes handles as the general case.
        /// </summary>
        enum FromVillageType
        {
            VILLAGE,
            CAPITAL
        }

        /// <summary>
        /// The constructor's checks overwrite each other, so the last match wins: a capital that is
        /// also a special AI player becomes AIWORLDENEMY, and every special target ends in one of
        /// the three special kinds.
        /// </summary>
        enum ToVillageType
        {
            VILLAGE,
            CAPITAL,
            AIWORLDENEMY,
            TREASURECASTLE,
            ROYALTOWER,
            OTHERSPECIAL,
        }

        private TroopCount m_count;
        private int from;
        private int to;
        private FromVillageType fromType;
        private ToVillageType toType;
        /// <summary>
        /// Starts as an ordinary troop attack; changeAbility only moves it to members of
        /// attackTypes, and showPopup may force it for capital or special targets.
        /// </summary>
        private int attackType = CastlesCommon.ATTACK_TROOPS;
        private BattleHonourData m_battleHonourData;
        private int[] attackTypes;
        private ArmyPopupLayout layout;

        /// <summary>
        /// Stays null when no troops are placed, because showPopup then adds a placeholder button
        /// with no handler; every use checks for null.
        /// </summary>
        private CustomSelfDrawPanel.CSDButton launchButton;

        public ScreenState_SendAttack(int sourceVillageID, int targetVillageID, TroopCount count)
        {
            from = sourceVillageID;
            to = targetVillageID;

            if (GameEngine.Instance.World.isCapital(from))
                fromType = FromVillageType.CAPITAL;

            if (GameEngine.Instance.World.isCapital(to))
                toType = ToVillageType.CAPITAL;

            if (GameEngine.Instance.World.isSpecialAIPlayer(to))
                toType = ToVillageType.AIWORLDENEMY;

            if (GameEngine.Instance.World.isSpecial(to))
            {
                int type = GameEngine.Instance.World.getSpecial(to);
                if (SpecialVillageTypes.IS_TREASURE_CASTLE(type))
                    toType = ToVillageType.TREASURECASTLE;
                // A royal tower check still runs, so a royal tower overrides the treasure castle
                // type; any other special that is not a treasure castle ends up as OTHERSPECIAL.
                if (SpecialVillageTypes.IS_ROYAL_TOWER(type))
                    toType = ToVillageType.ROYALTOWER;
                else if (!SpecialVillageTypes.IS_TREASURE_CASTLE(type))
                    toType = ToVillageType.OTHERSPECIAL;
            }

            int userRank = GameEngine.Instance.World.getRank();

            m_count = count;
            m_battleHonourData = GameEngine.Instance.CastleAttackerSetup.m_battleHonourData;

            // Razing needs all of these: positive current honour; a target owned by a user (ID of
            // 0 or more), or a special AI player on AI worlds; a player rank of at least
            // RazeMinRank - 1; and on era worlds a defender rank of 8 or more. Example: with
            // RazeMinRank 10, a player of rank 9 passes the rank test.
            bool canRaze = false;
            if (GameEngine.Instance.World.getCurrentHonour() > 0)
            {
                if (GameEngine.Instance.World.getVillageUserID(targetVillageID) >= 0 ||
                    (GameEngine.Instance.LocalWorldData.AIWorld && GameEngine.Instance.World.isSpecialAIPlayer(targetVillageID)))
                {
                  if (userRank >= GameEngine.Instance.LocalWorldData.RazeMinRank-1)
                  {
                     if (!GameEngine.Instance.LocalWorldData.EraWorld)
                        canRaze = true;
                      else
                      {
                          if (m_battleHonourData.defenderRank < 8)
                              canRaze = false;
                          else
                              canRaze = true;
                      }
                  }
                }
            }

            attackTypes = setAttackTypes(canRaze);
        }

        /// <summary>
        /// Every non-null array starts with ATTACK_TROOPS, the initial attackType, so changeAbility
        /// can find the current type in it. Capital sources get at most troops plus type 12 against
        /// another capital. They get null against treasure castles and royal towers.
        /// </summary>
        private int[] setAttackTypes(bool canRaze)
        {
            if (fromType == FromVillageType.CAPITAL)
            {
                switch (toType)
                {
                    case ToVillageType.VILLAGE:
                        return new int[] { CastlesCommon.ATTACK_TROOPS };
                    case ToVillageType.CAPITAL:
                        return new int[] {CastlesCommon.ATTACK_TROOPS, 12};
                    case ToVillageType.AIWORLDENEMY:
                        return new int[] { CastlesCommon.ATTACK_TROOPS };
                    case ToVillageType.TREASURECASTLE:
                        return null;
                    case ToVillageType.ROYALTOWER:
                        return null;
                    case ToVillageType.OTHERSPECIAL:
                        return new int[] { CastlesCommon.ATTACK_TROOPS };
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            switch (toType)
            {
                case ToVillageType.VILLAGE:
                {
                        // Worked example for a plain village target: with pillaging research 2, no
                        // ransack research and no raze right, the list holds troops, conquer and
                        // the five pillage types, seven entries. Ransack and raze each append one
                        // more at the end.
                        List<int> attackTypes = new List<int>();

                        attackTypes.AddRange(new int[] {
                        CastlesCommon.ATTACK_TROOPS,
                        CastlesCommon.ATTACK_CONQUER,
                        });

                        if (GameEngine.Instance.World.UserResearchData.Research_Pillaging > 0)
                        {
                            attackTypes.AddRange(new int[]{
                        CastlesCommon.PILLAGE_1,
                        CastlesCommon.PILLAGE_2,
                        CastlesCommon.PILLAGE_3,
                        CastlesCommon.PILLAGE_4,
                        CastlesCommon.PILLAGE_5,
                        });
                        }
                        if (GameEngine.Instance.World.UserResearchData.Research_Ransack > 0)
                        {
                            attackTypes.Add(CastlesCommon.RANSACK);
                        }

                        if (canRaze)
                          attackTypes.Add(CastlesCommon.RAZE);

                        return attackTypes.ToArray();
                }
                case ToVillageType.CAPITAL:
                {
                    return new int[] {CastlesCommon.ATTACK_TROOPS};
                }
                case ToVillageType.TREASURECASTLE:
                return new int[] {CastlesCommon.ATTACK_TROOPS};

                case ToVillageType.AIWORLDENEMY:
                case ToVillageType.ROYALTOWER:
                return new int[] { CastlesCommon.ATTACK_TROOPS, CastlesCommon.ATTACK_CONQUER };

                case ToVillageType.OTHERSPECIAL:
                    return new int[] {CastlesCommon.ATTACK_TROOPS};

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            showPopup();
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
        }

        // Sets the pillage defaults to the max amount the user can pillage with their current pillage research level
        private void defaultPillageAmount()
        {
            // Requires layout to exist. Pillage and ransack amounts are looked up by the player's
            // research level. Type 12 keeps the current amount, and every other type resets it to
            // 0; that is the value sendAttack passes on unless increase or decrease change it.
            switch (attackType)
            {
                case CastlesCommon.PILLAGE_1:
                case CastlesCommon.PILLAGE_2:
                case CastlesCommon.PILLAGE_3:
                case CastlesCommon.PILLAGE_4:
                case CastlesCommon.PILLAGE_5:
                    layout.pillageAmount = ResearchData.pillageLevels[GameEngine.Instance.World.UserResearchData.Research_Pillaging];
                    break;

                case CastlesCommon.RANSACK:
                    layout.pillageAmount = ResearchData.ransackLevels[GameEngine.Instance.World.UserResearchData.Research_Ransack];
                    break;

                case 12:
                    break; // not relevant

                default:
                    layout.pillageAmount = 0;
                    break;
            }
        }

        private void showPopup()
        {
            // Nothing after this return runs, so layout and launchButton stay null for a target
            // that cannot be attacked from this source.
            if (attackTypes == null)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CantTargetFromHere", "Can't attack this target from here"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            TroopCount count = GameEngine.Instance.CastleAttackerSetup.getPlacedAttackers();
            layout = new ArmyPopupLayout(from, to, this.increase, this.decrease);
            
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, true);

            // With no troops placed, launchButton stays null, so the enable logic below and in
            // refresh is skipped.
            if (count.total == 0)
            {
                popup.AddButtonAlt(null, SK.Text("TOUCH_X_PlaceSomeTroops", "Place some troops"));
            }
            else
            {
                this.launchButton = popup.AddButton(this.sendAttack, SK.Text("ScoutPopup_Go", "Go"));
            }
			
			// force capital to capital attack
			if (GameEngine.Instance.World.isCapital(from) && GameEngine.Instance.World.isCapital(to))
			{
				attackType = 12;
			}
			else if (GameEngine.Instance.World.isSpecial(to))
			{
				attackType = CastlesCommon.ATTACK_TROOPS;
			}

            popup.AddCardButton(TouchPopup.SHOW_CARD_TROOPS);
            if (this.attackTypes.Length > 1)
            {
                popup.AddButtonAlt(this.changeAbility, SK.Text("TOUCH_X_ChangeAttackType", "Change attack type"));
            }

            // A cost of 0 always passes, even with negative honour. Conquer is also blocked when
            // canUserOwnMoreVillages is false. Unlike refresh, this first check ignores captains.
            int honourReq = this.honourCost();
            bool canAfford = honourReq <= GameEngine.Instance.World.getCurrentHonour() || honourReq == 0;
            bool tooManyVillages = this.attackType == CastlesCommon.ATTACK_CONQUER && !GameEngine.Instance.World.canUserOwnMoreVillages();
            if (this.launchButton != null)
                this.launchButton.Enabled = canAfford && !tooManyVillages;

            this.defaultPillageAmount();

            layout.honourReq = honourReq;
            layout.updateValues(from, to, count, this.attackType);
        }

        private void sendAttack()
        {
            // The third argument is always 0. The pillage amount is whatever defaultPillageAmount,
            // increase or decrease last left in the layout.
            GameEngine.Instance.CastleAttackerSetup.setupLaunchArmy(this.attackType, this.layout.pillageAmount, 0);
            GameEngine.Instance.CastleAttackerSetup.launchArmy();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
        }

        /// <summary>
        /// Capital sources and type 12 cost nothing. Otherwise the cost is the battle honour cost
        /// for the current type, plus a village purchase cost for conquer on non-standard rulesets.
        /// Example: if calcBattleHonourCost gives 100 and getVillageBuyHonourCost gives 50, conquer
        /// costs 150 and a troop attack 100. On a fourth age world with fewer than MostAge4Villages
        /// villages owned, conquer drops to 100.
        /// </summary>
        int honourCost()
        {
            if (GameEngine.Instance.World.isCapital(from) || this.attackType == 12)
            {
                return 0;
            }

            int baseHonour = 0;
            if (this.m_battleHonourData != null)
            {
                // Writes into the BattleHonourData shared with CastleAttackerSetup, which
                // therefore keeps the last type costed here.
                this.m_battleHonourData.attackType = attackType;
                baseHonour = CastlesCommon.calcBattleHonourCost(this.m_battleHonourData, GameEngine.Instance.LocalWorldData.Alternate_Ruleset, GameEngine.Instance.LocalWorldData.EraWorld);
            }

            // check for village purchase costs
            int buildHonour = 0;
            if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset != CastlesCommon.ALTERNATE_RULESET_STANDARD)
            {
                buildHonour = ResearchData.getVillageBuyHonourCost(GameEngine.Instance.World.numVillagesOwned());
                if (buildHonour > 0 && GameEngine.Instance.World.FourthAgeWorld)
                {
                    if (GameEngine.Instance.World.numVillagesOwned() < GameEngine.Instance.World.MostAge4Villages)
                    {
                        buildHonour = 0;
                    }
                }
            }

            int ownerHonour = 0;
            int razeHonour = 0;
            if (this.attackType == CastlesCommon.ATTACK_CONQUER)
                razeHonour = buildHonour;

            return baseHonour + ownerHonour + razeHonour;
        }

        /// <summary>
        /// Called after every type or amount change. Conquer and raze require one captain among the
        /// placed attackers, and that requirement also gates the launch button here.
        /// </summary>
        void refresh()
        {
            int honourCost = this.honourCost();
            int capsRequired = 0;

            if (this.attackType == CastlesCommon.ATTACK_CONQUER || this.attackType == CastlesCommon.RAZE)
                capsRequired = 1;

            TroopCount placedAttackers = GameEngine.Instance.CastleAttackerSetup.getPlacedAttackers();

            bool haveEnoughCaptains = capsRequired <= placedAttackers.captains;

            bool canAfford = honourCost <= GameEngine.Instance.World.getCurrentHonour() || honourCost == 0;
            bool tooManyVillages = this.attackType == CastlesCommon.ATTACK_CONQUER && !GameEngine.Instance.World.canUserOwnMoreVillages();
            if (this.launchButton != null)
                this.launchButton.Enabled = canAfford && !tooManyVillages && haveEnoughCaptains;

            layout.honourReq = honourCost;
            layout.captainsReq = capsRequired;
            // Shows the troop count given to the constructor, not the placed attackers read above.
            layout.updateValues(from, to, this.m_count, this.attackType);
        }

        /// <summary>
        /// Steps to the next entry and wraps. Example with [TROOPS, CONQUER, PILLAGE_1]: CONQUER
        /// becomes PILLAGE_1, and PILLAGE_1 becomes TROOPS. If the current type is not in the list,
        /// it stays unchanged, but the pillage default and refresh still run.
        /// </summary>
        private void changeAbility()
        {

            if (this.attackTypes.Length == 1)
            {
                return;
            }

            for (int i = 0; i < this.attackTypes.Length; i++)
            {
                if (this.attackType == this.attackTypes[i])
                {
                    if (i == this.attackTypes.Length - 1)
                    {
                        this.attackType = this.attackTypes[0];
                    }
                    else
                    {
                        this.attackType = this.attackTypes[i + 1];
                    }

                    break;
                }
            }

            this.defaultPillageAmount();
            this.refresh();
        }

        /// <summary>
        /// Types accepted by isPillage move in steps of 5 up to 90; others move in steps of 1 up to
        /// 8. Example: 88 becomes 90, and 7 becomes 8.
        /// </summary>
        private void increase()
        {
            if (CastlesCommon.isPillage(this.attackType))
            {
                layout.pillageAmount = Math.Min(90, layout.pillageAmount + 5);
            }
            else
            {
                layout.pillageAmount = Math.Min(8, layout.pillageAmount + 1);
            }

            this.refresh();
        }

        /// <summary>
        /// The floors are 5 for pillage types and 1 otherwise. Example: a pillage amount of 7 drops
        /// to 5, and a non-pillage amount of 0 left by defaultPillageAmount rises to 1.
        /// </summary>
        private void decrease()
        {
            if (CastlesCommon.isPillage(this.attackType))
            {
                layout.pillageAmount = Math.Max(5, layout.pillageAmount - 5);
            }
            else
            {
                layout.pillageAmount = Math.Max(1, layout.pillageAmount - 1);
            }

            this.refresh();
        }

        /// <summary>
        /// Undoes EnterState by hiding the popup, clearing the input flag and hiding the
        /// background.
        /// </summary>
        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }

    }
}
