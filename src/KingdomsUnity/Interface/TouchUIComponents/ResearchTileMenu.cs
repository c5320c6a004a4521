/*
 * Touch menu listing research cards for one category, with tabs for industry, military, farming
 * and education, a button to the research tree, and resource circles for premium tokens, research
 * points, the queue and the current research. populateMenu rebuilds the cards from a copy of the
 * player's research in which the in-progress item and each queued item are added with copyAndAdd,
 * keeping types not yet at their last level whose next step is open. A card's button calls
 * startResearch, which reads the type from the clicked control's Data and asks the world to
 * research it; the callback rebuilds the last category. The circles open popovers anchored to the
 * tapped control, and a tap while a popover is open closes it instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using KingdomsUnity.Interface;
using Kingdom;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	class ResearchTileMenu :HorizontalTileMenu
	{
		private TouchResourceCircle currentResearch = new TouchResourceCircle(GameResource.CURRENT_RESEARCH);
		public TouchResourceCircle researchQueue = new TouchResourceCircle(GameResource.RESEARCH_QUEUE);
		private TouchResourceCircle researchPoints = new TouchResourceCircle(GameResource.RESEARCH_POINTS);
		private OtherWidgets.TouchResourceDisplay premium = new OtherWidgets.TouchResourceDisplay(new GameResource[] { GameResource.PREMIUM_TOKEN});
		private TouchSmallButton Military = new TouchSmallButton();
		private TouchSmallButton Industry = new TouchSmallButton();
		private TouchSmallButton Farming = new TouchSmallButton();
		private TouchSmallButton Education = new TouchSmallButton();
		private TouchSmallButton Tree = new TouchSmallButton();
		private List<MenuTile> tiles = new List<MenuTile>();
		public ResearchTileMenu():base()
		{
			Military.ImageNorm = GFXLibrary.tab_5b_normal;
			Industry.ImageNorm = GFXLibrary.TouchCardCategory_Resources;
			Farming.ImageNorm = GFXLibrary.TouchCardCategory_Food;
			Education.ImageNorm = GFXLibrary.tab_3b_normal;
			Tree.ImageNorm = GFXLibrary.TouchTechTree;

			Military.Size = InterfaceMgr.minButtonSize;
			Industry.Size = InterfaceMgr.minButtonSize;
			Farming.Size = InterfaceMgr.minButtonSize;
			Education.Size = InterfaceMgr.minButtonSize;
			Tree.Size = InterfaceMgr.minButtonSize;

			Military.addLabel(SK.Text("Research_Military", "Military"));
			Industry.addLabel(SK.Text("Research_Industry", "Industry"));
			Farming.addLabel(SK.Text("Research_Farming", "Farming"));
			Education.addLabel(SK.Text("Research_Education", "Education"));
			Tree.addLabel(SK.Text("Touch_TechTree", "Tree"));

			// Tab Data values match the MENUCAT constants, because tabSwitch passes the tapped
			// tab's Data straight to populateMenu.
			Military.Data = 1;
			Industry.Data = 0;
			Farming.Data = 2;
			Education.Data = 3;

			Military.setClickDelegate(tabSwitch);
			Industry.setClickDelegate(tabSwitch);
			Farming.setClickDelegate(tabSwitch);
			Education.setClickDelegate(tabSwitch);
			Tree.setClickDelegate(openTree);

			AddCardButton(262150);
			addOption(Industry);
			addOption(Military);
			addOption(Farming);
			addOption(Education);
			addOption(Tree);

			addResource(premium);
			premium.ExtendOffScreen();
			addResource(researchPoints);

			premium.ShowResources();
			researchPoints.ShowResources();
			addResource(researchQueue);

			addResource(currentResearch);

			currentResearch.setClickDelegate(toggleCurrentResearchPopover);
			researchQueue.setClickDelegate(openResearchQueue);
			researchPoints.setClickDelegate(buyPoint);

		}

		/// <summary>
		/// Category of the last populated page, reused by refreshes, by research callbacks and by
		/// openTree.
		/// </summary>
		int lastCategory = 0;
		public const int MENUCAT_INDUSTRY = 0;
		public const int MENUCAT_MILITARY = 1;
		public const int MENUCAT_FARMING = 2;
		public const int MENUCAT_EDUCATION = 3;
		/// <summary>
		/// Categories at or above this value lock the tabs; only this one has a layout, and higher
		/// values throw.
		/// </summary>
		public const int MENUCAT_TUTORIALARTS = 4;

		private void openTree()
		{
			// The tree opens nested, starting at the category last shown.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_ResearchTree(lastCategory));
		}


		private void treeSwitch()
		{
			InterfaceMgr.Instance.closePopover();
			// The category comes from the tapped control's Data; with no tapped control nothing
			// opens.
			if (CustomSelfDrawPanel.StaticClickedControl == null)return;
			int category = CustomSelfDrawPanel.StaticClickedControl.Data;
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_Research(category));
		}

		private void buyPoint()
		{
			// Resource circle popups can be turned off globally, and then taps are ignored.
			if (TouchResourceCircle.AllInfoPopupsDisabled)
				return;


			if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
			{
				InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			}
			else
			{

				var anchor = CustomSelfDrawPanel.StaticClickedControl;  //the control was clicked on	


				Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor.DrawRectangle, true);
				// After a purchase, refereshMenu rebuilds the current category without the reveal
				// effect.
				popover.AttachLayout(new KingdomsUnity.Interface.TouchUIComponents.Popovers.BuyResearchPointPopoverLayout(refereshMenu));
			}




		}


		CommonTypes.ResearchData fakeResearchData;
		/// <summary>
		/// Returns the live data when researchingType is negative, meaning nothing is in progress.
		/// Otherwise it chains copyAndAdd calls: first the in-progress type with false, then each
		/// queued id in queue order with true, so the cards are chosen from research with those
		/// steps added.
		/// </summary>
		private CommonTypes.ResearchData GetFakeResearchData()
		{



			CommonTypes.ResearchData real = GameEngine.Instance.World.userResearchData;

			if (real.researchingType >= 0)
			{
				CommonTypes.ResearchData basecop = real.copyAndAdd(real.researchingType, false);

				if (real.research_queueEntries != null)
				{
					foreach (var id in real.research_queueEntries)
						basecop = basecop.copyAndAdd(id, true);
				}
				return basecop;
			}
			else
				return real;
		}


		private void refereshMenu()
		{
			populateMenu(lastCategory, false);
		}

		/// <summary>
		/// Rebuilds the page from scratch: clears content and cards, resets highlights, picks the
		/// category's layout and highlights its tab, builds cards, lays them out, optionally
		/// reveals them, and refreshes the queue and current research circles.
		/// </summary>
		public void populateMenu(int category, bool revealEffect)
		{
			MenuContent.clearControls();

			lastCategory = category;
			tiles.Clear();


			Military.Highlighted = false;
			Industry.Highlighted = false;
			Farming.Highlighted = false;
			Education.Highlighted = false;
			Tree.Highlighted = false;



			int[] layout;


			bool inDynastyOrTutorial = false;
			// On the tutorial page all five option buttons lose their delegates, so taps on them
			// do nothing; other categories restore them.
			if (category >= MENUCAT_TUTORIALARTS)
			{
				inDynastyOrTutorial = true;
				Military.setClickDelegate((CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate)null);
				Industry.setClickDelegate((CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate)null);
				Farming.setClickDelegate((CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate)null);
				Education.setClickDelegate((CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate)null);
				Tree.setClickDelegate((CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate)null);
			}else
			{
				Military.setClickDelegate(tabSwitch);
				Industry.setClickDelegate(tabSwitch);
				Farming.setClickDelegate(tabSwitch);
				Education.setClickDelegate(tabSwitch);
				Tree.setClickDelegate(openTree);
	
			}


			switch (category)
			{
				case MENUCAT_INDUSTRY:
					layout = CommonTypes.ResearchData.industryResearchLayout;
					Industry.Highlighted = true;
					break;
				case MENUCAT_MILITARY:
					layout = CommonTypes.ResearchData.militaryResearchLayout;
					Military.Highlighted = true;
					break;
				case MENUCAT_FARMING:
					layout = CommonTypes.ResearchData.farmingResearchLayout;
					Farming.Highlighted = true;
				
					break;
				case MENUCAT_EDUCATION:
					Education.Highlighted = true;

					// Alternate_Ruleset 1 uses the second education layout.
					if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset != 1)
					{
						layout = CommonTypes.ResearchData.educationResearchLayout;
					}
					else
					{
						layout = CommonTypes.ResearchData.educationResearchLayout2;
					}
					break;



				case MENUCAT_TUTORIALARTS:
					Education.Highlighted = true;
					layout = new int[] { 59 };
					break;
				default:
					// Any category outside 0 to 4 is rejected.
					throw new ArgumentException("Tab did not return a valid research category");
			}

			int rank = GameEngine.Instance.World.getRank();
			int subrank = GameEngine.Instance.World.getRankSubLevel();


			int researchBlocker = -1;
			bool researchBlockedByEffect = false;

			//this makes a fake copy of research for menu to view. 
			fakeResearchData = GetFakeResearchData();
			{
				double fakePoints = fakeResearchData.research_points;

				// Each layout type is checked against the projected data: it is skipped once its
				// valid level reaches getNumLevels for the player's rank, and shown only when
				// isResearchStepOpen reports its next step open.
				for (int num = 0; num < layout.Length; num++)
				{
					int type = layout[num];

					int level = fakeResearchData.getValidResearch(type);
					bool maxedOut = level >= CommonTypes.ResearchData.getNumLevels(type, rank, GameEngine.Instance.LocalWorldData);
					if (maxedOut)
						continue;

					if (fakeResearchData.isResearchStepOpen(type, (int)fakeResearchData.research[type], rank, 0, ref researchBlocker, ref researchBlockedByEffect, GameEngine.Instance.LocalWorldData.EraWorld))
					{
						ResearchTile menuItem;
						// Without research points the card is still built, but its button gets no
						// delegate.
						if (fakePoints > 0)
						{
							menuItem =new ResearchTile(type, level, startResearch);
						}
						else
						{
							menuItem = new ResearchTile(type, level, null);
						}
						tiles.Add(menuItem);
					}
				}
			}

			layoutTiles(tiles);

			if (revealEffect)
			{
				revealTiles(tiles, true);
			}
			//show current research if not running premium
			currentResearch.Visible = !GameEngine.Instance.premiumTokenManager.PremiumInPlay;
			researchQueue.ShowResources();
			currentResearch.ShowResources();
	
		}

		private void tabSwitch()
		{
			InterfaceMgr.Instance.closePopover();
			UniversalDebugLog.Log("clicked tab" + CustomSelfDrawPanel.StaticClickedControl.Data);
			populateMenu(CustomSelfDrawPanel.StaticClickedControl.Data, true);

		}

		public override void  unityOverridableUpdate(System.Drawing.Point parentLocation)
		{

			base.unityOverridableUpdate(parentLocation);

			int researchTypeInProgress = fakeResearchData.researchingType;
			int currentResearchDays = 0;
			if (researchTypeInProgress >= 0 && researchTypeInProgress < fakeResearchData.research.Length)
				currentResearchDays = fakeResearchData.research[fakeResearchData.researchingType];


			// Each frame research points refresh, then either the queue circle when premium is in
			// play or the current research circle otherwise.
			researchPoints.ShowResources();
			if (GameEngine.Instance.premiumTokenManager.PremiumInPlay)
			{
				researchQueue.ShowResources();
			}
			else
			{

				currentResearch.ShowResources();
			}


		}


		private void startResearch()
		{
			// Data on the tapped button holds the research type set by ResearchTile.
			int type = CustomSelfDrawPanel.StaticClickedControl.Data;
			GameEngine.Instance.World.doResearch(type, onResearchChanged);
			// Cards are cleared at once; onResearchChanged rebuilds them when the world calls
			// back.
			MenuContent.clearControls();

		}

		private void cancelResearch()
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			CommonTypes.ResearchData research = GameEngine.Instance.World.UserResearchData;
			if (research == null)
				return;
			int researchTypeInProgress = research.researchingType;
			if (researchTypeInProgress >= 0)
			{
				InterfaceMgr.Instance.showAlert(CommonTypes.ResearchData.getResearchName(researchTypeInProgress) + " " + SK.Text("Touch_Cancelled","cancelled"));
				// A type of -1 stops the research in progress, and the menu is rebuilt through the
				// same callback.
				GameEngine.Instance.World.doResearch(-1, onResearchChanged);
				MenuContent.clearControls();
			}
			else
			{
				InterfaceMgr.Instance.showAlert("nothing in the queue");
			}
		}

		private void onResearchChanged()
		{
			populateMenu(lastCategory, false);
		}

		/// <summary>
		/// Tapping the current research circle toggles a popover whose cancel action calls
		/// cancelResearch.
		/// </summary>
		private void toggleCurrentResearchPopover()
		{


			if (TouchResourceCircle.AllInfoPopupsDisabled)
				return;


			if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
			{
				InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			}
			else
			{
			
				var anchor = CustomSelfDrawPanel.StaticClickedControl;  //the control was clicked on	
				// The tapped circle is kept as the anchor; with none, no popover opens.
				InterfaceMgr.Instance.closePopover();

				if (anchor != null)
				{

					Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor.DrawRectangle, true);
					popover.AttachLayout(new CancelResearchPopoverLayout(cancelResearch));
				}

			}


		}

		private void openResearchQueue()
		{

			if (TouchResourceCircle.AllInfoPopupsDisabled)
				return;


			if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
			{
				InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			}
			else
			{
			
				var anchor = CustomSelfDrawPanel.StaticClickedControl;  //the control was clicked on	
				InterfaceMgr.Instance.closePopover();


				if (anchor == null)
					return;

				Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor.DrawRectangle, true);


				// Without premium in play, a popover asking for a premium token is shown instead
				// of the queue.
				if (GameEngine.Instance.premiumTokenManager.PremiumInPlay)
				{
					popover.AttachLayout(new ResearchQueuePopoverLayout());
				}
				else
				{

					popover.AttachLayout(new PremiumTokenRequiredPopover());

				}
			}


		}
	}
}
