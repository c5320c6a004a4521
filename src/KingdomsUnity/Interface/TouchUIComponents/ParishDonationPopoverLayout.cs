/*
 * Builds a touch popover for one building in a parish capital village. The popover holds Move,
 * Delete and Donate buttons, the building's name, a help text and a label showing the current
 * level and its effect. The constructor stacks these controls top to bottom, placing each one
 * below the previous control's bottom edge plus a border. It calls updateScreenInfo partway
 * through, and the labels built after that call read the rank, level count and effect strings it
 * stores in fields, so that call must come first. The button handlers start a building move,
 * toggle deletion, show an alert, or open the donation screen.
 */
using System;

using Kingdoms;
using CommonTypes;
using AssetLoading;

using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using System.Globalization;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// A popover control tied to a single village building; its fields carry values from
	/// updateScreenInfo into the labels the constructor builds.
	/// </summary>
	class ParishDonationPopoverLayout : CSDControl
	{
		/// <summary>
		/// Set once in the constructor, which throws on null; every handler acts on this building.
		/// </summary>
		private VillageMapBuilding m_building;

		private CSDLabel name = CSDLabel.ButtonText();

		private TouchSmallButton moveButton = new TouchSmallButton();
		private TouchSmallButton deleteButton = new TouchSmallButton();
		/// <summary>
		/// Donate always gets its click delegate and Enabled state, but it is only added as a child
		/// for building types that isUpgradable accepts.
		/// </summary>
		private TouchSmallButton donateButton = new TouchSmallButton();

		/// <summary>
		/// Effect texts filled by updateScreenInfo; they stay " - " when the building type has no
		/// matching case or the rank falls outside a case's bounds.
		/// </summary>
		private string lblNextLevelEffect;
		private string lblCurrentLevelEffect;

		private string capitalTooltipText;

		/// <summary>
		/// The building's current capital rank; the guild branch of updateScreenInfo can clamp it
		/// down to the last index of its table.
		/// </summary>
		private int currentResourceRank;
		/// <summary>
		/// Highest level for this building, after the world-age and per-type overrides in
		/// updateScreenInfo.
		/// </summary>
		private int numLevels;

		public ParishDonationPopoverLayout(VillageMapBuilding building)
		{
			// A null building raises ArgumentException, not ArgumentNullException.
			if (building == null)
			{
				throw new ArgumentException("No building selected");
			}

			m_building = building;

			moveButton.ImageNorm = GFXLibrary.TouchIsoMove;
			moveButton.Size = InterfaceMgr.minButtonSize;
			deleteButton.ImageNorm = GFXLibrary.TouchEraser;
			deleteButton.Size = InterfaceMgr.minButtonSize;
			donateButton.ImageNorm = GFXLibrary.TouchDonate;
			donateButton.Size = InterfaceMgr.minButtonSize;

			// The three buttons sit in columns 0, 1 and 2 of the top row of the small-button grid.
			moveButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 0, 0, Size);
			deleteButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 0, Size);
			donateButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 2, 0, Size);

			moveButton.addLabel(SK.Text("Touch_Move", "Move"));
			deleteButton.addLabel(SK.Text("GENERIC_Delete", "Delete"));
			donateButton.addLabel(SK.Text("CapitalDonate_Donate", "Donate"));

			addControl(moveButton);
			addControl(deleteButton);
			// The Donate button is left out for non-upgradable types, but Width below is still
			// measured from its rectangle, so the popover keeps room for three columns.
			if (isUpgradable(building.buildingType))
			{
				addControl(donateButton);
			}

			// Only the elected leader gets working Move and Delete; Delete goes through a
			// confirmation step before deleteThis runs.
			if (InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage())
			{
				moveButton.setClickDelegate(moveThis);
				deleteButton.setConfirmationDelegate(deleteThis);
			}
			else
			{
				// For anyone else both buttons are disabled and their click delegate shows the
				// required-title alert.
				moveButton.setClickDelegate(notLeader);
				moveButton.Enabled = false;
				deleteButton.setClickDelegate(notLeader);
				deleteButton.Enabled = false;
			}

			// This check runs after the leader check, so during the cooldown it replaces even a
			// leader's delete delegate with the wait alert.
			DateTime next = GameEngine.Instance.Village.m_captialNextDelete;
			UniversalDebugLog.Log(next.ToString());
			if (VillageMap.getCurrentServerTime() < next)
			{
				deleteButton.setClickDelegate(waitForDelete);
				deleteButton.Enabled = false;
			}
			// An incomplete building cannot receive donations; the fully-upgraded branch below can
			// disable Donate again.
			donateButton.Enabled = building.isComplete();

			donateButton.setClickDelegate(donate);

			// Donate is the rightmost column, so its right edge plus one border gives the width
			// that covers all three buttons.
			Width = donateButton.Rectangle.Right + InterfaceMgr.border;

			// The label starts 100 scaled units tall, then shrinks to its text height; the popover
			// Height set from it is provisional until fitContents runs.
			name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
			name.Color = AssetLoader.styleManager.DarkTextColor();
			name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
			name.Text = VillageBuildingsData.getBuildingName(building.buildingType);
			name.Position = new Point(0, deleteButton.Rectangle.Bottom + InterfaceMgr.border);
			name.Height = name.TextSize.Height;
			Height = name.Rectangle.Bottom;
			addControl(name);

			// Must run before the two labels below, because they read capitalTooltipText,
			// currentResourceRank, numLevels and the effect strings that this call sets.
			updateScreenInfo();

			CSDLabel tipHolder = CSDLabel.LabelText();
			tipHolder.Position = new Point(0, name.Rectangle.Bottom + InterfaceMgr.border);
			tipHolder.Size = new Size(Width, 70 * InterfaceMgr.UIScale);
			tipHolder.Alignment = CSD_Text_Alignment.TOP_CENTER;
			tipHolder.Text = capitalTooltipText;
			tipHolder.Height = tipHolder.TextSize.Height;
			addControl(tipHolder);

			CSDLabel currentLevel = CSDLabel.LabelText();
			currentLevel.Position = new Point(0, tipHolder.Rectangle.Bottom + InterfaceMgr.border);
			currentLevel.Size = new Size(Width, 70 * InterfaceMgr.UIScale);
			currentLevel.Alignment = CSD_Text_Alignment.TOP_CENTER;
			currentLevel.Text = SK.Text("TOUCH_Y_CurrentLevel", "Current Level");
			// For example, rank 3 with 10 levels gives "Current Level : 3/10".
			currentLevel.Text += " : " + currentResourceRank + "/" + numLevels + "\n";
			// Below the top level the label shows the next level's effect; at or above it, the
			// label shows "Fully Upgraded" with the current effect and Donate is disabled.
			if (currentResourceRank < numLevels)
			{
				currentLevel.Text += SK.Text("DonateScreen_Next_Level_Effect", "Next Level Effect") + ": \n\r" + lblNextLevelEffect;
			}
			else
			{
				currentLevel.Text += SK.Text("VILLAGEMAP_CAPITAL_OVER_COMPLETED", "Fully Upgraded") + "\n\r" + lblCurrentLevelEffect;
				donateButton.Enabled = false;
			}

			currentLevel.Height = currentLevel.TextSize.Height;
			// The level text is always built, but it is only shown for upgradable types.
			if (isUpgradable(building.buildingType))
			{
				addControl(currentLevel);
			}

			// Runs after every child is added so that the final size includes the help and level
			// labels.
			fitContents();
			updateState(building);
		}

		/// <summary>
		/// Returns false only for the two listed building types; every other type counts as
		/// upgradable.
		/// </summary>
		private bool isUpgradable(int buildingType)
		{
			switch (buildingType)
			{
				case 108:
				case 120:
					return false;
				default:
					return true;
			}
		}

		private void waitForDelete()
		{
			InterfaceMgr.Instance.showAlert(SK.Text("Touch_ParishDeleteLimit", "Can only delete 1 building every 10 hours"));
		}

		/// <summary>
		/// Works out hourly and production rates for two groups of building types, using local
		/// variables only.
		/// </summary>
		private void updateState(VillageMapBuilding building)
		{
			double hourlyRate = 0;
			double productionRate = 0;

			switch (building.buildingType)
			{
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
					if (building.serverCalcRate > 0)
					{
						hourlyRate = GameEngine.Instance.Village.getWeaponsPerDayValue(building);
					}
					break;
				case 6:
				case 7:
				case 8:
				case 9:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 33:
					// The calcRate > 0 check guards the division; for example, a calcRate of 3600
					// gives 86400 / 3600 = 24 per day, which is then scaled by the adjusted
					// payload size.
					if (building.calcRate > 0)
					{
						hourlyRate = 86400.0 / building.calcRate;
						// scale for payload size
						double payloadSize = CardTypes.adjustPayloadSize(
							GameEngine.Instance.cardsManager.UserCardData,
							GameEngine.Instance.LocalWorldData.getPayloadSize(building.buildingType),
							building.buildingType);
						hourlyRate *= payloadSize;
					}
					if (GameEngine.Instance.Village != null)
					{
						productionRate = GameEngine.Instance.Village.getResourceProductionPerDay(building.buildingType);
					}
					break;
			}
		}

		/// <summary>
		/// The old location is saved before startMoveBuildings so the placement building can be put
		/// back on its original tile; the grid is then refreshed and the interface switches to the
		/// placement screen state.
		/// </summary>
		private void moveThis()
		{
			if (GameEngine.Instance.Village != null && m_building != null)
			{
				Point oldBuildingLocation = m_building.buildingLocation;
				GameEngine.Instance.Village.startMoveBuildings(m_building);
				GameEngine.Instance.Village.movePlacementBuildingToTile(oldBuildingLocation);
				GameEngine.Instance.Village.updatePlacementGrid();
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceVillageBuilding());
			}
		}

		/// <summary>
		/// Toggles deletion: a building that is not being deleted starts deleting only while fewer
		/// than 3 deletions are pending, and with 3 pending nothing happens; a building already
		/// deleting has its deletion cancelled. The menu closes in every case.
		/// </summary>
		private void deleteThis()
		{
			if (!m_building.isDeleting())
			{
				if (GameEngine.Instance.Village.getNumDeleting() < 3)
				{
					GameEngine.Instance.Village.deleteBuilding(m_building);
				}
			}
			else
			{
				GameEngine.Instance.Village.cancelDeleteBuilding(m_building);
			}
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}

		/// <summary>
		/// Builds the "Must be ..." alert, checking region, county, province and country capital in
		/// that order, so the first match wins; if none match, the untranslated word "leader" is
		/// used.
		/// </summary>
		private void notLeader()
		{
			string type = "leader";
			if(GameEngine.Instance.World.isRegionCapital(InterfaceMgr.Instance.OwnSelectedVillage))
			{
				type = SK.Text("ParishWallPanel_Steward", "Steward");
			}
			else if (GameEngine.Instance.World.isCountyCapital(InterfaceMgr.Instance.OwnSelectedVillage))
			{
				type = SK.Text("ParishWallPanel_Sheriff", "Sheriff");
			}
			else if (GameEngine.Instance.World.isProvinceCapital(InterfaceMgr.Instance.OwnSelectedVillage))
			{
				type = SK.Text("ParishWallPanel_Governor", "Governor");
			}
			else if (GameEngine.Instance.World.isCountryCapital(InterfaceMgr.Instance.OwnSelectedVillage))
			{
				type = SK.Text("ParishWallPanel_King", "King");
			}
			InterfaceMgr.Instance.showAlert(SK.Text("Touch_MustBe", "Must be") + " " + type);
		}

		private void donate()
		{
			// Uses the reversible state change so the user can return from the donation screen.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenStates.Capital.ScreenState_Donation(m_building));
		}

		/// <summary>
		/// Resets both effect strings, then reads the rank, help text and level count for this
		/// building. Calling it after construction only updates the fields, because the constructor
		/// copies their values into the labels once.
		/// </summary>
		public void updateScreenInfo()
		{
			lblNextLevelEffect = " - ";
			lblCurrentLevelEffect = " - ";

			NumberFormatInfo nfi = GameEngine.NFI;

			currentResourceRank = GameEngine.Instance.Village.m_parishCapitalResearchData.getCapitalResourceFromBuildingType(m_building.buildingType);

			capitalTooltipText = VillageBuildingsData.getCapitalBuildingHelpText(m_building.buildingType);

			// The level count comes from the building's capital research type, and the lines below
			// may then override it.
			int capitalBuildingType = ResearchData.getCapitalResearchFromBuildingType(m_building.buildingType);
			numLevels = ResearchData.getNumLevels(capitalBuildingType);

			// Research types 49 and 60 are fixed at 10 levels; type 74 depends on the world age
			// and keeps the table value in other worlds.
			if (capitalBuildingType == 49 ||
					capitalBuildingType == 60)
				numLevels = 10;
			else if (capitalBuildingType == 74)
			{
				if (GameEngine.Instance.World.FifthAgeWorld)
					numLevels = 5;
				else if (GameEngine.Instance.World.FourthAgeWorld)
					numLevels = 3;
			}

			// Only the first matching age adjustment applies, checked in the order seventh,
			// fourth, third.
			if (GameEngine.Instance.World.SeventhAgeWorld)
			{
				numLevels = ResearchData.seventhAgeCapitalResearchLevels(numLevels, capitalBuildingType);
			}
			else if (GameEngine.Instance.World.FourthAgeWorld)
			{
				numLevels = ResearchData.fourthAgeCapitalResearchLevels(numLevels, capitalBuildingType);
			}
			else if (GameEngine.Instance.World.ThirdAgeWorld)
			{
				numLevels = ResearchData.thirdAgeCapitalResearchLevels(numLevels, capitalBuildingType);
			}

			// Picks the effect text by building type; any type not listed keeps the " - "
			// defaults.
			switch (m_building.buildingType)
			{
				case 79:
				case 80:
				case 81:
				case 82:
				case 83:
				case 84:
				case 85:
				case 86:
				case 87:
				case 88:
				case 89:
				case 90:
				case 91:
				case 92:
				case 93:
				case 94:
				case 95:
				case 96:
				case 97:
				case 98:
				case 99:
				case 100:
				case 101:
				case 102:
					// The next effect is shown only while the rank is inside the table and below
					// numLevels. The percentage is (factor - 1 + 1e-5) * 100, truncated; for
					// example, a factor of 1.15 gives 0.15001 * 100, which is 15, so the text is
					// "+15%". The small epsilon stops a value such as 0.149999 from truncating to
					// 14.
					if (currentResourceRank < ResearchData.ParishResearchIncreases_Guilds.Length &&
							currentResourceRank < numLevels)
						lblNextLevelEffect = "+" + ((int)((ResearchData.ParishResearchIncreases_Guilds[(currentResourceRank + 1)] - 1.0 + 1e-5f) * 100.0)).ToString() + "%";
					if (currentResourceRank > 0)
					{
						// The clamp writes back to the field, so the constructor's "rank/levels"
						// text shows the clamped value.
						if (currentResourceRank >= ResearchData.ParishResearchIncreases_Guilds.Length)
						{
							currentResourceRank = ResearchData.ParishResearchIncreases_Guilds.Length - 1;
						}
						lblCurrentLevelEffect = "+" + ((int)((ResearchData.ParishResearchIncreases_Guilds[currentResourceRank] - 1.0 + 1e-5f) * 100.0)).ToString() + "%";
					}
					break;
				case 103:

					// Eight named unlocks: the next unlock is shown for ranks 0 to 7 and the
					// current one for ranks 1 to 8.
					if (currentResourceRank < 8)
					{
						switch ((currentResourceRank + 1))
						{
							case 1:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wood_Walls", "Allows access to Wooden Walls and Wooden Gate Houses");
								break;
							case 2:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wooden_Platforms", "Allows access to Wooden Platforms");
								break;
							case 3:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Stone_Walls", "Allows access to Stone Walls");
								break;
							case 4:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Lookout_Tower", "Allows access to Lookout Tower");
								break;
							case 5:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Small_Tower", "Allows access to Small Tower");
								break;
							case 6:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Gate_House", "Allows access to Gate House");
								break;
							case 7:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Large_Tower", "Allows access to Large Tower");
								break;
							case 8:
								lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Great_Tower", "Allows access to Great Tower");
								break;
						}
					}
					if (currentResourceRank > 0)
					{
						switch (currentResourceRank)
						{
							case 1:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wood_Walls", "Allows access to Wooden Walls and Wooden Gate Houses");
								break;
							case 2:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Wooden_Platforms", "Allows access to Wooden Platforms");
								break;
							case 3:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Stone_Walls", "Allows access to Stone Walls");
								break;
							case 4:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Lookout_Tower", "Allows access to Lookout Tower");
								break;
							case 5:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Small_Tower", "Allows access to Small Tower");
								break;
							case 6:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Gate_House", "Allows access to Gate House");
								break;
							case 7:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Large_Tower", "Allows access to Large Tower");
								break;
							case 8:
								lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Allows_Great_Tower", "Allows access to Great Tower");
								break;
						}
					}
					break;
				case 105:
					if (currentResourceRank < 10)
					{
						// For example, rank 4 gives "Keep Level : 5".
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Keep_Level", "Keep Level") + " : " + (currentResourceRank + 1).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Keep_Level", "Keep Level") + " : " + currentResourceRank.ToString();
					}
					break;
				case 106:
					// Next levels 2, 6 and 9 have no unlock case, so the text keeps " - " and has
					// the armour part appended to it. The armour value is (1 -
					// defencesResearch[rank + 1]) * 100, truncated; for example, 0.75 gives 25, so
					// the text ends in "25%".
					if (currentResourceRank < 10)
					{
						switch (currentResourceRank + 1)
						{
							case 1:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Guard_Houses", "Access to Guard Houses.") + " ";
								break;
							case 3:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Killing_Pits", "Access to Killing Pits.") + " ";
								break;
							case 4:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Wood", "Upgrade Guard Houses to Wood.") + " ";
								break;
							case 5:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Smelters", "Access to Smelters and Oil Pots.") + " ";
								break;
							case 7:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Moats", "Access to Moats.") + " ";
								break;
							case 8:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Stone", "Upgrade Guard Houses to Stone.") + " ";
								break;
							case 10:
								lblNextLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Iron", "Upgrade Guard Houses with Iron Hoardings.") + " ";
								break;
						}
						lblNextLevelEffect = lblNextLevelEffect + SK.Text("CapitalDonateResourcesPanel_Boost_To_Armour", "Boost to armour") + " : ";

						double nextLevel = ResearchData.defencesResearch[(1 + currentResourceRank)];
						nextLevel = (1 - nextLevel);
						nextLevel = nextLevel * 100;

						lblNextLevelEffect = lblNextLevelEffect + (int)nextLevel + "%";
					}

					// The current-level text uses the same unlock table and armour formula,
					// indexed at the rank itself.
					if (currentResourceRank > 0)
					{
						switch (currentResourceRank)
						{
							case 1:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Guard_Houses", "Access to Guard Houses.") + " ";
								break;
							case 3:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Killing_Pits", "Access to Killing Pits.") + " ";
								break;
							case 4:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Wood", "Upgrade Guard Houses to Wood.") + " ";
								break;
							case 5:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Smelters", "Access to Smelters and Oil Pots.") + " ";
								break;
							case 7:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Access_Moats", "Access to Moats.") + " ";
								break;
							case 8:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Stone", "Upgrade Guard Houses to Stone.") + " ";
								break;
							case 10:
								lblCurrentLevelEffect =
									SK.Text("CapitalDonateResourcesPanel_Upgrade_Guard_Houses_Iron", "Upgrade Guard Houses with Iron Hoardings.") + " ";
								break;
						}
						lblCurrentLevelEffect = lblCurrentLevelEffect + SK.Text("CapitalDonateResourcesPanel_Boost_To_Armour", "Boost to armour") + " : ";

						double currLevel = ResearchData.defencesResearch[currentResourceRank];
						currLevel = (1 - currLevel);
						currLevel = currLevel * 100;

						lblCurrentLevelEffect = lblCurrentLevelEffect + (int)currLevel + "%";
					}

					break;
				case 107:
					if (currentResourceRank < 10)
					{
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Knights", "Knights") + " : " + (currentResourceRank + 1).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Knights", "Knights") + " : " + currentResourceRank.ToString();
					}
					break;

				case 109:
					// The next effect is shown only for ranks 2 to 9; at rank 0 or 1 it stays " -
					// ". The same rule applies to the four cases below.
					if (currentResourceRank < 10 &&
							currentResourceRank > 1)
						lblNextLevelEffect = "+" + ((int)((ResearchData.conscriptionBonus[(currentResourceRank + 1)] - 1f + 0.00001f) * 100f)).ToString() + "%";
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = "+" + ((int)((ResearchData.conscriptionBonus[currentResourceRank] - 1f + 0.00001f) * 100f)).ToString() + "%";
					}

					break;

				case 110:
					if (currentResourceRank < 10 &&
							currentResourceRank > 1)
						lblNextLevelEffect = "+" + ((int)((ResearchData.longBowBonus[(currentResourceRank + 1)] - 1f + 0.00001f) * 100f)).ToString() + "%";
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = "+" + ((int)((ResearchData.longBowBonus[currentResourceRank] - 1f + 0.00001f) * 100f)).ToString() + "%";
					}
					break;
				case 111:
					if (currentResourceRank < 10 &&
							currentResourceRank > 1)
						lblNextLevelEffect = "+" + ((int)((ResearchData.pikeBonus[(currentResourceRank + 1)] - 1f + 0.00001f) * 100f)).ToString() + "%";
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = "+" + ((int)((ResearchData.pikeBonus[currentResourceRank] - 1f + 0.00001f) * 100f)).ToString() + "%";
					}
					break;
				case 112:
					if (currentResourceRank < 10 &&
							currentResourceRank > 1)
						lblNextLevelEffect = "+" + ((int)((ResearchData.swordBonus[(currentResourceRank + 1)] - 1f + 0.00001f) * 100f)).ToString() + "%";
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = "+" + ((int)((ResearchData.swordBonus[currentResourceRank] - 1f + 0.00001f) * 100f)).ToString() + "%";
					}
					break;
				case 113:
					if (currentResourceRank < 10 &&
							currentResourceRank > 1)
						lblNextLevelEffect = "+" + ((int)((1.0 - ResearchData.catapultFireRate[(currentResourceRank + 1)] + 0.00001f) * 100.0)).ToString() + "%";
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = "+" + ((int)((1.0 - ResearchData.catapultFireRate[currentResourceRank] + 0.00001f) * 100.0)).ToString() + "%";
					}
					break;
				case 117:
					if (currentResourceRank < 10)
					{
						// Base hours are 4 + 2n for n capital buildings from 0 to 10 (n = 3 gives
						// 10), and 24 + (n - 10) above that (n = 12 gives 26).
						int defaultBuildTime = 4;
						int numBuildings = GameEngine.Instance.Village.numCapitalBuildings();

						switch (numBuildings)
						{
							case 0:
								defaultBuildTime = 4;
								break;
							case 1:
								defaultBuildTime = 6;
								break;
							case 2:
								defaultBuildTime = 8;
								break;
							case 3:
								defaultBuildTime = 10;
								break;
							case 4:
								defaultBuildTime = 12;
								break;
							case 5:
								defaultBuildTime = 14;
								break;
							case 6:
								defaultBuildTime = 16;
								break;
							case 7:
								defaultBuildTime = 18;
								break;
							case 8:
								defaultBuildTime = 20;
								break;
							case 9:
								defaultBuildTime = 22;
								break;
							case 10:
								defaultBuildTime = 24;
								break;
							default:
								defaultBuildTime = 24 + (numBuildings - 10);
								break;
						}

						// For example, 10 hours is 600 minutes; with a factor of 0.5 that becomes
						// 300, and ruleset 1 quarters it to 75 minutes, which is 4500 seconds
						// passed to the formatter.
						int mins = (defaultBuildTime) * 60;
						mins = (int)(mins * ResearchData.ParishTownHallIncreases_Guilds[currentResourceRank + 1]);
						if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
						{
							mins /= 4;
						}
						TimeSpan buildTime = new TimeSpan(0, mins, 0);
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Construction_Time", "Construction Time") + " : " + VillageMap.createBuildTimeString((int)buildTime.TotalSeconds);
					}
					if (currentResourceRank > 0)
					{
						// Repeats the same base-time calculation for the current level, using the
						// factor at the rank itself rather than rank + 1.
						int defaultBuildTime = 4;
						int numBuildings = GameEngine.Instance.Village.numCapitalBuildings();

						switch (numBuildings)
						{
							case 0:
								defaultBuildTime = 4;
								break;
							case 1:
								defaultBuildTime = 6;
								break;
							case 2:
								defaultBuildTime = 8;
								break;
							case 3:
								defaultBuildTime = 10;
								break;
							case 4:
								defaultBuildTime = 12;
								break;
							case 5:
								defaultBuildTime = 14;
								break;
							case 6:
								defaultBuildTime = 16;
								break;
							case 7:
								defaultBuildTime = 18;
								break;
							case 8:
								defaultBuildTime = 20;
								break;
							case 9:
								defaultBuildTime = 22;
								break;
							case 10:
								defaultBuildTime = 24;
								break;
							default:
								defaultBuildTime = 24 + (numBuildings - 10);
								break;
						}

						int mins = (defaultBuildTime) * 60;
						mins = (int)(mins * ResearchData.ParishTownHallIncreases_Guilds[currentResourceRank]);
						if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
						{
							mins /= 4;
						}
						TimeSpan buildTime = new TimeSpan(0, mins, 0);
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Construction_Time", "Construction Time") + " : " + VillageMap.createBuildTimeString((int)buildTime.TotalSeconds);
					}

					break;

				case 118:
					if (currentResourceRank < numLevels)
					{
						// Six faith points per level; for example, rank 3 shows 24 for the next
						// level and 18 for the current one.
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Faith_Points_Per_Day", "Faith Points Per Day") + " : " + ((currentResourceRank + 1) * 6).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Faith_Points_Per_Day", "Faith Points Per Day") + " : " + ((currentResourceRank) * 6).ToString();
					}
					break;
				case 119:

					if (currentResourceRank < numLevels)
					{
						// The multiplier shown equals the level, so rank 2 gives "+3" next and
						// "+2" current.
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier") + " : +" + (currentResourceRank + 1).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Popularity_Honour_Multiplier", "Popularity-Honour Multiplier") + " : +" + (currentResourceRank).ToString();
					}
					break;

				case 121:
					if (currentResourceRank < numLevels)
					{
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Turrets", "Turrets") + " : " + (currentResourceRank + 1).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Turrets", "Turrets") + " : " + (currentResourceRank).ToString();
					}
					break;

				case 122:
					if (currentResourceRank < numLevels)
					{
						// Five tunneller peasants per level; for example, rank 2 shows 15 for the
						// next level and 10 for the current one.
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Tunneller_Peasants", "Tunneller Peasants") + " : " + ((currentResourceRank + 1) * 5).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Tunneller_Peasants", "Tunneller Peasants") + " : " + ((currentResourceRank) * 5).ToString();
					}
					break;
				case 123:
					if (currentResourceRank < numLevels)
					{
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_Ballista_Towers", "Ballista Towers") + " : " + (currentResourceRank + 1).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_Ballista_Towers", "Ballista Towers") + " : " + currentResourceRank.ToString();
					}
					break;
				// Uses the MilitarySchool text key, which falls back to "Bombards", with one count
				// per level.
				case 115:
					if (currentResourceRank < numLevels)
					{
						lblNextLevelEffect = SK.Text("CapitalDonateResourcesPanel_MilitarySchool", "Bombards") + " : " + (currentResourceRank + 1).ToString();
					}
					if (currentResourceRank > 0)
					{
						lblCurrentLevelEffect = SK.Text("CapitalDonateResourcesPanel_MilitarySchool", "Bombards") + " : " + (currentResourceRank).ToString();
					}
					break;
			}
		}
	}
}
