/*
 * Builds and shows a one-time welcome popup that describes the rule set of the current game world.
 * EnterState only shows the popup background. The popup itself is created later from
 * PerFrameUpdate, on the first frame where the engine's local world data exists, and a flag stops
 * it from being created again. getAgeDescription picks a header and body text from the world's
 * ruleset and age flags and lays them out in a fixed-size container. showPopup hands that
 * container to the touch overlay with its close button hidden, and ExitState hides both the
 * background and the overlay popup.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// The state keeps no reference to the popup it shows; ExitState reaches it again through the
	/// touch overlay's HidePopup.
	/// </summary>
	internal class ScreenState_AgeDescrPopup : ScreenState
	{
		/// <summary>
		/// Set once the popup has been built and never cleared, so PerFrameUpdate builds at most
		/// one popup per instance however many frames the state stays active.
		/// </summary>
		private bool isInitialised = false;

		public ScreenState_AgeDescrPopup ()
		{
		}

		/// <summary>
		/// Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			// Only the background is shown here, because the popup content reads LocalWorldData,
			// which may still be null on entry; the content is built later from PerFrameUpdate.
			panel.popupBgd.Visible = true;
		}
	
		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = false;
			// Removes the overlay popup built by showPopup; that popup has its close button
			// hidden, so this call is where it goes away.
			InterfaceMgr.Instance.getTouchOverlay ().HidePopup ();
		}

		/// <summary>
		/// This is called each frame by our owner's CustomSelfDrawPanel.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel.</param>
		public override void PerFrameUpdate (TouchInterfacePanel panel)
		{
			// Runs the base state's per-frame work before the one-time popup check.
			base.PerFrameUpdate (panel);

			// getAgeDescription reads LocalWorldData.Alternate_Ruleset and
			// LocalWorldData.EraWorld, so the popup waits until that data is loaded; until then
			// this test fails each frame and only the background is visible.
			if(!isInitialised && GameEngine.Instance.LocalWorldData != null)
			{
				showPopup ();
				// The flag is set only after showPopup returns, so a call that throws leaves it
				// false and a later frame builds the popup again.
				isInitialised = true;
			}
		}
		
		/// <summary>
		/// Shows the popup.
		/// </summary>
		private void showPopup()
		{
			// Builds the content first and then gives it to the overlay, which returns the
			// TouchPopup used below to adjust its buttons.
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay ().GetPopup (getAgeDescription(), true);
			// With no close button the popup has no dismiss control of its own; it is removed when
			// ExitState calls HidePopup.
			popup.hideCloseButton ();
		}

		/// <summary>
		/// Gets the age description.
		/// </summary>
		private CSD.CSDControl getAgeDescription()
		{
			// If none of the branches below matches, both strings stay empty, and the container is
			// still built and shown with a blank header and body.
			string age = string.Empty;
			string ageDescription = string.Empty;
			
            // The branches are tested in order and only the first match sets the text.
            // Alternate_Ruleset equal to 1 is tested first and overrides any age flag. The age
            // flags follow from seventh down to second, so a world with several age flags set
            // shows the highest age's text. Inside each age branch, EraWorld chooses between the
            // Era wording and the Age wording.
            if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
            {
                age =          CommonTypes.SK.Text("WorldSelect_Dom_Heading1", "Welcome to Domination World!");
				// Here the item numbers "1. " to "8. " are added in code and a colon is appended
				// to the opening line. In the other branches each number is part of the text
				// passed to SK.Text, so renumbering there means editing those texts. Items are
				// joined with single newlines, and a blank line separates the list from the
				// closing sentence.
				ageDescription = CommonTypes.SK.Text("WorldSelect_Dom_body2", "New gameplay rules are in effect") + ":"  + System.Environment.NewLine + System.Environment.NewLine +
													"1. " + CommonTypes.SK.Text("WorldSelect_Dom_body3", "Interdiction cannot be used.") + Environment.NewLine +
													"2. " + CommonTypes.SK.Text("WorldSelect_Dom_body4", "Build speeds quadrupled for buildings and castles in villages and capitals.") + Environment.NewLine +
													"3. " + CommonTypes.SK.Text("WorldSelect_Dom_body5", "Research times reduced by half.") + Environment.NewLine +
													"4. " + CommonTypes.SK.Text("WorldSelect_Dom_body6", "Time limit of 180 days, after which the world ends.") + Environment.NewLine +
													"5. " + CommonTypes.SK.Text("WorldSelect_Dom_body7", "No Glory Rounds or Ages. The House with the most Glory when the world ends wins.") + Environment.NewLine +
													"6. " + CommonTypes.SK.Text("WorldSelect_Dom_body8", "Unique Platinum Card Pack with rare cards for players in the winning House, as well as Ultimate, Super and Random Card Packs.") + Environment.NewLine +
													"7. " + CommonTypes.SK.Text("WorldSelect_Dom_body9", "Other prizes for players who reach the top of each Leaderboard.") + Environment.NewLine +
													"8. " + CommonTypes.SK.Text("WorldSelect_Dom_body10", "New Anglo-Saxon era map borders.") + Environment.NewLine + Environment.NewLine +
													CommonTypes.SK.Text("WorldSelect_Dom_body11", "For more information on Domination World please check your mail.");
            }
			else if (GameEngine.Instance.World.SeventhAgeWorld)
			{
                // EraWorld comes from LocalWorldData while the age flags come from
                // GameEngine.Instance.World, so both objects feed the choice of text.
                if (GameEngine.Instance.LocalWorldData.EraWorld)
                {
                    age =          CommonTypes.SK.Text("WorldSelect_FinalEra_Header", "Welcome to the Final Era!");
				    // The opening line and the first two items use the WorldSelect_Era_body1 to
				    // body3 keys, which every Era branch repeats with the same default text. A
				    // change to that wording has to be made in each Era branch; only the later
				    // items and the closing note use era-specific keys.
				    ageDescription = CommonTypes.SK.Text("WorldSelect_Era_body1", "These changes are now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_Era_body2", "1. Armies, scouts, and monks move at increased speed.") + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_Era_body3", "2. Goods have been cleared from all Markets, with prices reset to their starting levels.") + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_FinalEra_body4", "3. The Faith Point cost for Interdiction and Excommunication has increased.") + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_FinalEra_body5", "4. Votes and officers in all capitals have been cleared and the Glory Race has restarted.") + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_FinalEra_body6", "5. Capital guilds can now be upgraded an additional five levels.") + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_FinalEra_body7", "6. No new players may join this game world. Only those who previously had a village on this world may enter it.") + System.Environment.NewLine + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_FinalEra_body8", "For more detailed information on the Final Era of Stronghold Kingdoms and the Royal Tower Mechanics please check your mail and visit the Wiki.");
                }
                else
                {
                    // Final Age text for a seventh-age world that is not an Era world; unlike the
                    // Era branches it has no closing note, and its list runs to ten items.
                    age = CommonTypes.SK.Text("WorldSelect_7thAge_Header", "Welcome to the Final Age!");
                    ageDescription =  CommonTypes.SK.Text("WorldSelect_7thAge_body1", "A unique endgame rule set is now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_02", "1. The Final Age begins with 150 'Royal Towers' on the map.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_03", "2. 'The Button' can be pressed by the Marshall of the House that controls all towers.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_04", "3. Pressing 'The Button' ends the world, determining which players claim each reward tier!") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_05", "4. The Glory Race has no end and Houses are no longer eliminated.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_06", "5. The first House to reach 1 million Glory points wins the Round and gains a star.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_07", "6. After each Glory Round towers respawn and tower control is reset.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_08", "7. Each Round brings the number of towers down by 10, with a minimum of 20.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_09", "8. A new 'Royal Towers' tab has been added to the Glory screen.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_10", "9. Capital guilds can now be upgraded an additional five levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_7thAge_body8", "10. No new players may join this game world.");
                }
			}
			else if(GameEngine.Instance.World.SixthAgeWorld)
			{
                // Same Era-versus-Age split as the seventh-age branch, with sixth-era keys used
                // from item 3 onward.
                if (GameEngine.Instance.LocalWorldData.EraWorld)
                {
                    age = CommonTypes.SK.Text("WorldSelect_6thEra_Header", "Welcome to the Sixth Era!");
                    ageDescription = CommonTypes.SK.Text("WorldSelect_Era_body1", "These changes are now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body2", "1. Armies, scouts, and monks move at increased speed.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body3", "2. Goods have been cleared from all Markets, with prices reset to their starting levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_6thEra_body4", "3. The Faith Point cost for Interdiction and Excommunication has increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_6thEra_body5", "4. Votes and officers in all capitals have been cleared and the Glory Race has restarted.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_6thEra_body6", "5. The cost to recruit troops in capitals has been halved.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_6thEra_body7", "6. Weapons can now be found in stashes.") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_6thEra_body8", "For more detailed information on the Sixth Era please check the Wiki.");
                }
                else
                {
                    age = CommonTypes.SK.Text("WorldSelect_6thAge_Header", "Welcome to the Sixth Age!");
                    // This list mixes keys with the SixthAge_Mail prefix and keys with the
                    // WorldSelect prefix, so its texts are looked up under two prefixes.
                    ageDescription = CommonTypes.SK.Text("WorldSelect_6thAge_body1", "Please be aware of the following changes:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("SixthAge_Mail_03", "1. The cost to recruit troops in capitals has been halved.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_6thAge_body", "2. The speed of armies and scouts is increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("SixthAge_Mail_05", "3. Monk movement speed has been doubled.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("SixthAge_Mail_06", "4. Weapons can now be found in stashes.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("SixthAge_Mail_07", "5. Weapons can once again be bought and sold at markets.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("SixthAge_Mail_08", "6. The maximum faction size is now 10 players.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("SixthAge_Mail_09", "7. 1 million Glory Points are required to win each Glory Round.");
                                                                                
                }
			}
			else if(GameEngine.Instance.World.FifthAgeWorld)
			{
                if (GameEngine.Instance.LocalWorldData.EraWorld)
                {
                    // Item 9 states a figure (60 members, one-third Glory) inside its display
                    // text; nothing here computes it.
                    age = CommonTypes.SK.Text("WorldSelect_5thEra_Header", "Welcome to the Fifth Era!");
                    ageDescription = CommonTypes.SK.Text("WorldSelect_Era_body1", "These changes are now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body2", "1. Armies, scouts, and monks move at increased speed.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body3", "2. Goods have been cleared from all Markets, with prices reset to their starting levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body4", "3. The Faith Point cost for Interdiction and Excommunication has increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body5", "4. Votes and officers in all capitals have been cleared and the Glory Race has restarted.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body6", "5. Military Schools can be upgraded to level 5.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body7", "6. Treasure Castles are twice as likely to appear.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body8", "7. Only members of a House can be candidates for County elections.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body9", "8. To be eligible for the office of sheriff, a candidate must belong to a House which controls at least 30% of the parishes in the county.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body10", "9. Large Houses gain Glory more slowly than small Houses.  A House with 60 members will gain one-third the amount of Glory that would be normally gained.") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_5thEra_body11", "For more detailed information on the Fifth Era please check the Wiki.");
                }
                else
                {
                    age =          CommonTypes.SK.Text("WorldSelect_5thAge_Header", "Welcome to the Fifth Age!");
				    // The opening line reuses the WorldSelect_2ndAge_body1 key, as do the Fourth,
				    // Third and Second Age branches, so those four Age popups share one heading
				    // sentence.
				    ageDescription = CommonTypes.SK.Text("WorldSelect_2ndAge_body1", "A new rule set is now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("FifthAge_Mail_03", "1. Military Schools can be upgraded to level 5.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("FifthAge_Mail_04", "2. Treasure Castles are twice as likely to appear.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("FifthAge_Mail_05", "3. All factions and houses have been disbanded.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("FifthAge_Mail_06", "4. All capital forums and walls have been cleared.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("FifthAge_Mail_07", "5. Only members of a House can be candidates for County elections.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("FifthAge_Mail_08", "6. To be eligible for the office of sheriff, a candidate must belong to a House which controls at least 30% of the parishes in the county.") + System.Environment.NewLine +
						CommonTypes.SK.Text("WorldSelect_5thAge_body8", "7. Large Houses gain Glory more slowly than small Houses.");
                }
			}
			else if(GameEngine.Instance.World.FourthAgeWorld)
			{
                // The Fourth Era and Fourth Age lists share several rules, such as the village
                // cap, the Military School and the honour cost, but each list uses its own keys,
                // so shared rules are worded separately.
                if (GameEngine.Instance.LocalWorldData.EraWorld)
                {
                    age = CommonTypes.SK.Text("WorldSelect_4thEra_Header", "Welcome to the Fourth Era!");
                    ageDescription = CommonTypes.SK.Text("WorldSelect_Era_body1", "These changes are now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body2", "1. Armies, scouts, and monks move at increased speed.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body3", "2. Goods have been cleared from all Markets, with prices reset to their starting levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body4", "3. The Faith Point cost for Interdiction and Excommunication has increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body5", "4. Votes and officers in all capitals have been cleared and the Glory Race has restarted.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body6", "5. Crown Princes may now own up to 40 villages.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body7", "6. A Military School can be built in a parish, which gives access to Bombards.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body8", "7. Certain upgradable Parish buildings can now gain 5 additional levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body9", "8. Players who own more than 10 villages will no longer have to pay the extra honour cost to regain a village, if one of their villages is lost.") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thEra_body10", "For more detailed information on the Fourth Era please check the Wiki.");
                }
                else
                {
                    age = CommonTypes.SK.Text("WorldSelect_4thAge_Header", "Welcome to the Fourth Age!");
                    ageDescription = CommonTypes.SK.Text("WorldSelect_2ndAge_body1", "A new rule set is now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body2", "1. Crown Princes may now own up to 40 villages.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body3", "2. Army and Scout movement speeds are three times faster than in the First Age.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body4", "3. Weapons can no longer be sold or purchased at Markets.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body5", "4. Goods have been cleared from all Markets, with prices reset to their starting level.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body6", "5. The Faith Point cost for Interdiction has been increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body7", "6. A Military School can be built in a parish, which gives access to Bombards.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_4thAge_body8", "7. Players who own more than 10 villages will no longer have to pay the extra honour cost to regain a village, if one of their villages is captured.");
                                                                               
                }
            }
			else if(GameEngine.Instance.World.ThirdAgeWorld)
			{
                if (GameEngine.Instance.LocalWorldData.EraWorld)
                {
                    age = CommonTypes.SK.Text("WorldSelect_3rdEra_Header", "Welcome to the Third Era!");
                    ageDescription = CommonTypes.SK.Text("WorldSelect_Era_body1", "These changes are now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body2", "1. Armies, scouts, and monks move at increased speed.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body3", "2. Goods have been cleared from all Markets, with prices reset to their starting levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body4", "3. The Faith Point cost for Interdiction and Excommunication has increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body5", "4. Votes and officers in all capitals have been cleared and the Glory Race has restarted.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body6", "5. More Glory is earned for holding territory.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body7", "6. Crown Princes may now access up to 30 villages.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body8", "7. Honour production has been increased for Banqueting and for Popularity.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body9", "8. Honor received from destroying hostile AI castles has been increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body10", "9. Certain upgradeable parish buildings can now gain additional levels.") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_3rdEra_body11", "For more detailed information on the Third Era please check the Wiki.");
                }
                else
                {
                    // Unlike most other items, the Third Age items end without a full stop; they
                    // are shown exactly as returned.
                    age =          CommonTypes.SK.Text("WorldSelect_3rdAge_Header", "Welcome to the Third Age!");
				    ageDescription = CommonTypes.SK.Text("WorldSelect_2ndAge_body1", "A new rule set is now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_3rdAge_body2", "1. Crown Princes may now access up to 30 villages") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_3rdAge_body3", "2. Honour production has been increased by 900% for Banqueting and 300% for Popularity") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_3rdAge_body4", "3. Goods have been cleared from all Markets, with prices reset to their starting levels") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_3rdAge_body5", "4. All in-game Factions and Houses have been disbanded") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_3rdAge_body6", "5. Certain upgradeable parish buildings can now gain additional levels") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_3rdAge_body7", "6. The rate at which Glory is gained has been rebalanced");
                }
			}
			else if(GameEngine.Instance.World.SecondAgeWorld)
			{
                if (GameEngine.Instance.LocalWorldData.EraWorld)
                {
                    age = CommonTypes.SK.Text("WorldSelect_2ndEra_Header", "Welcome to the Second Era!");
                    ageDescription = CommonTypes.SK.Text("WorldSelect_Era_body1", "These changes are now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body2", "1. Armies, scouts, and monks move at increased speed.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_Era_body3", "2. Goods have been cleared from all Markets, with prices reset to their starting levels.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_2ndEra_body4", "3. The Faith Point cost for Interdiction and Excommunication has increased.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_2ndEra_body5", "4. Votes and officers in all capitals have been cleared and the Glory Race has restarted.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_2ndEra_body6", "5. More Glory is earned for holding territory.") + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_2ndEra_body7", "6. Monks can influence voting at the county level.") + System.Environment.NewLine + System.Environment.NewLine +
                        CommonTypes.SK.Text("WorldSelect_2ndEra_body8", "For more detailed information on the Second Era please check the Wiki.");
                }
                else
                {
                    age =          CommonTypes.SK.Text("WorldSelect_2ndAge_Header", "Welcome to the Second Age!");
				    // Second Age is the last branch tested; a world with no matching age flag and
				    // no alternate ruleset of 1 gets none of these texts.
				    ageDescription = CommonTypes.SK.Text("WorldSelect_2ndAge_body1", "A new rule set is now in effect:") + System.Environment.NewLine + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_2ndAge_body2", "1. Armies move across the world map at double speed.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_2ndAge_body3", "2. Three times as much Glory is earned for holding territory.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_2ndAge_body4", "3. Monks can influence voting at county level, with high voting costs and caps at county, province and country level.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_2ndAge_body5", "4. Interdicting and excommunicating villages costs twice the usual amount.") + System.Environment.NewLine +
					    CommonTypes.SK.Text("WorldSelect_2ndAge_body6", "5. At the end of the Second Age Glory Race players will be given unique treasures for their victory and a 'Champion Pack'.");
                }
			}
			
			// The container has a fixed size, and nothing here resizes it to fit the text; the
			// body label is sized to fill whatever space the header leaves.
			CSD.CSDControl container = new CSD.CSDControl();
            // The design size of 725 by 400 is multiplied by UIScale; for example, with UIScale 2
            // the container is 1450 by 800.
            container.Size = new Size(725 * InterfaceMgr.UIScale, 400 * InterfaceMgr.UIScale);

			// The header label spans the full container width and takes the height of its measured
			// text, so the body can be placed directly under it.
			CSD.CSDLabel ageEntryLabel = CSD.CSDLabel.HeaderText ();
			ageEntryLabel.Alignment = CSD.CSD_Text_Alignment.CENTER_CENTER;
			ageEntryLabel.Text = age;
			ageEntryLabel.Size = new Size (container.Width, ageEntryLabel.TextSize.Height);
			// The header is given no position, so it stays at the container's default origin; its
			// Rectangle.Bottom is used below to place the body.
			container.addControl (ageEntryLabel);

			CSD.CSDLabel ageEntryBody = CSD.CSDLabel.LabelText ();
			// CENTER_LEFT keeps the numbered lines left-aligned within the body area.
			ageEntryBody.Alignment = CSD.CSD_Text_Alignment.CENTER_LEFT;
			ageEntryBody.Text = ageDescription;
			// The width leaves one padding margin on each side, and the height is what remains
			// under the header after one padding gap. For example, with UIScale 1, padding 10 and
			// a header 30 tall, the body is 725 - 20 = 705 wide and 400 - 30 - 10 = 360 tall.
			ageEntryBody.Size = new Size (container.Width - (InterfaceMgr.padding * 2), container.Height - ageEntryLabel.Height - InterfaceMgr.padding);
			// The body sits one padding gap below the header. With the header at y 0 and the
			// numbers above, y = 30 + 10 = 40, and the body's bottom is 40 + 360 = 400, exactly
			// the container height, so any change to the body's height or position must be made to
			// both.
			ageEntryBody.Position = new Point(InterfaceMgr.padding, ageEntryLabel.Rectangle.Bottom + InterfaceMgr.padding);
			container.addControl (ageEntryBody);
			// Returned without a parent; showPopup gives it to the overlay popup as content.
			return container;
		}
	}
}
