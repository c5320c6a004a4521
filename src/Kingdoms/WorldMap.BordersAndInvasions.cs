/*
 * Draws the world map's borders, seas, parish fills, the selection line, the range ring and army
 * icons, and turns taps and server replies into map state. Every drawing method maps world points
 * to screen pixels the same way, by the point's offset inside screenRect scaled to m_screenWidth
 * and m_screenHeight, and sizes its lines from m_worldScale through borderWidth. Polygons are
 * buffered between gfx.startPoly and gfx.drawBufferedPolygons, and lines between startThickLine
 * and drawThickLines. manageDynamicLines has to run before drawInterVillageLines, which only draws
 * what it left in interVillageLines. The invasion queries read invasionInfo, which stays null
 * until the reply to downloadAIInvasionInfo arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;
using DXGraphics;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;

namespace Kingdoms
{
	/// <summary>
	/// The world map's area borders, seas, parishes, lines, armies and invasion markers, drawn
	/// with the same thick-line and polygon calls as the county and province pieces.
	/// </summary>
	public partial class WorldMap
	{
		int TILEMAP_WIDTH = 0;
		int TILEMAP_HEIGHT = 0;
		/// <summary>
		/// Rebuilt by manageDynamicLines on every call, so it holds at most one line.
		/// </summary>
		List<InterVillageLine> interVillageLines = new List<InterVillageLine>();
		static readonly Color seaColour = Color.FromArgb(255, 60, 110, 160);

		float borderWidth(float factor)
		{
			// Width grows with zoom: with m_worldScale 8 and factor 3 it is (8 - 2) / 3 * 3 = 6
			// pixels.
			float width = ((float)m_worldScale - 2f) / 3f * factor;
			// Clamped so borders stay one pixel wide at low zoom; below a scale of 2 the formula
			// would even go negative.
			return width < 1 ? 1 : width;
		}

		void drawBorders(RectangleF screenRect, WorldPointList[] areas, float width, Color col)
		{
			// A list that is still null draws nothing.
			if (areas == null)
			{
				return;
			}
			foreach (WorldPointList wpl in areas)
			{
				drawProvinceBorder(screenRect, wpl, width, col);
			}
		}

		void drawCountryBorders(RectangleF screenRect)
		{
			// Country borders are the widest (factor 3) and fully opaque.
			drawBorders(screenRect, countryList, borderWidth(3f), Color.FromArgb(255, 20, 20, 20));
		}

		void drawProvinceBorders(RectangleF screenRect, bool thick, bool dark)
		{
			// The light variant is semi-transparent (alpha 160).
			drawBorders(screenRect, provincesList, borderWidth(thick ? 2f : 1f), dark ? Color.FromArgb(255, 40, 40, 40) : Color.FromArgb(160, 80, 80, 80));
		}

		void drawCountyBorders(RectangleF screenRect, bool thick)
		{
			drawBorders(screenRect, countyList, borderWidth(thick ? 1.5f : 1f), Color.FromArgb(200, 60, 60, 60));
		}

		void drawRegionsBorder(RectangleF screenRect, bool thick)
		{
			drawBorders(screenRect, regionList, borderWidth(thick ? 1f : 0.5f), Color.FromArgb(120, 60, 60, 60));
		}

		void drawSeas(RectangleF screenRect)
		{
			if (seaList == null)
			{
				return;
			}
			// drawAreaPoly only adds to the buffer; all seas are drawn together when it is
			// flushed.
			gfx.startPoly();
			foreach (WorldPointList wpl in seaList)
			{
				drawAreaPoly(screenRect, wpl, seaColour);
			}
			gfx.drawBufferedPolygons();
		}

		/// <summary>
		/// Parishes are filled in their owners' colours, as counties are in drawCountyPoly.
		/// </summary>
		void drawRegions(RectangleF screenRect)
		{
			if (regionList == null)
			{
				return;
			}
			gfx.startPoly();
			foreach (WorldPointList wpl in regionList)
			{
				// Each parish is coloured from its village colour, passed through getAreaColour.
				drawAreaPoly(screenRect, wpl, getAreaColour(getVillageColour(wpl), wpl));
			}
			gfx.drawBufferedPolygons();
		}

		void drawCountryPolyPlayback(RectangleF screenRect)
		{
			gfx.startPoly();
			// n follows countryList order, so the nth country is coloured by its owner on
			// playbackDay.
			int n = 0;
			foreach (WorldPointList wpl in countryList)
			{
				drawAreaPoly(screenRect, wpl, areaColorList[getPlaybackCountryHouse(playbackDay, n++)]);
			}
			gfx.drawBufferedPolygons();
		}

		/// <summary>
		/// The selected own village is joined to the village picked as a target.
		/// </summary>
		void manageDynamicLines()
		{
			// Cleared first, so a line disappears as soon as either selection is dropped.
			interVillageLines.Clear();
			int from = InterfaceMgr.Instance.OwnSelectedVillage;
			int to = InterfaceMgr.Instance.SelectedVillage;
			// A line is added only when both indices are set (not -1), differ and lie inside
			// villageList.
			if (from >= 0 && to >= 0 && from != to && villageList != null && from < villageList.Length && to < villageList.Length)
			{
				InterVillageLine line = new InterVillageLine();
				line.style = InterVillageLinesStyles.SELECT_GREEN_YELLOW_TAPER;
				line.start = new PointF(villageList[from].x, villageList[from].y);
				line.end = new PointF(villageList[to].x, villageList[to].y);
				interVillageLines.Add(line);
			}
		}

		void drawInterVillageLines(RectangleF screenRect)
		{
			foreach (InterVillageLine line in interVillageLines)
			{
				// VASSAL_BLUE lines are blue and every other style is green, so the selection line
				// built above draws green.
				Color col = line.style == InterVillageLinesStyles.VASSAL_BLUE ? Color.FromArgb(255, 40, 80, 220) : Color.FromArgb(255, 120, 220, 60);
				gfx.startThickLine(col, borderWidth(2f) * line.widthScalar);
				gfx.setThickLineRadius((float)m_worldScale);
				// World to screen: with Left 100, Width 200, X 150 and an 800-pixel screen, (150 -
				// 100) / 200 * 800 = 200.
				gfx.addThickLinePoint((line.start.X - screenRect.Left) / screenRect.Width * m_screenWidth, (line.start.Y - screenRect.Top) / screenRect.Height * m_screenHeight);
				gfx.addThickLinePoint((line.end.X - screenRect.Left) / screenRect.Width * m_screenWidth, (line.end.Y - screenRect.Top) / screenRect.Height * m_screenHeight);
				gfx.drawThickLines(true);
			}
		}

		/// <summary>
		/// Draws a ring round the selected own village while a target is being picked.
		/// </summary>
		void drawRangeCircle(RectangleF screenRect)
		{
			int from = InterfaceMgr.Instance.OwnSelectedVillage;
			// The ring is drawn only in a nonzero WorldMapMode, with a valid own village selected.
			if (InterfaceMgr.Instance.WorldMapMode == 0 || from < 0 || villageList == null || from >= villageList.Length)
			{
				return;
			}
			float cx = (villageList[from].x - screenRect.Left) / screenRect.Width * m_screenWidth;
			float cy = (villageList[from].y - screenRect.Top) / screenRect.Height * m_screenHeight;
			// The radius is in screen pixels, so the ring keeps the same world size at any zoom.
			float radius = (float)m_worldScale * 4f;
			gfx.startThickLine(Color.FromArgb(160, 255, 255, 255), borderWidth(1f));
			gfx.setThickLineRadius((float)m_worldScale);
			// Using 33 points makes the last one equal the first (angle 2π), closing the ring with
			// 32 segments of 11.25 degrees.
			for (int i = 0; i <= 32; i++)
			{
				double a = Math.PI * 2 * i / 32;
				gfx.addThickLinePoint(cx + (float)Math.Cos(a) * radius, cy + (float)Math.Sin(a) * radius);
			}
			gfx.drawThickLines(true);
		}

		/// <summary>
		/// Armies are drawn as the traders are: an icon at the army's current place, facing its
		/// target, with an arrow when zoomed in far enough.
		/// </summary>
		void drawArmies(RectangleF screenRect, bool arrows)
		{
			if (!DrawingArmies)
			{
				return;
			}
			// At m_worldScale 8.4 the scale is 8.4 / 16.8 = 0.5. It is held between 0.1 and 1, so
			// a scale of 20 gives 1.
			float scale = Math.Max(0.1f, Math.Min(1f, (float)m_worldScale / 28f / 0.6f));
			foreach (LocalArmyData army in armyArray)
			{
				// Dead and hidden armies, and those outside screenRect, are skipped.
				if (army.dead || !army.visible || !army.isVisible(screenRect))
				{
					continue;
				}
				villageSprite.PosX = ((float)(army.displayX - screenRect.Left) / screenRect.Width) * m_screenWidth;
				villageSprite.PosY = ((float)(army.displayY - screenRect.Top) / screenRect.Height) * m_screenHeight;
				villageSprite.TextureID = GFXLibrary.Instance.WorldMapIconsTexID;
				// Scouts use frame 142 of the world map icons and every other army uses 141.
				villageSprite.SpriteNo = army.isScouts() ? 142 : 141;
				// The centre is the point the sprite is rotated about.
				villageSprite.Center = new PointF(44, 44);
				// The icon turns toward its target only when the caller asks for arrows and
				// DrawingArmyArrows is set.
				villageSprite.RotationAngle = (arrows && DrawingArmyArrows) ? SpriteWrapper.getFacing(army.BasePoint(), army.TargetPoint()) : 0;
				villageSprite.Scale = scale;
				villageSprite.Update();
				villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_PERSON0, (int)army.armyID, 0);
				// villageSprite is shared by all armies, so it is drawn and cleared before the
				// next one is set up.
				villageSprite.DrawAndClear();
			}
		}

		/// <summary>
		/// After the world ends, the capitals send up fireworks: each burst's particles are drawn
		/// where their definition has moved them.
		/// </summary>
		void drawFW(RectangleF screenRect)
		{
			fwTick++;
		}

		/// <summary>
		/// Hands the text cached while the map was drawn to the TextManager, over the sprites.
		/// </summary>
		void drawText()
		{
			// The cache is cleared after drawing, so each frame's text is shown only once.
			gfx.drawCachedText();
			gfx.clearTextCache();
		}

		#region AI invasions

		public void downloadAIInvasionInfo()
		{
			// The callback is registered before the request is sent, so the reply reaches
			// getInvasionInfoCallback.
			RemoteServices.Instance.set_GetInvasionInfo_UserCallBack(new RemoteServices.GetInvasionInfo_UserCallBack(getInvasionInfoCallback));
			RemoteServices.Instance.GetInvasionInfo();
		}

		void getInvasionInfoCallback(GetInvasionInfo_ReturnType returnData)
		{
			// A failed reply keeps the invasions already held.
			if (returnData.Success)
			{
				invasionInfo = returnData.invasions;
			}
		}

		/// <summary>
		/// NONE when no invasion is set for the marker, PLANNED before its start, INPROGRESS after.
		/// </summary>
		public int getAIInvasionMarkerState(int villageID)
		{
			AIWorldInvasionData invasion = findInvasion(villageID);
			if (invasion == null)
			{
				return (int)InvasionMarkerState.NONE;
			}
			// The comparison is strict, so an invasion due exactly now counts as INPROGRESS.
			return invasion.invasionTime > VillageMap.getCurrentServerTime() ? (int)InvasionMarkerState.PLANNED : (int)InvasionMarkerState.INPROGRESS;
		}

		public DateTime getNextAIInvasionDate(int villageID)
		{
			AIWorldInvasionData invasion = findInvasion(villageID);
			// DateTime.MinValue means no invasion is known for the village.
			return invasion == null ? DateTime.MinValue : invasion.invasionTime;
		}

		AIWorldInvasionData findInvasion(int villageID)
		{
			// This is a linear search that returns the first invasion for the village, or null
			// before any download.
			if (invasionInfo != null)
			{
				foreach (AIWorldInvasionData invasion in invasionInfo)
				{
					if (invasion.villageID == villageID)
					{
						return invasion;
					}
				}
			}
			return null;
		}

		#endregion

		/// <summary>
		/// An army's attack has been resolved: the villages, the player's villages and resources
		/// it changed are taken in, and the army and reinforcement lists refreshed.
		/// </summary>
		void retrieveAttackResultCallback(RetrieveAttackResult_ReturnType returnData)
		{
			// A failed reply changes nothing.
			if (!returnData.Success)
			{
				return;
			}
			// The update list takes precedence; the full owner-faction list is used only when it
			// is absent.
			if (returnData.villageUpdateList != null)
			{
				processVillageFactionChangesList(returnData.villageUpdateList, returnData.currentVillageChangePos);
			}
			else if (returnData.villageOwnerFactions != null)
			{
				processVillageFactionList(returnData.villageOwnerFactions, returnData.currentVillageChangePos);
			}
			if (returnData.userVillageList != null)
			{
				doGetUserVillages(returnData.userVillageList, returnData.userVillageNameList);
			}
			// Gold, honour and points are always refreshed on success, with or without lists.
			setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
			setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
			setPoints(returnData.currentPoints);
			if (returnData.armyData != null)
			{
				// The single army is wrapped in a list because doGetArmyData takes a list.
				List<ArmyReturnData> armies = new List<ArmyReturnData>();
				armies.Add(returnData.armyData);
				doGetArmyData(armies, returnData.reinforcementData, false);
			}
		}

		/// <summary>
		/// The popover state for a tapped map object, as the tap handling in WorldMap.MapIconClicks has
		/// decided what was hit; null for the player's own villages and for capitals.
		/// </summary>
		public ScreenState getMapObjectPopover(int villageID)
		{
			// A tap outside villageList gives no popover.
			if (villageID < 0 || villageList == null || villageID >= villageList.Length)
			{
				return null;
			}
			// While a starting county is being picked, every tap opens that choice.
			if (PickingStartCounty)
			{
				return new ScreenState_SelectStartingCounty(villageID);
			}
			// Invasion markers are checked before any special village type.
			if (aiWorldInvasionLineList != null)
			{
				foreach (IslandInfoList iil in aiWorldInvasionLineList)
				{
					if (iil.villageID == villageID)
					{
						return new ScreenState_SelectInvasionMarker(villageID);
					}
				}
			}
			int special = getSpecial(villageID);
			if (SpecialVillageTypes.IS_TREASURE_CASTLE(special))
			{
				return new ScreenState_SelectTreasureCastle(villageID);
			}
			if (SpecialVillageTypes.IS_ROYAL_TOWER(special))
			{
				return new ScreenState_SelectRoyalTower(villageID);
			}
			if (SpecialVillageTypes.IS_RESOURCE_STASH(special))
			{
				// A stash that is still unknown gets the covered popover; every other stash gets
				// the uncovered one.
				if (special == (int)VillageSpecialID.resourcestash_unknown)
				{
					return new ScreenState_SelectCoveredStash(villageID);
				}
				return new ScreenState_SelectUncoveredStash(villageID);
			}
			switch (special)
			{
				// Wolf lairs of every listed level, destroyed or not, open the AI castle popover.
				case (int)VillageSpecialID.aiwolfLair_01:
				case (int)VillageSpecialID.aiwolfLair_05:
				case (int)VillageSpecialID.aiwolfLair_10:
				case (int)VillageSpecialID.aiwolfLair_15:
				case (int)VillageSpecialID.aiwolfLair_20:
				case (int)VillageSpecialID.aiwolfLair_25:
				case (int)VillageSpecialID.aiwolfLair_destroyed_01:
				case (int)VillageSpecialID.aiwolfLair_destroyed_05:
				case (int)VillageSpecialID.aiwolfLair_destroyed_10:
				case (int)VillageSpecialID.aiwolfLair_destroyed_15:
				case (int)VillageSpecialID.aiwolfLair_destroyed_20:
				case (int)VillageSpecialID.aiwolfLair_destroyed_25:
					return new ScreenState_SelectAICastle(villageID);
				case (int)VillageSpecialID.aiwolfCamp_01:
				case (int)VillageSpecialID.aiwolfCamp_destroyed_01:
					return new ScreenState_SelectWolfLair(villageID);
				case (int)VillageSpecialID.aibanditCamp_01:
				case (int)VillageSpecialID.aibanditCamp_destroyed_01:
					return new ScreenState_SelectBanditCamp(villageID);
				case (int)VillageSpecialID.enemycamp:
					return new ScreenState_SelectEnemySiegeCamp(villageID);
			}
			if (isSpecialAIPlayer(villageID))
			{
				return new ScreenState_SelectPaladinCastle(villageID);
			}
			// Ordinary villages are left. One with no user (id below zero) offers a charter, and
			// any other belongs to another player.
			if (!isSpecial(villageID) && !isCapital(villageID) && !isUserVillage(villageID))
			{
				if (getVillageUserID(villageID) < 0)
				{
					return new ScreenState_SelectVillageCharter(villageID);
				}
				return new ScreenState_SelectOtherPlayerVillage(villageID);
			}
			// Own villages, capitals and unmatched specials reach this point and get no popover.
			return null;
		}
	}
}
