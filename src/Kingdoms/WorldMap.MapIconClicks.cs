/*
 * Turns clicks on the world map into selections, panels and sounds, and moves the map camera by
 * zooming and panning. windowClicked first offers a click to fixed screen hot spots: the card bar,
 * the playback bar, the royal tower strip and the sale indicator. Any click none of these takes
 * goes to clickOnMapIcon, which weighs the nearest village against nearby army, reinforcement,
 * trader and person icons and then acts according to InterfaceMgr.WorldMapMode. The zoom helpers
 * share the screen centre, m_zoomCap and the staged-zoom fields (m_zoomStage, m_stagedTargetX/Y,
 * m_stagedTargetZoom). nextStageZoom advances a multi-stage zoom one setZooming call at a time,
 * and the setZooming overloads pick the transition sounds.
 */
namespace Kingdoms
{
	using System;
	using System.Drawing;
    using System.Windows.Forms;

    public partial class WorldMap
	{
		#region Map Icon Clicking

		#region MapIcon Segment
		/// <summary>
		/// Resolves one map click. The nearest village is always found first; at high zoom, while
		/// picking a start county, or with no village found, moving icons are also checked in a
		/// fixed order. Army, then reinforcement, then trader, then person. The first icon that is
		/// at least as close as the village wins and the method returns, even if an icon checked
		/// later is closer. Otherwise the village (or the empty spot) is handled by zoom band and
		/// map mode.
		/// </summary>
		public void clickOnMapIcon(Point mousePos, bool doubleClick)
		{
            // Every setZooming call in this method sits behind this flag, so while it is false a
            // click selects, opens or closes panels and plays sounds but does not retarget the
            // camera.
            bool zoomWhenClicked = false;

            // While a control is isolated on the self-draw panel, map clicks are ignored entirely.
            if (CustomSelfDrawPanel.IsolatedControl != null)
				return;
            
            // Each distance is filled by its find call through ref. vDist is the yardstick each
            // icon distance is compared against.
            double vDist = 0, aDist = 0, rDist = 0, tDist = 0, pDist = 0;
			int nearestVillage = findNearestVillageFromScreenPos(mousePos, ref vDist);

			// skip this if the special village is excluded and is global scale
			if (GSMap && PickingStartCounty && nearestVillage >= 0)
			{
				// Screen-to-world conversion: offset from the screen centre, divided by the scale,
				// plus the world centre. Example: width 800, mouse X 500, scale 2, centre X 1000
				// gives (500 - 400) / 2 + 1000 = 1050.
				double mouseXPos = (mousePos.X - m_screenWidth / 2.0) / m_worldScale + m_screenCentreX;
				double mouseYPos = (mousePos.Y - m_screenHeight / 2.0) / m_worldScale + m_screenCentreY;

				// Only an excluded area flagged GlobalScale swallows the click. A click inside a
				// non-global excluded area carries on as normal.
				for (int e=0; e < m_ExcludedAreas.Length; ++e)
				{
					if (m_ExcludedAreas[e].ContainsPoint(mouseXPos, mouseYPos))
					{
						if (m_ExcludedAreas[e].GlobalScale == true)
							return;
					}
				}
			}

			// Recorded before any branch can return, so it holds the nearest village (or -1) even
			// when an icon panel is opened instead.
			LastClickedVillage = nearestVillage;

			// After the world has ended, clicking a capital resets fwDisplayClock to zero.
			if (WorldEnded && nearestVillage > 0)
			{
				VillageData village = villageList[nearestVillage];
				if (village.Capital)
				{
					fwDisplayClock = 0;
				}
			}

            bool isOnlyOverShield = false;
            // Above zoom 18.5 the village shield is hit-tested on its own. A click that lands only
            // on the shield skips the icon checks below, so the village wins over overlapping
            // icons.
            if (nearestVillage >= 0 && WorldZoom > 18.5 && isOnlyOverVillageShield(nearestVillage, mousePos))
            {
                isOnlyOverShield = true;
            }

			if (nearestVillage == -1 || WorldZoom > 18.5 || PickingStartCounty)
            {
                // Icons only compete in WorldMapMode 0. In the targeting modes (trade, attack,
                // scout and the others) clicks go straight to village handling.
                if (!isOnlyOverShield && InterfaceMgr.Instance.WorldMapMode == 0)
                {
                    long nearestArmyID = findNearestArmyFromScreenPos(mousePos, ref aDist);
                    // right sorry, I need to mimic the original map and display the nearest things, and just let the player adjust the map until the
                    // shield is displayed. but in order to use the facilities of this function, I have to do at least one lookup of all things of interest
                    // (and there may be more efficient ways of doing this)
                    
                    if (nearestArmyID >= 0)
                    {
                        // Ties go to the army: aDist equal to vDist still selects the army.
                        if (nearestVillage == -1 || (aDist <= vDist))
                        {
                            LocalArmyData army = GetArmyByID(nearestArmyID);
                            if (army.numScouts > 0)
                            {
                                GameEngine.Instance.playInterfaceSound("WorldMap_scouts", false);
                            }
                            else
                            {
                                GameEngine.Instance.playInterfaceSound("WorldMap_army", false);
                            }

                            if (army.attackType != (int)CommonTypes.CONSTART_ATTACK_TYPE.scan && zoomWhenClicked)
                            {
                                setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, army.displayX, army.displayY);
                            }

                            // Each icon branch closes the other icon panels and the village panel
                            // before opening its own, so only one selection panel is ever left
                            // open.
                            InterfaceMgr.Instance.closeFilterPanel();
                            InterfaceMgr.Instance.closeSelectedVillagePanel();
                            InterfaceMgr.Instance.closeTraderInfoPanel();
                            InterfaceMgr.Instance.closeReinforcementSelectedPanel();
							InterfaceMgr.Instance.closePersonInfoPanel();
							InterfaceMgr.Instance.clearAndCloseUserInfo();
                            InterfaceMgr.Instance.displayArmySelectPanel(nearestArmyID);
                            // Momentum is cleared so the map does not keep sliding under the panel
                            // that was just opened.
                            clearMomentum();

                            return;
                        }
                    }

                    long reinforcementId = findNearestReinforcementFromScreenPos(mousePos, ref rDist);

                    if (reinforcementId >= 0)
                    {
                        if (nearestVillage == -1 || (rDist <= vDist))
                        {
                            GameEngine.Instance.playInterfaceSound("WorldMap_reinforcement", false);

                            // reinforcementArray is indexed by the returned id and cast to
                            // LocalArmyData, so that id must be a key the array holds.
                            LocalArmyData army = (LocalArmyData)reinforcementArray[reinforcementId];

                            if (zoomWhenClicked)
                            {
                                setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, army.displayX, army.displayY);
                            }

                            InterfaceMgr.Instance.closeFilterPanel();
                            InterfaceMgr.Instance.closeSelectedVillagePanel();
                            InterfaceMgr.Instance.closeTraderInfoPanel();
                            InterfaceMgr.Instance.closeArmySelectedPanel();
							InterfaceMgr.Instance.closePersonInfoPanel();
							InterfaceMgr.Instance.clearAndCloseUserInfo();
                            InterfaceMgr.Instance.displayReinforcementSelectPanel(reinforcementId);
                            clearMomentum();

                            return;
                        }
                    }

                    // note no zooming out
                    long nearestTraderID = findNearestTraderFromScreenPos(mousePos, ref tDist);

                    if (nearestTraderID >= 0)
                    {
                        if (nearestVillage == -1 || (tDist <= vDist))
                        {
                            // Traders are looked up by id in traderArray, in the same way as
                            // reinforcements.
                            LocalTrader trader = (LocalTrader)traderArray[nearestTraderID];
                            GameEngine.Instance.playInterfaceSound("WorldMap_trader", false);

                            if (zoomWhenClicked)
                            {
                                setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, trader.displayX, trader.displayY);
                            }

                            InterfaceMgr.Instance.closeFilterPanel();
                            InterfaceMgr.Instance.closeSelectedVillagePanel();
                            InterfaceMgr.Instance.closeArmySelectedPanel();
                            InterfaceMgr.Instance.closeReinforcementSelectedPanel();
							InterfaceMgr.Instance.closePersonInfoPanel();
							InterfaceMgr.Instance.clearAndCloseUserInfo();
                            InterfaceMgr.Instance.displayTraderInfoPanel(nearestTraderID);
                            clearMomentum();

                            return;
                        }
                    }

