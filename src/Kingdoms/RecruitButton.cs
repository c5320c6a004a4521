/*
 * Builds one recruitment tile for a unit id in the barracks menu. It asks Barracks for the unit's
 * limits, lock state and costs, folds them into a single Barracks.ErrorType, and that value picks
 * which bottom button appears. The constructor reads shared state from GameEngine.Instance and
 * InterfaceMgr.Instance and needs the village, castle and research data to exist; otherwise it
 * returns with only the tile size set. Recruit buttons call the callback passed in and the delete
 * icon calls disband, each naming its target through its Data value. getName and leaderName supply
 * label text, and doTechRequirementsVillage holds per-unit research checks that add requirement
 * rows through the same tile helpers.
 */
using System;
using System.Drawing;
using System.Linq;
using AssetLoading;
using CommonTypes;
using KingdomsUnity;
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
	internal class RecruitButton : MenuTile
	{
		/// <summary>
		/// callback handles recruiting, disband handles the delete icon, and sprite becomes the
		/// tile's circular portrait.
		/// </summary>
		public RecruitButton(int unit_id, Barracks barracks, AssetLoading.BaseImage sprite, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate callback, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate disband)
		{
			// Size is set first so that Width is valid when the delete icon is later placed
			// against the right edge; 360 by TILEHEIGHT, scaled by UIScale.
			changeSize(new System.Drawing.Size(360 * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));
			// max_count is how many can be recruited now; it gates can_recruit and decides which
			// extra quantity buttons appear.
			int max_count = barracks.GetMax(unit_id);
			Barracks.ErrorType errortype = Barracks.ErrorType.OK;
			VillageMap village_map = GameEngine.Instance.Village;
			CastleMap castle_map = GameEngine.Instance.Castle;
			// If any of these is null, construction stops here, leaving a sized tile with no
			// frame, labels or buttons.
			if (village_map == null || castle_map == null || GameEngine.Instance.World.userResearchData == null)
				return;
			bool can_recruit = false;
			bool unlocked = true;
			bool capitalVillage = InterfaceMgr.Instance.isSelectedVillageACapital();
			// Free village unit capacity, e.g. capacity 50 with 48 in use leaves 2; zero or less
			// later forces NO_UNITSPACE.
			int unit_space_left = GameEngine.Instance.LocalWorldData.Village_UnitCapacity - GameEngine.Instance.Village.calcUnitUsages();
			int army_space_left = barracks.GetRemainingArmySpace();
			// Ids up to 4 are checked with canRecruitUnit and larger ids with canRecruitTroop; in
			// both cases max_count must also be positive.
			if (unit_id <= 4)
				can_recruit = barracks.canRecruitUnit(unit_id) && max_count > 0;
			else
				can_recruit = barracks.canRecruitTroop(unit_id) && max_count > 0;
			// checkUnit reports whether the unit is unlocked and may write its own code into
			// errortype; the branch below then reads barracks.techRequired and
			// barracks.buildingRequired.
			unlocked = barracks.checkUnit(unit_id, ref errortype);
			var requirements = barracks.GetRequirements(unit_id);
			if (!unlocked)
			{
				// A required tech takes priority over a required building; if neither is set, the
				// error from checkUnit stands.
				if (barracks.techRequired != null)
				{
					addTechRequirement(barracks.techRequired, goToResearchScreen);
					errortype = Barracks.ErrorType.NOT_RESEARCHED;
				}
				else if (barracks.buildingRequired > 0)
				{
					addBuildingRequirement(barracks.buildingRequired, InterfaceMgr.Instance.isSelectedVillageACapital());
					errortype = Barracks.ErrorType.BUILDING_REQUIRED;
				}
			}
			else
			{
				// For an unlocked unit, errors are layered in order, and each later check can
				// replace an earlier one: recruit failure, gold shortfall, unit space, then army
				// space.
				if (!can_recruit)
				{
					KingdomsUnity.GameWorld.VillagersTracker villager = new KingdomsUnity.GameWorld.VillagersTracker();
					villager.Update();
					// Having no idle villagers outside a capital is reported as VILLAGERS_NEEDED;
					// every other failure to recruit counts as a resource shortage.
					if (villager.GetValue() == 0 && !capitalVillage)
						errortype = Barracks.ErrorType.VILLAGERS_NEEDED;
					else
						errortype = Barracks.ErrorType.RESOURCES_NEEDED;
				}
				if (requirements.ContainsKey(GameResource.GOLD))
				{
					KingdomsUnity.GameWorld.GoldTracker gold = new KingdomsUnity.GameWorld.GoldTracker();
					gold.Update();
					// A gold shortfall becomes RESOURCES_NEEDED only when no villager, market or
					// leader error is already set, so those more specific errors stay.
					if (requirements[GameResource.GOLD] > gold.GetValue() && errortype != Barracks.ErrorType.VILLAGERS_NEEDED && 
						errortype != Barracks.ErrorType.MARKET_NEEDED && errortype != Barracks.ErrorType.NOT_LEADER)
						errortype = Barracks.ErrorType.RESOURCES_NEEDED;
				}

				// Space checks override resource errors but not market or leader ones. Army space
				// is checked last, so when both are full, NO_ARMYSPACE is shown.
				if (unit_space_left <= 0 && errortype != Barracks.ErrorType.MARKET_NEEDED && errortype != Barracks.ErrorType.NOT_LEADER)
					errortype = Barracks.ErrorType.NO_UNITSPACE;
				if (army_space_left <= 0 && errortype != Barracks.ErrorType.MARKET_NEEDED && errortype != Barracks.ErrorType.NOT_LEADER)
					errortype = Barracks.ErrorType.NO_ARMYSPACE;
			}

			CircleFrame CF = addCircleFrame();

			CircleFramePage page = new CircleFramePage(sprite, InterfaceMgr.CardArtSize);
			CF.addPage(page);

			CircleTextOverlay CTO1 = new CircleTextOverlay();
			// Centres the count overlay on the portrait page.
			CTO1.Position = new Point((page.Width / 2) - (CTO1.Width / 2), (page.Height / 2) - (CTO1.Height / 2));
			page.addControl(CTO1);

			int current_count = barracks.GetCount(unit_id);
			int cap = barracks.GetCap(unit_id);
			// A positive cap shows count/cap and, once reached, overrides every earlier error;
			// e.g. 10 with cap 10 shows "10/10" and Max Reached. Without a cap, only the current
			// count is shown.
			if (cap > 0)
			{
				if (current_count >= cap)
				{
					errortype = Barracks.ErrorType.CAP_REACHED;
				}
				CTO1.Text = current_count + "/" + cap;
			}
			else
				CTO1.Text = "" + current_count;


			this.tileName.Text = getName(unit_id);
			this.tileName.Color = AssetLoader.styleManager.LightTextColor();

			// Cost rows are listed only for unlocked units; locked ones show the tech or building
			// requirement added earlier instead.
			if (unlocked)
				addRequirementDisplay(requirements);

			// Delete icon in the top-right corner, inset by padding. It passes the unit id to
			// disband and is disabled when none are held.
			CustomSelfDrawPanel.CSDButton btn1 = new CustomSelfDrawPanel.CSDButton();
			btn1.ImageNorm = GFXLibrary.TouchDelete;
			btn1.Size = InterfaceMgr.IconSize;
			btn1.Data = unit_id;
			btn1.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			btn1.Enabled = current_count > 0;
			btn1.setClickDelegate(disband);

			btn1.Position = new Point(Width - InterfaceMgr.IconSize.Width - InterfaceMgr.padding, InterfaceMgr.padding);

			addControl(btn1);
			// The border is dark by default; only the recruitable default case below switches it
			// to the light tint.
			setBorderColour(AssetLoader.styleManager.DarkTextColor());
			CustomSelfDrawPanel.CSDButton btn;

			// Each error shows a label-only button from addGenericButtonAlt with no action, except
			// NOT_RESEARCHED, whose button opens the research screen.
			switch (errortype)
			{
			case Barracks.ErrorType.CAP_REACHED:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_MaxReached", "Max Reached"), null);
				break;
			case Barracks.ErrorType.BUILDING_REQUIRED:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_BuildingRequired", "Building required"), null);
				break;
			case Barracks.ErrorType.NOT_RESEARCHED:
			    {
			        // The research type is captured into req so the click handler looks up its tab
			        // from that value when pressed.
			        int req = barracks.techRequired.type;
			        btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_ResearchRequired", "Research required"), () =>
			        {
			            // Picks the research tab from the layout list that holds the type:
			            // industry 0, military 1, farming 2, anything else 3. E.g. a type found
			            // only in militaryResearchLayout opens tab 1.
			            int tab;
                        
			            if (ResearchData.industryResearchLayout.Contains(req))
			                tab = 0;
			            else if (ResearchData.militaryResearchLayout.Contains(req))
			                tab = 1;
                        else if (ResearchData.farmingResearchLayout.Contains(req))
                            tab = 2;
                        else
                            tab = 3;

                        InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Research(tab));
			        });
			    } break;
			case Barracks.ErrorType.NO_ARMYSPACE:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_NoArmySpace", "No Army Space"), null);
				break;
			case Barracks.ErrorType.NO_UNITSPACE:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_NoUnitSpace", "No Unit Space"), null);
				break;
			case Barracks.ErrorType.RESOURCES_NEEDED:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_ResourcesRequired", "Resources Required"), null);
				break;
			case Barracks.ErrorType.VILLAGERS_NEEDED:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_VillagesRequired", "Idle Villagers Required"), null);
				break;
			case Barracks.ErrorType.MARKET_NEEDED:
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_MarketRequired", "Market Required"), null);
				break;
			case Barracks.ErrorType.NOT_LEADER:
				// The label names the title this capital requires, chosen by leaderName from the
				// selected village.
				btn = addGenericButtonAlt(CommonTypes.SK.Text("Touch_MustBe", "Must be") + " " + leaderName(InterfaceMgr.Instance.OwnSelectedVillage), null);
				break;
			// No error: a "1" recruit button, plus a light border that marks the tile as
			// available.
			default:
				btn = addGenericButton("1", callback);
				setBorderColour(AssetLoader.styleManager.LightTintColor());
				//for troops, show the additional recruit buttons

				if (unit_id > 4)
				{
					// Extra quantity buttons encode the amount in Data as unit_id + 1000 * amount;
					// e.g. unit 72 with max 12 gets "5" carrying 5072 and "12" carrying 12072. The
					// "5" button needs more than 5 available, the max button more than 1.
					if (max_count > 5)
					{
						addGenericButton("5", callback).Data = unit_id + 5000;
					}
					if (max_count > 1)
					{
						addGenericButton(max_count.ToString(), callback).Data = unit_id + 1000 * max_count;
					}
				}
				break;
			}

			// Only the main button gets the bare unit id; the extra quantity buttons keep their
			// encoded values.
			btn.Data = unit_id;
		}

		/// <summary>
		/// Opens research tab 1, the index the button handler above uses for military research; it
		/// is the click action given to addTechRequirement rows.
		/// </summary>
		void goToResearchScreen()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Research(1));
		}

		/// <summary>
		/// Ids 1, 4 and 2 get localized Monk, Scout and Merchant labels; every other id is named by
		/// CastlesCommon.getPieceName.
		/// </summary>
		private string getName(int unit_id)
		{
			if (unit_id == 1)
				return SK.Text("PersonInfoPanel_Monk", "Monk");
			if (unit_id == 4)
				return SK.Text("GENERIC_Scout", "Scout");
			if (unit_id == 2)
                return SK.Text("TOOLTIP_CARD_EFFECT_EXPLANATION_CARDTYPE_MERCENARIES_MERCHANTS_SMALL", "Merchant");
            else
                return CastlesCommon.getPieceName(unit_id);
                
		}

        /// <summary>
        /// Checks region, county, province and country capital in that order and returns the first
        /// matching title; a village that is none of these gets the fixed string "leader".
        /// </summary>
        private string leaderName(int capitalVillageID)
        {
            if (GameEngine.Instance.World.isRegionCapital(capitalVillageID))
                return SK.Text("ParishWallPanel_Steward", "Steward");

            if (GameEngine.Instance.World.isCountyCapital(capitalVillageID))
                return SK.Text("ParishWallPanel_Sheriff", "Sheriff");

            if (GameEngine.Instance.World.isProvinceCapital(capitalVillageID))
                return SK.Text("ParishWallPanel_Governor", "Governor");

            if (GameEngine.Instance.World.isCountryCapital(capitalVillageID))
                return SK.Text("ParishWallPanel_King", "King");

            return "leader";
        }

		/// <summary>
		/// Applies per-unit research checks and reports through the ref parameters. A capital whose
		/// player isn't its elected leader gets NOT_LEADER and skips the monk check. The remaining
		/// checks are independent ifs, so when several match, the last one sets errorType and each
		/// adds its own requirement row.
		/// </summary>
		private void doTechRequirementsVillage(int unit_id, int maxMonks, int maxTraders, int maxScouts, ref Barracks.ErrorType errorType, ref bool unlocked)
		{
			string text = string.Empty;

			if (InterfaceMgr.Instance.isSelectedVillageACapital() && !InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage())
			{
				errorType = Barracks.ErrorType.NOT_LEADER;
			}
			else if (unit_id == 1 && maxMonks == 0)
			{
				unlocked = false;
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				text = SK.Text("TOOLTIPS_UNITS_MONKS_NOT_RESEARCHED", "To recruit Monks you must be Rank 8 and research 'Ordination'.");
				addTechRequirement(new Research(52, 1), goToResearchScreen);
			}
			// Merchants get a research requirement while branch 34 is closed; once it is open,
			// they get a market building requirement with MARKET_NEEDED instead.
			if (unit_id == 2 && maxTraders == 0)
			{
				unlocked = false;
				text = SK.Text("TOOLTIPS_UNITS_MERCHANTS_NOT_RESEARCHED", "To recruit Merchants you must be Rank 5, research 'Merchant Guilds' and build a Market.");
                if (!GameEngine.Instance.World.UserResearchData.isResearchBranchOpen(34))
                {
                    errorType = Barracks.ErrorType.NOT_RESEARCHED;
                    addTechRequirement(new Research(34, 1), goToResearchScreen);
                }
                else
                {
                    errorType = Barracks.ErrorType.MARKET_NEEDED;
                    addBuildingRequirement(78, false);
                }
            }
			if (unit_id == 4 && maxScouts == 0)
			{
				unlocked = false;
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				text = SK.Text("TOOLTIPS_UNITS_SCOUTS_NOT_RESEARCHED", "To recruit Scouts you must research 'Scouts'.");
				addTechRequirement(new Research(75, 1), goToResearchScreen);
			}

			// Each troop check compares its UserResearchData level with zero; a zero level locks
			// the unit and adds the matching research row.
			if (unit_id == 70 && GameEngine.Instance.World.UserResearchData.Research_Conscription == 0)
			{
				unlocked = false;
				text = String.Empty;
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				addTechRequirement(new Research(30, 1), goToResearchScreen);
			}
			if (unit_id == 72 && GameEngine.Instance.World.UserResearchData.Research_LongBow == 0)
			{
				unlocked = false;
				text = SK.Text("TOOLTIPS_BARRACKS_ARCHERS_NOT_RESEARCHED", "To recruit Archers you must be Rank 6 and research 'Long Bows'.");
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				addTechRequirement(new Research(29, 1), goToResearchScreen);
			}
			if (unit_id == 73 && GameEngine.Instance.World.UserResearchData.Research_Pike == 0)
			{
				unlocked = false;
				text = SK.Text("TOOLTIPS_BARRACKS_PIKEMEN_NOT_RESEARCHED", "To recruit Pikemen you must be Rank 11 and research 'Pike'.");
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				addTechRequirement(new Research(28, 1), goToResearchScreen);
			}
			if (unit_id == 71 && GameEngine.Instance.World.UserResearchData.Research_Sword == 0)
			{
				unlocked = false;
				text = SK.Text("TOOLTIPS_BARRACKS_SWORDSMEN_NOT_RESEARCHED", "To recruit Swordsmen you must be Rank 13 and research 'Sword'.");
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				addTechRequirement(new Research(27, 1), goToResearchScreen);
			}
			if (unit_id == 74 && GameEngine.Instance.World.UserResearchData.Research_Catapult == 0)
			{
				unlocked = false;
				text = SK.Text("TOOLTIPS_BARRACKS_CATAPULTS_NOT_RESEARCHED", "To recruit Catapults you must be Rank 15 and research 'Catapult'.");
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				addTechRequirement(new Research(26, 1), goToResearchScreen);
			}
			// Captain units are identified by CastlesCommon.isCaptainPower rather than by a fixed
			// id.
			if (CastlesCommon.isCaptainPower(unit_id) && GameEngine.Instance.World.userResearchData.Research_Captains == 0)
			{
				unlocked = false;
				text = SK.Text("TOOLTIPS_BARRACKS_CAPTAINS_NOT_RESEARCHED", "To recruit Captains you must be Rank 12 and research 'Leadership' and 'Captains'.");
				errorType = Barracks.ErrorType.NOT_RESEARCHED;
				addTechRequirement(new Research(25, 1), goToResearchScreen);
			}
		}
	}
}