                    // note no zooming out
                    long nearestPersonID = findNearestPersonFromScreenPos(mousePos, ref pDist);

                    if (nearestPersonID >= 0)
                    {
                        if (nearestVillage == -1 || (pDist <= vDist))
                        {
                            LocalPerson person = (LocalPerson)personArray[nearestPersonID];

							// Rat catchers get their own sound. Every other person type plays the
							// monk sound.
							if (person.person.personType == (int)Person.PersonTypes.ratcatcher)
							{
								GameEngine.Instance.playInterfaceSound("WorldMap_rat", false);
							}
							else
							{
								GameEngine.Instance.playInterfaceSound("WorldMap_monk", false);
							}

                            if (zoomWhenClicked)
                            {
                                setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, person.displayX, person.displayY);
                            }

                            InterfaceMgr.Instance.closeFilterPanel();
                            InterfaceMgr.Instance.closeSelectedVillagePanel();
                            InterfaceMgr.Instance.closeArmySelectedPanel();
                            InterfaceMgr.Instance.closeReinforcementSelectedPanel();
                            InterfaceMgr.Instance.closeTraderInfoPanel();
							InterfaceMgr.Instance.clearAndCloseUserInfo();
							InterfaceMgr.Instance.displayPersonInfoPanel(nearestPersonID);
                            clearMomentum();

                            return;
                        }
                    }
                }
            }
			// Reached when no icon was chosen, whether a village was found or not. The icon panels
			// are closed so that a village click or a click on empty map replaces any earlier icon
			// selection.
			InterfaceMgr.Instance.closeArmySelectedPanel();
			InterfaceMgr.Instance.closeTraderInfoPanel();
            InterfaceMgr.Instance.closeReinforcementSelectedPanel();
			InterfaceMgr.Instance.closePersonInfoPanel();
            // failing that, either show nearest village, or do the zoom into the region.

            if (nearestVillage >= 0)
            {
                // if we're very close to the village, display the selected village panel
                // along with launching an army at it. If further away, just zoom closer to the village
                clearMomentum();
                // Starts true; each branch that selects or shows a village sets it false. If it is
                // still true after the mode handling, the selected-village panel is closed but the
                // selection is kept.
                bool zoomIfAlreadyOpen = true;
				
				// When picking a start county, a village shown by the filter, or a county capital
				// under filter mode 11, opens its panel at once. The zoom-band chain below still
				// runs afterwards.
				if (PickingStartCounty)
				{
					if ((worldMapFilter.showVillage(nearestVillage) >= 0) || ((GameEngine.Instance.World.isCountyCapital(nearestVillage)) && (GameEngine.Instance.World.worldMapFilter.FilterMode == 11)))
					{
						InterfaceMgr.Instance.displaySelectedVillagePanel(nearestVillage, doubleClick, true, false, false);
					}
				}

				// Global specials open their panel at any zoom level, before the zoom bands are
				// considered.
				if (this.villageList[nearestVillage].special == (int)CommonTypes.VillageSpecialID.global)
				{
					InterfaceMgr.Instance.displaySelectedVillagePanel(nearestVillage, doubleClick, true, false, false);
				}
				else if (WorldZoom < 1.1)
				{
					// zoom in towards the county
					int countyID = this.villageList[nearestVillage].countyID;
					// A negative county id means the village has no county, so no zoom target and
					// no sound.
					if (countyID >= 0)
					{
						System.Drawing.PointF countyCentre = this.countyList[countyID].getCentrePoint();
						
                        if (zoomWhenClicked)
						{
                            setZooming(2.1, countyCentre.X, countyCentre.Y);
                        }
						GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
					}
				}
				else if (WorldZoom < 3.1)
				{
					// zoom in to county level.
					int countyID = this.villageList[nearestVillage].countyID;
					if (countyID >= 0)
					{
						System.Drawing.PointF countyCentre = this.countyList[countyID].getCentrePoint();
                        if (zoomWhenClicked)
						{
                            setZooming(3.5, countyCentre.X, countyCentre.Y);
                        }
						GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
					}
				}
				else if (WorldZoom < ARMY_DRAW_ZOOM_THRESHOLD)
				{
					// zoom from this to region level
					int regionID = this.villageList[nearestVillage].regionID;
					if (regionID >= 0)
					{
						System.Drawing.PointF regionCentre = this.regionList[regionID].getCentrePoint();
                        if (zoomWhenClicked)
						{
                            setZooming(6.01, regionCentre.X, regionCentre.Y);
                        }
						GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
					}
				}
				else if (WorldZoom < 8.0)
				{
					// zoom from here to village level (aka 3)
					int regionID = this.villageList[nearestVillage].regionID;
					if (regionID >= 0)
					{
						System.Drawing.PointF regionCentre = this.regionList[regionID].getCentrePoint();
                        if (zoomWhenClicked)
						{
                            setZooming(9.51, regionCentre.X, regionCentre.Y);
                        }
						GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
					}
				}
				else if (WorldZoom > ARMY_ARROW_ZOOM_THRESHOLD)
				{
					// if we're really close, jump into the village itself
                    if (zoomWhenClicked)
					{
                        setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, this.villageList[nearestVillage].x, this.villageList[nearestVillage].y);
                    }
					
					if (m_worldZoomInverted > 0.1f)
						GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");

					// Sounds are chosen only for visible villages. The panel and selection logic
					// after this block runs either way.
					if (isVillageVisible(nearestVillage))
					{
						// Playing a sound based on what type of thing is selected
						if (isCapital(nearestVillage))
						{
							if (isRegionCapital(nearestVillage))
							{
								if (isUserVillage(nearestVillage))
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_parish_capital_clicked_player_owned", false);
								}
								else
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_parish_capital_clicked", false);
								}
							}

							if (isCountyCapital(nearestVillage))
							{
								if (isUserVillage(nearestVillage))
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_county_capital_clicked_player_owned", false);
								}
								else
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_county_capital_clicked", false);
								}
							}

							if (isProvinceCapital(nearestVillage))
							{
								if (isUserVillage(nearestVillage))
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_province_capital_clicked_player_owned", false);
								}
								else
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_province_capital_clicked", false);
								}
							}

							if (isCountryCapital(nearestVillage))
							{
								if (isUserVillage(nearestVillage))
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_country_capital_clicked_player_owned", false);
								}
								else
								{
									GameEngine.Instance.playInterfaceSound("WorldMap_country_capital_clicked", false);
								}
							}
						}
						else if (isSpecial(nearestVillage))
						{
							int special = getSpecial(nearestVillage);
							// Treasure castles and royal towers share the AI castle sound. Every
							// other special type falls to the switch below.
							if (CommonTypes.SpecialVillageTypes.IS_TREASURE_CASTLE(special) || (CommonTypes.SpecialVillageTypes.IS_ROYAL_TOWER(special)))
							{
								GameEngine.Instance.playInterfaceSound("WorldMap_AI_Castle_clicked", false);
							}
							else
							{
								switch (special)
								{
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_01:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_05:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_10:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_15:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_20:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_25:
										GameEngine.Instance.playInterfaceSound("WorldMap_AI_Castle_clicked", false);
										break;
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_destroyed_01:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_destroyed_05:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_destroyed_10:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_destroyed_15:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_destroyed_20:
									case (int)CommonTypes.VillageSpecialID.aiwolfLair_destroyed_25:
									case (int)CommonTypes.VillageSpecialID.royaltower_destroyed:
										GameEngine.Instance.playInterfaceSound("WorldMap_AI_Castle_destroyed_clicked", false);
										break;
									case (int)CommonTypes.VillageSpecialID.aibanditCamp_01:
										GameEngine.Instance.playInterfaceSound("WorldMap_bandit_camp_clicked", false);
										break;
									case (int)CommonTypes.VillageSpecialID.aibanditCamp_destroyed_01:
										GameEngine.Instance.playInterfaceSound("WorldMap_bandit_camp_destroyed_clicked", false);
										break;
									case (int)CommonTypes.VillageSpecialID.aiwolfCamp_01:
										GameEngine.Instance.playInterfaceSound("WorldMap_wolf_lair_clicked", false);
										break;
									case (int)CommonTypes.VillageSpecialID.aiwolfCamp_destroyed_01:
										GameEngine.Instance.playInterfaceSound("WorldMap_wolf_lair_destroyed_clicked", false);
										break;
									case (int)CommonTypes.VillageSpecialID.enemycamp:
										GameEngine.Instance.playInterfaceSound("WorldMap_enemy_camp_clicked", false);
										break;
								}
							}

							// The resource-stash test runs after the switch, so a special id that
							// matched a switch case and also falls in the stash range would play
							// both sounds.
							if (special == (int)CommonTypes.VillageSpecialID.resourcestash_unknown)
							{
								GameEngine.Instance.playInterfaceSound("WorldMap_unknown_resource_stash_clicked", false);
							}
							else if ((special > (int)CommonTypes.VillageSpecialID.resourcestash_unknown) && (special <= ((int)CommonTypes.VillageSpecialID.resourcestash_base + (int)CommonTypes.VillageSpecialID.MAX_NUM_RESOURCESTASH_TYPES)))
							{
								switch (special - (int)CommonTypes.VillageSpecialID.resourcestash_base)
								{
									case (int)CommonTypes.VillageSpecialID.resourcestash_wood:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_wood", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_stone:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_stone", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_pitch:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_pitch", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_iron:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_iron", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_ale:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_ale", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_apple:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_apple", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_meat:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_meat", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_cheese:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_cheese", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_bread:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_bread", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_veg:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_veg", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_fish:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_fish", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_furniture:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_furniture", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_clothes:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_clothes", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_venison:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_venison", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_wine:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_wine", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_salt:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_salt", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_metalware:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_metalware", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_spices:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_spices", false);
										break;
									case (int)CommonTypes.VillageSpecialID.resourcestash_silk:
										GameEngine.Instance.playInterfaceSound("WorldMap_resource_stash_clicked_silk", false);
										break;
								}
							}
						}
						else if (isUserVillage(nearestVillage))
						{
							GameEngine.Instance.playInterfaceSound("WorldMap_user_village_clicked", false);
						}
						else if (this.getVillageUserID(nearestVillage) >= 0)
						{
							GameEngine.Instance.playInterfaceSound("WorldMap_normal_village_clicked", false);
						}
						else
						{
							GameEngine.Instance.playInterfaceSound("WorldMap_charter_clicked", false);
						}
					}

					// Mode selection runs when the player has an own village selected, or in mode
					// 0 when the click hits the shield (third argument true). Otherwise the else
					// branch opens the village panel with its last flag set.
					if ((InterfaceMgr.Instance.OwnSelectedVillage >= 0) || (InterfaceMgr.Instance.WorldMapMode == 0 && isOverVillageShield(nearestVillage, mousePos, true)))
					{
						// Mode 1 accepts non-special villages that are capitals or have an owner.
						// A rejected click clears both the selection and the trade target to -1.
						if (InterfaceMgr.Instance.WorldMapMode == 1)
						{
							VillageData theVillage = getVillageData(nearestVillage);
							if (!isSpecial(nearestVillage) && (isCapital(nearestVillage) || theVillage.userID >= 0))
							{
								zoomIfAlreadyOpen = false;
								InterfaceMgr.Instance.SelectedVillage = nearestVillage;
								InterfaceMgr.Instance.setTradeWithVillage(nearestVillage);
							}
							else
							{
								InterfaceMgr.Instance.SelectedVillage = -1;
								InterfaceMgr.Instance.setTradeWithVillage(-1);
							}
						}
						else if (InterfaceMgr.Instance.WorldMapMode == 2)
						{
							// Mode 2 only reacts to capitals. A non-capital changes nothing and
							// leaves zoomIfAlreadyOpen true, so the panel is closed below.
							if (isCapital(nearestVillage))
							{
								bool allowThis = true;
								// allowExchangeTrade compares the clicked capital with the current
								// stock exchange buying village. A refusal clears the selection.
								if (!this.allowExchangeTrade(nearestVillage, InterfaceMgr.Instance.StockExchangeBuyingVillage))
								{
									allowThis = false;
								}
								if (allowThis)
								{
									zoomIfAlreadyOpen = false;
									InterfaceMgr.Instance.SelectedVillage = nearestVillage;
									InterfaceMgr.Instance.setStockExchangeSidePanelVillage(nearestVillage);
								}
								else
								{
									InterfaceMgr.Instance.SelectedVillage = -1;
									InterfaceMgr.Instance.setStockExchangeSidePanelVillage(-1);
								}
							}
						}
						else if (InterfaceMgr.Instance.WorldMapMode == 3)
						{
							VillageData theVillage = getVillageData(nearestVillage);
							bool canFight = true;
							// Mode 3 rejects specials that are not attackable, and non-special
							// villages with no owner unless they are capitals.
							if ((isSpecial(nearestVillage) && !isAttackableSpecial(nearestVillage)) ||
								(!isSpecial(nearestVillage) && theVillage.userID < 0 && !isCapital(nearestVillage)))
							{
								canFight = false;
							}
							if (canFight)
							{
								zoomIfAlreadyOpen = false;
								InterfaceMgr.Instance.SelectedVillage = nearestVillage;
								InterfaceMgr.Instance.setAttackTargetSidePanelVillage(nearestVillage);
							}
							else
							{
								InterfaceMgr.Instance.SelectedVillage = -1;
								InterfaceMgr.Instance.setAttackTargetSidePanelVillage(-1);
							}
						}
						else if (InterfaceMgr.Instance.WorldMapMode == 4)
						{
							VillageData theVillage = getVillageData(nearestVillage);
							bool canScout = true;
							// Mode 4 uses the same rule as mode 3, with isScoutableSpecial in
							// place of isAttackableSpecial.
							if ((isSpecial(nearestVillage) && !isScoutableSpecial(nearestVillage)) ||
								(!isSpecial(nearestVillage) && theVillage.userID < 0 && !isCapital(nearestVillage)))
							{
								canScout = false;
							}
							if (canScout)
							{
								zoomIfAlreadyOpen = false;
								InterfaceMgr.Instance.SelectedVillage = nearestVillage;
								InterfaceMgr.Instance.setScoutTargetSidePanelVillage(nearestVillage);
							}
							else
							{
								InterfaceMgr.Instance.SelectedVillage = -1;
								InterfaceMgr.Instance.setScoutTargetSidePanelVillage(-1);
							}
						}
						else if (InterfaceMgr.Instance.WorldMapMode == 5)
						{
							VillageData theVillage = getVillageData(nearestVillage);
							// Mode 5 only accepts owned, non-capital, non-special villages as
							// reinforcement targets.
							if (!isCapital(nearestVillage) && !isSpecial(nearestVillage) && theVillage.userID >= 0)
							{
								zoomIfAlreadyOpen = false;
								InterfaceMgr.Instance.SelectedVillage = nearestVillage;
								InterfaceMgr.Instance.setReinforcementTargetSidePanelVillage(nearestVillage);
							}
							else
							{
								InterfaceMgr.Instance.SelectedVillage = -1;
								InterfaceMgr.Instance.setReinforcementTargetSidePanelVillage(-1);
							}
						}
						else if (InterfaceMgr.Instance.WorldMapMode == 6)
						{
							// do nothing
						}
						else if (InterfaceMgr.Instance.WorldMapMode == 7)
						{
							VillageData theVillage = getVillageData(nearestVillage);
							bool canFight = true;
							// Mode 7 is stricter than mode 3: capitals are always refused, and a
							// non-special village must have an owner.
							if (isCapital(nearestVillage))
							{
								canFight = false;
							}
							else if (isSpecial(nearestVillage) && !isAttackableSpecial(nearestVillage))
							{
								canFight = false;
							}
							else if (!isSpecial(nearestVillage) && theVillage.userID < 0)
							{
								canFight = false;
							}
							if (canFight)
							{
								zoomIfAlreadyOpen = false;
								InterfaceMgr.Instance.SelectedVillage = nearestVillage;
								InterfaceMgr.Instance.setVassalSelectSidePanelVillage(nearestVillage);
							}
							else
							{
								InterfaceMgr.Instance.SelectedVillage = -1;
								InterfaceMgr.Instance.setVassalSelectSidePanelVillage(-1);
							}
						}
						else if (InterfaceMgr.Instance.WorldMapMode == (int)WorldMapModeEnum.SendMonk)
						{
							VillageData theVillage = getVillageData(nearestVillage);
							// The monk mode accepts owned villages, or villages whose Capital flag
							// is set, as long as they are not special.
							if (!isSpecial(nearestVillage) && (theVillage.userID >= 0 || theVillage.Capital))
							{
								zoomIfAlreadyOpen = false;
								InterfaceMgr.Instance.SelectedVillage = nearestVillage;
								InterfaceMgr.Instance.setMonkSelectSidePanelVillage(nearestVillage);
							}
							else
							{
								InterfaceMgr.Instance.SelectedVillage = -1;
								InterfaceMgr.Instance.setMonkSelectSidePanelVillage(-1);
							}
						}
						else
						{
							// The rename option is offered only when the click is on the shield as
							// tested with a false third argument.
							bool displayRename = isOverVillageShield(nearestVillage, mousePos, false);

							zoomIfAlreadyOpen = false;

							// Villages hidden by the current filter open no panel, although the
							// panel is still treated as handled.
							if (worldMapFilter.showVillage(nearestVillage) >= 0)
							{
								InterfaceMgr.Instance.displaySelectedVillagePanel(nearestVillage, doubleClick, true, displayRename, false);
							}
						}
					}
					else
					{
						// A click that is not on a shield (and with no own village selected)
						// clears the user info before opening the village panel with its last flag
						// true.
						InterfaceMgr.Instance.clearAndCloseUserInfo();
						InterfaceMgr.Instance.displaySelectedVillagePanel(nearestVillage, doubleClick, true, false, true);
						zoomIfAlreadyOpen = false;
					}

					// Reached when no mode accepted the click; the panel is closed but the current
					// selection is kept.
					if (zoomIfAlreadyOpen)
					{
						InterfaceMgr.Instance.closeSelectedVillagePanelButNotSelect();
					}
				}
				else
				{
					GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");

					if (zoomWhenClicked)
					{
						// just zoom in one level
						setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, this.villageList[nearestVillage].x, this.villageList[nearestVillage].y);
					}
				}
            }
			else
			{
				// if we're zoom 1, zoom into zoom 2
				// if zoom 2, zoom into zoom 3
				// if zoom 3, zoom into regional level. then someone will have to click on it again to go into the village itself.
				double centreXPos = 0, centreYPos = 0;
				// With no village near the click, the clicked screen point is converted to map
				// coordinates and becomes the zoom centre.
				getMapCoords(mousePos, ref centreXPos, ref centreYPos);
            
				// Same zoom bands as the village branch. Every step here also needs
				// zoomWhenClicked, so the sound only plays when a zoom really starts.
				if (WorldZoom < 1.1 && zoomWhenClicked)
				{
					setZooming(2.1, centreXPos, centreYPos);
					GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
				}
				else if (WorldZoom < 3.1 && zoomWhenClicked)
				{
					setZooming(3.5, centreXPos, centreYPos);
					GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
				}
				else if (WorldZoom < ARMY_DRAW_ZOOM_THRESHOLD && zoomWhenClicked)
				{
					setZooming(6.01, centreXPos, centreYPos);
					GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
				}
				else if (WorldZoom < 8.0 && zoomWhenClicked)
				{
					setZooming(9.51, centreXPos, centreYPos);
					GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
				}
				else if (zoomWhenClicked)
				{
					setZooming((double)ARMY_ARROW_ZOOM_THRESHOLD + 17, centreXPos, centreYPos);
				
					if (m_worldZoomInverted > 0.1f)
						GameEngine.Instance.playInterfaceSound("WorldMap_zoomin");
				}
			}
        }
		#endregion

		/// <summary>
		/// Entry point for a map click. The click location is stored first, then overlay hot spots
		/// are tried in order, and any click they do not consume falls through to clickOnMapIcon.
		/// </summary>
		public void windowClicked(Point mousePos, bool doubleClick)
		{
			this.lastClickedLocation = mousePos;

			if (WorldEnded)
			{
				// Royal tower strip: X under 27*3 + 9 = 90 and Y from 262 up to 341. In an ended
				// world it is checked before the playback bar, and only these two hot spots are
				// live.
				if (this.SeventhAgeWorld && mousePos.X < 27*3 + 9 && mousePos.Y >= (262) && mousePos.Y < (342))
				{
					InterfaceMgr.Instance.showRoyalTowerPanel();
					return;
				}

				if (InterfaceMgr.Instance.clickDXPlaybackBar(mousePos))
				{
					return;
				}
			}
			else
			{
				// A full sprite refresh is requested on every click in a live world, whether or
				// not a hot spot takes it.
				DXGraphics.UnitySpriteRenderer.Instance.CompleteRefresh = true;

				// check for Card ID clicked here too
				if (InterfaceMgr.Instance.clickDXCardBar(mousePos))
				{
					return;
				}

				if (InterfaceMgr.Instance.clickDXPlaybackBar(mousePos))
				{
					return;
				}
				if (this.SeventhAgeWorld && mousePos.X < 27*3 + 9 && mousePos.Y >= (262) && mousePos.Y < (342))
				{
					InterfaceMgr.Instance.showRoyalTowerPanel();
					return;
				}

			// check for the sale open clicking here too...
			System.DateTime saleStart = new System.DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
			System.DateTime saleEnd = new System.DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
			// The sale indicator only takes clicks while the sale is running (start inclusive, end
			// exclusive) and in the bottom-right corner: X more than width - 140, Y more than
			// height - 130 (16 * 8 + 2).
			if ((saleStart <= VillageMap.getCurrentServerTime()) && (saleEnd > VillageMap.getCurrentServerTime()) && (mousePos.X > m_screenWidth - 140) && (mousePos.Y > m_screenHeight - (16 * 8 + 2)))
				{
					// Opens the card window on its first tab, then asks it for crowns with a tag
					// naming the sale indicator as the click source.
					InterfaceMgr.Instance.openPlayCardsWindow(0);
					PlayCardsWindow cardWindow = InterfaceMgr.Instance.getCardWindow();
					cardWindow.GetCrowns("&click=saleindicator");
					return;
				}
			}

			this.clickOnMapIcon(mousePos, doubleClick);
		}

		/// <summary>
		/// Snaps the view centre to the village at once, with no zoom or animation. An index out of
		/// range, or a null list, leaves the centre unchanged.
		/// </summary>
		public void centerOverVillage(int villageID)
		{
			if ((this.villageList != null) && (this.villageList.Length > villageID) && (villageID >= 0))
			{
				m_screenCentreX = this.villageList[villageID].x;
				m_screenCentreY = this.villageList[villageID].y;
			}
		}

		/// <summary>
		/// Starts a staged zoom to level 27 on the village. The index is used without a bounds
		/// check, so it must be a valid villageList index.
		/// </summary>
		public void zoomToVillage(int villageID)
		{
			this.startMultiStageZoom(27, this.villageList[villageID].x, this.villageList[villageID].y);
		}

		/// <summary>
		/// An unknown army id gives null and the call does nothing. The same holds for the
		/// reinforcement, trader and person variants below.
		/// </summary>
		public void zoomToArmy(long armyID)
		{
            LocalArmyData army = GetArmyByID(armyID);

            if (army != null)
            {
                this.startMultiStageZoom(27, army.displayX, army.displayY);
            }
		}

        public void zoomtoReinforcement(long armyID)
        {
            LocalArmyData army = GetReinformcementArmyByID(armyID);

            if (army != null)
            {
                this.startMultiStageZoom(27, army.displayX, army.displayY);
            }
        }

		public void zoomToTrader(long traderID)
		{
			LocalTrader timeline = getTrader(traderID);
			if (timeline != null)
                {
					 this.startMultiStageZoom(27, timeline.displayX, timeline.displayY);
                }
        }

		public void zoomToPerson(long personID)
		{
			LocalPerson timeline = getPerson(personID);
			if (timeline != null)
			{
				 this.startMultiStageZoom(27, timeline.displayX, timeline.displayY);
			}
        }

		/// <summary>
		/// Stores the new cap for the zoom-out paths and passes it, narrowed to float, to the
		/// interface through capZoomIFace.
		/// </summary>
		public void capZoom(double cap)
		{
			m_zoomCap = cap;

			capZoomIFace((float)cap);
		}

		/// <summary>
		/// The lowest zoom zoomOut and zoomOutMax return to, as last set by capZoom.
		/// </summary>
		public double ZoomCap
		{
			get
			{
				return m_zoomCap;
			}
		}

		/// <summary>
		/// Steps the zoom out by one level, closing all selection panels first. Each threshold sits
		/// just above the level it leads to, so landing on a level still moves one further.
		/// Example: at 7.0 the target is 6.01, and from 6.01 (not above 6.02) the next press goes
		/// to 4.01. Below 2.12 it goes to m_zoomCap.
		/// </summary>
		public void zoomOut()
		{
			// clear the user info panel first!
			InterfaceMgr.Instance.clearAndCloseUserInfo();

            InterfaceMgr.Instance.closeSelectedVillagePanelButNotSelect();
			InterfaceMgr.Instance.closeArmySelectedPanel();
            InterfaceMgr.Instance.closeReinforcementSelectedPanel();
			InterfaceMgr.Instance.closePersonInfoPanel();
			InterfaceMgr.Instance.closeTraderInfoPanel();

			// A zoom-out already in progress (negative m_zoomDiff) ignores further presses, so
			// repeated clicks do not restart the transition. The panels above are closed
			// regardless.
			if (m_zooming && m_zoomDiff < 0.0)
			{
				return;
			}

			// step the zoom out one level at a time, down to the zoom cap
			if (WorldZoom > 9.51)
			{
				setZooming(9.51, m_screenCentreX, m_screenCentreY);
			    GameEngine.Instance.playInterfaceSound("WorldMap_zoomout");
			}
			else if (WorldZoom > 6.02)
			{
				setZooming(6.01, m_screenCentreX, m_screenCentreY);
			    GameEngine.Instance.playInterfaceSound("WorldMap_zoomout");
			}
			else if (WorldZoom > 4.02)
			{
				setZooming(4.01, m_screenCentreX, m_screenCentreY);
			    GameEngine.Instance.playInterfaceSound("WorldMap_zoomout");
			}
			else if (WorldZoom > 2.12)
			{
				setZooming(2.11, m_screenCentreX, m_screenCentreY);
			    GameEngine.Instance.playInterfaceSound("WorldMap_zoomout");
			}
			else
			{
				setZooming(m_zoomCap, m_screenCentreX, m_screenCentreY);
                // The sound for the final step to the cap is skipped once m_worldZoomInverted has
                // reached 27 - 0.1 or more.
                if (m_worldZoomInverted < 27.0 - 0.1f)
				    GameEngine.Instance.playInterfaceSound("WorldMap_zoomout");
			}
		}

		/// <summary>
		/// Jumps straight to the cap around the current centre, without closing panels or playing
		/// the zoom-out sound.
		/// </summary>
		public void zoomOutMax()
		{
			setZooming(this.m_zoomCap, m_screenCentreX, m_screenCentreY);
		}

		/// <summary>
		/// Hands the target to a new CameraMotion, which replaces any motion already in CamMotion.
		/// </summary>
		public void startMultiStageZoom(double targetZoom, double xPos, double yPos)
		{
			CamMotion = new KingdomsUnity.GameWorld.WorldMap.CameraMotion(this, targetZoom, xPos, yPos);
		}

		/// <summary>
		/// Runs one stage of a staged zoom toward m_stagedTargetX/Y and m_stagedTargetZoom. The
		/// normal order is 0 out to 9.5, 1 out to 3.5, 2 out to the cap at the midpoint, 3 in to
		/// 3.5 on the target, 4 in to 9.5 on the target, 5 in to the final zoom. Close targets skip
		/// stages, and m_zoomStage becomes the next stage, or -1 once finished.
		/// </summary>
		public void nextStageZoom(bool initialStage)
		{
			global::UniversalDebugLog.Log("stage: " + m_zoomStage);
			// A negative stage means no staged zoom is active.
			if (m_zoomStage < 0)
			{
				return;
			}

			int	curStage = m_zoomStage;

			switch (curStage)
			{
				case 0:
					// pre-zoom out - two outs for everything but a short distance on top zoom, and 1 for the others
					if (m_stagedTargetZoom == ((double)ARMY_ARROW_ZOOM_THRESHOLD + 17))
					{
						// if we're within 100 units, skip steps closer — the distance between the map positions is very close
						double distance = (m_screenCentreX - m_stagedTargetX)*(m_screenCentreX - m_stagedTargetX) + (m_screenCentreY - m_stagedTargetY)*(m_screenCentreY - m_stagedTargetY);

						// These distances are squared: 10000 is 100 units, and (100 + 75)^2 =
						// 30625 is 175 units. Example: offsets of 60 and 80 give 3600 + 6400 =
						// 10000, which is not under 10000, so the code goes to stage 4 instead of
						// 5.
						if (distance < 10000)
						{
							curStage = 5;
						}
						else if (distance < ((100 + 75) * (100 + 75)))
						{
							curStage = 4;
						}
					}

					if (curStage == 0)
                    {
						setZooming(9.5, m_screenCentreX, m_screenCentreY, initialStage);
                    }
					else if (curStage == 4)
					{
						// (centre - target) / 2 + target is the midpoint. Example: centre 1000 and
						// target 1400 give 1200, so the skipped zoom-out still pans halfway.
						setZooming(9.5, (m_screenCentreX - m_stagedTargetX) / 2 + m_stagedTargetX, (m_screenCentreY - m_stagedTargetY) / 2 + m_stagedTargetY, initialStage);
					}
					else if (curStage == 5)
					{
						// if we're within 100 units, skip more steps, jump straight to the final zoom on the target
						m_zoomStage = curStage + 1;
						setZooming(((double)ARMY_ARROW_ZOOM_THRESHOLD + 17), m_stagedTargetX, m_stagedTargetY, initialStage);
					}
					break;
				case 1:
					// post zoom out, && pre zoom in - not required if we're already zoomed past 4, and will have to determine if close as well.
					if (m_stagedTargetZoom >= 9.5)
					{
						// if the target pos is within 600 units, don't do the next stage (3.5)
						double distance = (m_screenCentreX - m_stagedTargetX)*(m_screenCentreX - m_stagedTargetX) + (m_screenCentreY - m_stagedTargetY)*(m_screenCentreY - m_stagedTargetY);

						// 360000 is 600 squared. When the target is that close, the stage jumps to
						// 3, so the cap zoom of stage 2 is skipped and the zoom to 3.5 pans to the
						// midpoint instead.
						if (distance < 360000) // 600 units
						{
							curStage = 3;
						}
					}

					if (curStage == 1)
					{
						setZooming(3.5, m_screenCentreX, m_screenCentreY, initialStage);
					}
					else
					{
						setZooming(3.5, (m_screenCentreX - m_stagedTargetX) / 2 + m_stagedTargetX, (m_screenCentreY - m_stagedTargetY) / 2 + m_stagedTargetY, initialStage);
					}
					break;
				case 2:
					//  the middle zoom doesn't really need to exist if we've already zoomed past it, but it makes the flow easier
					setZooming(m_zoomCap, (m_screenCentreX - m_stagedTargetX) / 2 + m_stagedTargetX, (m_screenCentreY - m_stagedTargetY) / 2 + m_stagedTargetY, initialStage);
					// Zooms out to the cap while moving halfway toward the target.
					break;
				case 3:
					setZooming(3.5, m_stagedTargetX, m_stagedTargetY, initialStage);
					break;
				case 4:
					setZooming(9.5, m_stagedTargetX, m_stagedTargetY, initialStage);
					break;
				case 5:
					m_zoomStage = curStage + 1;
					setZooming(((double)ARMY_ARROW_ZOOM_THRESHOLD + 17), m_stagedTargetX, m_stagedTargetY, initialStage);
					break;
			}

			// Advances past the stage just run, including any stage that was jumped to, so a jump
			// to 4 continues at 5 next time.
			m_zoomStage = curStage + 1;

			// From stage 3 on the camera is closing in on the target. The sequence ends early once
			// m_stagedTargetZoom is no higher than the zoom just requested, and centreMap(true)
			// runs after each of these stages.
			if (curStage >= 3)
			{
				if (m_stagedTargetZoom <= m_targetZoom)
				{
					// already zoomed into the village or region just forget the other zooms
					m_zoomStage = -1;
				}

				centreMap(true);
			}
		}

		/// <summary>
		/// Default entry: passes ZOOM_TIME as the fourth argument, to the overload that takes a
		/// zoom time rather than a stage flag.
		/// </summary>
		public void setZooming(double targetZoom, double xPos, double yPos)
		{
			global::UniversalDebugLog.Log("setZooming 3");
			setZooming(targetZoom, xPos, yPos, ZOOM_TIME);
		}
        
        /// <summary>
        /// Stage-aware wrapper that picks transition sounds and then starts the same timed zoom.
        /// The rate is the zoom change divided by ZOOM_TIME; only its sign matters here. Zero means
        /// a pure pan, negative means zooming out, positive means zooming in.
        /// </summary>
        public void setZooming(double targetZoom, double xPos, double yPos, bool initialStage)
        {
			global::UniversalDebugLog.Log("setZooming 1");
			if (initialStage)
			{
				double diff = (targetZoom - this.WorldZoom) / ZOOM_TIME;
				
				if (diff == 0)
				{
					// With no zoom change, the pan sound plays only if the centre actually moves.
					if (xPos != m_screenCentreX || yPos != m_screenCentreY)
					{
						// camera panning
						GameEngine.Instance.playInterfaceSound("WorldMap_map_moving_sideways");
					}
				}
				else if (diff < 0.0)
				{
					// Remembers that the staged zoom began by zooming out, so a later stage can
					// mark the turn to zooming in.
					m_multiStageSoundMode = 1;
					// camera zooming out
					GameEngine.Instance.playInterfaceSound("WorldMap_map_zooming_out");
				}
				else
				{
					// camera zooming in
					GameEngine.Instance.playInterfaceSound("WorldMap_map_zooming_in");
				}
			}
			else
			{
				// Later stages stay silent unless the sequence began by zooming out. The first
				// stage that zooms in then plays the zoom-in sound once, and mode 2 stops it from
				// repeating.
				if (m_multiStageSoundMode == 1)
				{
					double diff = (targetZoom - this.WorldZoom) / ZOOM_TIME;

					if (diff > 0.0)
					{
						GameEngine.Instance.playInterfaceSound("WorldMap_map_zooming_in");
						m_multiStageSoundMode = 2;
					}
				}
			}

			setZooming(targetZoom, xPos, yPos, ZOOM_TIME);
		}
        
        /// <summary>
        /// Like setZooming, but the zoom is capped at 27 and the duration grows with the distance
        /// travelled. The larger of the X and Y offsets is used, and beyond 300 units the duration
        /// is ZOOM_TIME times offset / 300. Example: offsets of 900 and 200 give 900, so the
        /// duration is ZOOM_TIME * 3. Offsets up to 300 keep ZOOM_TIME.
        /// </summary>
        public void setZoomingPaced(double targetZoom, double xPos, double yPos)
		{
			if (targetZoom > 27.0)
				targetZoom = 27.0;

            // go to this position at a rate of about units per second
            double diff = ZOOM_TIME;

			double xDist = Math.Abs(xPos - m_screenCentreX);
			double yDist = Math.Abs(yPos - m_screenCentreY);

			// Chebyshev distance: the larger of the two axis offsets sets the pace, not their sum
			// or the true straight-line distance.
			if (yDist > xDist)
				xDist = yDist;
			
			if (xDist > 300)
            {
                diff = diff * (xDist / 300);
            }

            // and the same for the zoom - otherwise the effect of the zoom on the position will mean the final 
			// position would be far too offset (especially if we're zooming right in to zoom level 27)
            setZooming(targetZoom, xPos, yPos, diff);
        }
		#endregion
	}
}
