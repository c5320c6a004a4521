/*
 * Decides which village icons show on the world map, turns world coordinates into screen
 * positions, and fills or outlines counties, provinces and countries. drawVillages builds a
 * FastScreenRect from the view, passes it to m_baseNode, then draws the player's own non-capital
 * villages through drawPlayerVillageList, which filters each one with shouldDrawMapIcon. The
 * getXDrawPosition methods project a world point through a view rectangle built from the screen
 * centre, screen size and m_worldScale, then stretch the result away from the screen centre by the
 * retina adjustment. The area fill methods wrap their work in gfx.startPoly and
 * gfx.drawBufferedPolygons, with drawAreaPoly adding triangles in between and colours coming from
 * getVillageColour and getAreaColour. getVisibleRegionList and addRegionToDraw share a processing
 * ID so that each region is queued only once per pass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UnityEngine;
using CommonTypes;
using Color = System.Drawing.Color;
using Screen = UnityEngine.Screen;

// WorldMap. Maintains the worldmap and any associated data (eg players, villages, etc) Also, renders this data.
namespace Kingdoms
{
	public partial class WorldMap
	{ 
						
		/// <summary>
		/// Rejects in a fixed order: first the map filter, then any pinch gesture, then the two
		/// drawing toggles, then rules for each InterfaceMgr.WorldMapMode. Several mode blocks can
		/// apply to one mode (modes 5 and 7 each pass through two), and a village is drawn only if
		/// no block rejects it.
		/// </summary>
		private bool shouldDrawMapIcon(VillageData village)
		{
			if(!worldMapFilter.showVillage(village))
				return false;
			// A village counts as common when isSpecial reports its id as not special.
			// DrawCapitals being off hides these, and DrawCommonVillages being off hides the
			// special ones.
			bool bCommonVillage = !isSpecial(village.id);
			if(pinching)
				return false;
			if(!WorldMapDrawingBehaviour.Instance.DrawCapitals && bCommonVillage)
				return false;
			if(!WorldMapDrawingBehaviour.Instance.DrawCommonVillages && !bCommonVillage)
				return false;
			// Mode 0 shows every village that got through the checks above. Every other mode
			// narrows the set in the blocks below.
			int mode=InterfaceMgr.Instance.WorldMapMode;
			if(mode == 0)
				return true;
			if(mode == 1 && isSpecial(village.id) == true)
				return false;
			// In mode 1, a non-capital with a negative userID (for example -1, no owner) is
			// hidden.
			if(village.Capital == false && mode == 1 && village.userID < 0)
				return false;
				
			// Mode 2 keeps capitals and the stock exchange buying village. For example, with
			// buying village 20, a capital with id 10 also needs allowExchangeTrade(10, 20) to be
			// true. A non-capital is hidden whenever the buying village id is negative.
			if(mode == 2)
			{
				if(!village.Capital)
					if(village.id != InterfaceMgr.Instance.StockExchangeBuyingVillage || InterfaceMgr.Instance.StockExchangeBuyingVillage < 0)
						return false;
				if(village.id != InterfaceMgr.Instance.StockExchangeBuyingVillage && !allowExchangeTrade(village.id, InterfaceMgr.Instance.StockExchangeBuyingVillage))
					return false;
			}
			
			// Modes 5 and 7 drop capitals here, before their own blocks further down.
			if(mode == 5 || mode == 7)
				if(village.Capital == true)
					return false;
				
			// Mode 3 outside an EUAIWorld: specials must be attackable, and a non-special village
			// needs an owner (userID >= 0) unless it is a capital. Inside an EUAIWorld, every path
			// of the else branch returns, so the code after this block is never reached.
			if(mode == 3)
			{
				if(!GameEngine.Instance.LocalWorldData.EUAIWorld)
				{
					if(isSpecial(village.id) == true && !isAttackableSpecial(village.id))
						return false;
					if(isSpecial(village.id) == false && village.userID < 0 && village.Capital == false)
						return false;
				}
				else
				{
					// Heretic branch. Specials show only for types 3, 5, 15 and 17, treasure
					// castles and royal towers. Ordinary villages show only when userID > 4 and
					// factionID is not 4.
					if(isHeretic())
					{
						if(isSpecial(village.id))
						{
							switch(village.special)
							{
								case 3:
								case 5:
								case 15:
								case 17:
								return true;
							}
							if(SpecialVillageTypes.IS_TREASURE_CASTLE(village.special))
								return true;
							if(SpecialVillageTypes.IS_ROYAL_TOWER(village.special))
								return true;
							return false;
						}
						else
						{
							if(village.userID > 4)
							{
								if(village.factionID != 4)
									return true;
								return false;
							}
							return false;
						}
					}
					else
					{
						// Non-heretic branch. Attackable specials and ordinary villages with
						// userID <= 4 show. Anything else, including a special that is not
						// attackable, shows only when its factionID is 4.
						if(isSpecial(village.id))
						{
							if(isAttackableSpecial(village.id))
								return true;
						}
						else if(village.userID <= 4)
							return true;
						if(village.factionID == 4)
							return true;
						return false;
					}
				}
			}
			
			// Mode 7 (capitals already removed): specials must be attackable, and non-specials
			// must have an owner.
			if(mode == 7)
			{
				if(isSpecial(village.id) == true && !isAttackableSpecial(village.id))
					return false;
				if(isSpecial(village.id) == false && village.userID < 0)
					return false;
			}
				
			// Mode 5 hides specials, capitals and unowned villages. Mode 6 hides specials and
			// capitals but keeps unowned villages.
			if(mode == 5)
			{
				if(isSpecial(village.id) == true || village.Capital == true || village.userID < 0)
					return false;
			}
			else if(mode == 6)
			{
				if(isSpecial(village.id) == true || village.Capital == true)
					return false;
			}
				
			// Mode 4 mirrors mode 3 but uses isScoutableSpecial. Outside EUAIWorld, an unowned
			// non-special passes only when isCapital(village.id) is true.
			if(mode == 4)
			{
				if(!GameEngine.Instance.LocalWorldData.EUAIWorld)
				{
					if(isSpecial(village.id) == true && !isScoutableSpecial(village.id))
						return false;
					if(isSpecial(village.id) == false && village.userID < 0 && !isCapital(village.id))
						return false;
				}
				else
				{
					// Every special returns true here except a scoutable one whose type is 7, 9,
					// 11 or 13. Non-scoutable specials are therefore shown.
					if(isHeretic())
					{
						if(isSpecial(village.id))
						{
							if(isScoutableSpecial(village.id))
							{
								switch(village.special)
								{
									case 7:
									case 9:
									case 11:
									case 13:
									return false;
								}
							}							
							return true;
						}
						else
						{
							if(village.userID > 4)
							{
								if(village.factionID != 4)
									return true;
								return false;
							}
							return false;
						}
					}
					else
					{
						// Same rules as the non-heretic branch of mode 3, with scoutable in place
						// of attackable.
						if(isSpecial(village.id))
						{
							if(isScoutableSpecial(village.id))
								return true;
						}
						else if(village.userID <= 4)
							return true;
						if(village.factionID == 4)
							return true;
						return false;
					}
				}
			}
			
			// Mode 9 hides specials and unowned non-capitals.
			if(mode == 9)
			{
				if(isSpecial(village.id) == true || (village.userID < 0 && village.Capital == false))
					return false;
			}
				
			// Any mode number not handled above (for example 8) shows the village once it has
			// passed the early checks.
			return true;
		}
		
		
		/// <summary>
		/// Walks m_userVillages and skips capitals. Each uvd.villageID is used directly as an index
		/// into villageList.
		/// </summary>
		private void drawPlayerVillageList(ref FastScreenRect fRect)
		{
			foreach(UserVillageData uvd in m_userVillages)
			{
				if(!uvd.capital)
				{
					VillageData village = villageList[uvd.villageID];

					// The icon is created only when mapIcon is null, using the gfx, sprite, zoom,
					// scale, editing flag, screen size and pulse values current at that moment.
					// Later frames reuse it.
					if(village.mapIcon == null)
					{
						village.mapIcon = new MapIconDrawCall(
							gfx,
							villageSprite,
							m_worldZoomInverted,
                            m_worldScale,
							mapEditing,
							new System.Drawing.Size(m_screenWidth, m_screenHeight),
							pulse,
							
							pulseValue,
							xmasPresents);
					}
		
					// Normalises the world position into the view: 0 is the left or top edge and 1
					// is the right or bottom edge. Example: x 150, Left 100, Width 200 gives 0.25.
					float drawX = (village.x - fRect.Left) / fRect.Width;
					float drawY = (village.y - fRect.Top) / fRect.Height;
					// Allows a 10% margin past each edge so icons that are partly off screen still
					// draw (1.05 passes, 1.2 does not). The costly shouldDrawMapIcon runs only
					// after the bounds test succeeds.
					if((drawX >= -0.1f) && (drawX <= 1.1f) && (drawY >= -0.1f) && (drawY <= 1.1f) && shouldDrawMapIcon(village))
						village.mapIcon.draw(village, drawX, drawY);
				}
            }
        }
		
		private void drawVillages(RectangleF screenRect)
		{
			// draw villages within view
			FastScreenRect fRect = new FastScreenRect();
			
            // The integer left and top truncate, while right and bottom add 0.999 before
            // truncating, so the integer bounds cover every partly visible unit. Example: Left
            // 10.6 and Right 50.2 give left 10 and right 51.
            fRect.left = (int)screenRect.Left; 
            fRect.top = (int)screenRect.Top;
            fRect.Left = screenRect.Left;
            fRect.Top = screenRect.Top;
            fRect.Width = screenRect.Width;
            fRect.Height = screenRect.Height;
			
            fRect.right = (int)(screenRect.Right + 0.999f);
            fRect.bottom = (int)(screenRect.Bottom + 0.999f);
			fRect.zoomLevel = WorldZoom;

            // The base node draws its villages first. The player list is then drawn on top.
            m_baseNode.drawVillages(fRect);

            // Own villages are drawn only when zoomLevel is below 8, the user village list exists,
            // and no start county is being picked.
            if ((fRect.zoomLevel < 8) && (m_userVillages != null) && !PickingStartCounty)
            {
				drawPlayerVillageList(ref fRect);
			}
			
		}		
			
        /// <summary>
        /// The view spans m_screenWidth / m_worldScale world units. Example: 1000 px at scale 4 is
        /// 250 units, so a centre x of 500 gives Left 375, and displayX 400 maps to (400 - 375) /
        /// 250 = 0.1, which is 100 px.
        /// </summary>
        public System.Drawing.PointF getDrawPosition(double displayX, double displayY)
        {
            // draw units within view
            double tw = m_screenWidth / m_worldScale;
            double th = m_screenHeight / m_worldScale;

            System.Drawing.RectangleF screenRect = new RectangleF((float)(m_screenCentreX - tw / 2), (float)(m_screenCentreY - th / 2), (float)tw, (float)th);
			FastScreenRect fRect = new FastScreenRect();
            fRect.left = (int)screenRect.Left;
            fRect.top = (int)screenRect.Top;
            fRect.Left = screenRect.Left;
            fRect.Top = screenRect.Top;
            fRect.Width = screenRect.Width;
            fRect.Height = screenRect.Height;
            fRect.right = (int)(screenRect.Right + 0.999f);
            fRect.bottom = (int)(screenRect.Bottom + 0.999f);

			fRect.zoomLevel = WorldZoom;

            float xpos = (float)(displayX - fRect.Left) / fRect.Width;
            float ypos = (float)(displayY - fRect.Top) / fRect.Height;

            PointF lblPos = new PointF();
            lblPos.X = xpos * m_screenWidth;
            lblPos.Y = ypos * m_screenHeight;
			
			// The retina factor scales each coordinate's distance from the centre of Unity's
			// Screen. Example: half width 500 and factor 2 move 600 to 700 and 400 to 300. A point
			// exactly at the centre stays where it is.
			float retinaAdjustment = OrthoZoomHelper.RetinaZoomAdjustment;
			
			if(retinaAdjustment != 1)
			{
				float lblPosX = lblPos.X;
				float lblPosY = lblPos.Y;
				float halfScreenWidth =  Screen.width / 2f;
				float halfScreenHeight =  Screen.height / 2f;
				
				if(lblPosX > halfScreenWidth)
					lblPosX = halfScreenWidth + (lblPosX - halfScreenWidth) * retinaAdjustment;
				else if(lblPosX < halfScreenWidth)
					lblPosX = halfScreenWidth - (halfScreenWidth - lblPosX) * retinaAdjustment;
				
				if(lblPosY > halfScreenHeight)
					lblPosY = halfScreenHeight + (lblPosY - halfScreenHeight) * retinaAdjustment;
				else if(lblPosY < halfScreenHeight)
					lblPosY = halfScreenHeight - (halfScreenHeight - lblPosY) * retinaAdjustment;
				
				lblPos = new PointF(lblPosX, lblPosY);
			}
			
			return lblPos;
		}
		
        /// <summary>
        /// Looks up the person and projects its display position through the shared
        /// getDrawPosition.
        /// </summary>
        public System.Drawing.PointF getPersonDrawPosition(long personID)
        {
			LocalPerson unit = getPerson(personID);
			return getDrawPosition(unit.displayX, unit.displayY);
		}
		
        /// <summary>
        /// Same projection for a trader's display position.
        /// </summary>
        public System.Drawing.PointF getTraderDrawPosition(long traderID)
        {
			LocalTrader trader = getTrader(traderID);
			return getDrawPosition(trader.displayX, trader.displayY);
		}
		
        /// <summary>
        /// Same projection for an army's display position.
        /// </summary>
        public System.Drawing.PointF getArmyDrawPosition(long armyID)
        {
			LocalArmyData unit = GetArmyByID(armyID);
			return getDrawPosition(unit.displayX, unit.displayY);
        }
		
        /// <summary>
        /// Builds the same view as getDrawPosition. A negative or too-large id, or a null
        /// villageList, returns PointF.Empty, which is (0, 0).
        /// </summary>
        public System.Drawing.PointF getVillageDrawPosition(int villageid)
        {
            // draw units within view
            double tw = m_screenWidth / m_worldScale;
            double th = m_screenHeight / m_worldScale;

            System.Drawing.RectangleF screenRect = new RectangleF((float)(m_screenCentreX - tw / 2), (float)(m_screenCentreY - th / 2), (float)tw, (float)th);
			FastScreenRect fRect = new FastScreenRect();
            fRect.left = (int)screenRect.Left;
            fRect.top = (int)screenRect.Top;
            fRect.Left = screenRect.Left;
            fRect.Top = screenRect.Top;
            fRect.Width = screenRect.Width;
            fRect.Height = screenRect.Height;
            fRect.right = (int)(screenRect.Right + 0.999f);
            fRect.bottom = (int)(screenRect.Bottom + 0.999f);

			fRect.zoomLevel = WorldZoom;

			if(villageid < 0 || villageList == null || villageid >= villageList.Length)
			{
				return System.Drawing.PointF.Empty;
			}
			
			VillageData village = villageList[villageid];
			
            float xpos = (float)(village.x - fRect.Left) / fRect.Width;
            float ypos = (float)(village.y - fRect.Top) / fRect.Height;

            PointF lblPos = new PointF();
            lblPos.X = xpos * m_screenWidth;
            lblPos.Y = ypos * m_screenHeight;

			float retinaAdjustment = OrthoZoomHelper.RetinaZoomAdjustment;
			
			if(retinaAdjustment != 1)
			{
				float lblPosX = lblPos.X;
				float lblPosY = lblPos.Y;
				float halfScreenWidth =  Screen.width / 2f;
				float halfScreenHeight =  Screen.height / 2f;
				
				if(lblPosX > halfScreenWidth)
					lblPosX = halfScreenWidth + (lblPosX - halfScreenWidth) * retinaAdjustment;
				else if(lblPosX < halfScreenWidth)
					lblPosX = halfScreenWidth - (halfScreenWidth - lblPosX) * retinaAdjustment;
				
				if(lblPosY > halfScreenHeight)
					lblPosY = halfScreenHeight + (lblPosY - halfScreenHeight) * retinaAdjustment;
				else if(lblPosY < halfScreenHeight)
					lblPosY = halfScreenHeight - (halfScreenHeight - lblPosY) * retinaAdjustment;
				
				lblPos = new PointF(lblPosX, lblPosY);
			}

			return lblPos;
		}
		
		/// <summary>
		/// Returns a minButtonSize rectangle centred on the point. Example: a 40x30 button at (100,
		/// 80) gives (80, 65, 40, 30).
		/// </summary>
		Rectangle pointToMapIconRectangle(PointF targetPos)
		{
			return new Rectangle((int)targetPos.X - InterfaceMgr.minButtonSize.Width/ 2, (int)targetPos.Y- InterfaceMgr.minButtonSize.Height/2, InterfaceMgr.minButtonSize.Width, InterfaceMgr.minButtonSize.Height);
		}
		
		/// <summary>
		/// Combines the position lookup with the centred rectangle. An invalid village id therefore
		/// gives a rectangle centred on (0, 0).
		/// </summary>
		public Rectangle getVillageDrawRectangle(int villageid)
		{
			PointF targetPos = getVillageDrawPosition(villageid);
			return pointToMapIconRectangle(targetPos);
		}
		
		public Rectangle getArmyDrawRectangle(long armyID)
		{
			PointF targetPos = getArmyDrawPosition(armyID);
			return pointToMapIconRectangle(targetPos);
		}
		
		public Rectangle getTraderDrawRectangle(long traderID)
		{
			PointF targetPos = getTraderDrawPosition(traderID);
			return pointToMapIconRectangle(targetPos);
		}
		
		public Rectangle getPersonDrawRectangle(long personID)
		{
			PointF targetPos = getPersonDrawPosition(personID);
			return pointToMapIconRectangle(targetPos);
		}
		
		/// <summary>
		/// Overload that takes a PointF world position and projects it through the same view and
		/// retina adjustment.
		/// </summary>
		public System.Drawing.PointF getDrawPosition(System.Drawing.PointF worldMapPosition)
        {
            // draw units within view
            double tw = m_screenWidth / m_worldScale;
            double th = m_screenHeight / m_worldScale;

            System.Drawing.RectangleF screenRect = new RectangleF((float)(m_screenCentreX - tw / 2), (float)(m_screenCentreY - th / 2), (float)tw, (float)th);
			FastScreenRect fRect = new FastScreenRect();
            fRect.left = (int)screenRect.Left;
            fRect.top = (int)screenRect.Top;
            fRect.Left = screenRect.Left;
            fRect.Top = screenRect.Top;
            fRect.Width = screenRect.Width;
            fRect.Height = screenRect.Height;
            fRect.right = (int)(screenRect.Right + 0.999f);
            fRect.bottom = (int)(screenRect.Bottom + 0.999f);

			fRect.zoomLevel = WorldZoom;

            float xpos = (worldMapPosition.X - fRect.Left) / fRect.Width;
            float ypos = (worldMapPosition.Y - fRect.Top) / fRect.Height;

            PointF lblPos = new PointF();
            lblPos.X = xpos * m_screenWidth;
            lblPos.Y = ypos * m_screenHeight;
			
			float retinaAdjustment = OrthoZoomHelper.RetinaZoomAdjustment;
			
			if(retinaAdjustment != 1)
			{
				float lblPosX = lblPos.X;
				float lblPosY = lblPos.Y;
				float halfScreenWidth =  Screen.width / 2f;
				float halfScreenHeight =  Screen.height / 2f;
				
				if(lblPosX > halfScreenWidth)
					lblPosX = halfScreenWidth + (lblPosX - halfScreenWidth) * retinaAdjustment;
				else if(lblPosX < halfScreenWidth)
					lblPosX = halfScreenWidth - (halfScreenWidth - lblPosX) * retinaAdjustment;
				
				if(lblPosY > halfScreenHeight)
					lblPosY = halfScreenHeight + (lblPosY - halfScreenHeight) * retinaAdjustment;
				else if(lblPosY < halfScreenHeight)
					lblPosY = halfScreenHeight - (halfScreenHeight - lblPosY) * retinaAdjustment;
				
				lblPos = new PointF(lblPosX, lblPosY);
			}

			return lblPos;
		}
		
		
		/// <summary>
		/// Rebuilds regionsToDraw only when visibleRegionListCurrentID has moved on. The query
		/// rectangle is the view grown by half its size on each side. Example: Left 100 and Width
		/// 200 give Left 0, Width 400 and an integer right of 400.
		/// </summary>
		private void getVisibleRegionList(RectangleF screenRect)
		{
			if(visibleRegionListCurrentID == visibleRegionListProcessedID)  // already have a list of visible regions.
				return;
			// The processed ID is set before regions are collected because addRegionToDraw
			// compares each region's stamp against it.
			visibleRegionListProcessedID = visibleRegionListCurrentID;
			regionsToDraw.Clear();
			FastScreenRect fRect = new FastScreenRect();
            fRect.left = (int)(screenRect.Left - screenRect.Width / 2);
            fRect.top = (int)(screenRect.Top - screenRect.Height / 2);
            fRect.Left = screenRect.Left - screenRect.Width / 2;
            fRect.Top = screenRect.Top - screenRect.Height / 2;
            fRect.Width = screenRect.Width * 2;
            fRect.Height = screenRect.Height * 2;
            fRect.right = (int)(screenRect.Right + 0.999f + screenRect.Width / 2);
            fRect.bottom = (int)(screenRect.Bottom + 0.999f + screenRect.Height / 2);
			fRect.zoomLevel = WorldZoom;
            m_baseNode.getRegions(fRect);
		}
		
		/// <summary>
		/// Stamps the region with the current processed ID, so asking for the same region again in
		/// the same pass does not add it twice. regionID must be a valid index into regionList.
		/// </summary>
		public void addRegionToDraw(int regionID)
		{
			if(regionList[regionID].visibleRegionProcessID != visibleRegionListProcessedID)
			{
				regionList[regionID].visibleRegionProcessID = visibleRegionListProcessedID;
				regionsToDraw.Add(regionID);
			}
		}
		
		/// <summary>
		/// Math.Round defaults to rounding halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		public System.Drawing.PointF pixelAlignPoint(float x, float y)
		{
			return new PointF((float)System.Math.Round(x), (float)System.Math.Round(y));
		}
		
		/// <summary>
		/// Records which user's shield rollover to show.
		/// </summary>
		public void showShieldUser(int userID)
		{
			m_userInfoShieldRolloverUserID = userID;
		}
		
        public int getVillageColour(int factionID)
        {
			return getHouse(factionID);
		}
		
		/// <summary>
		/// While a start county is being picked, the colour index shows availability: 1 if the
		/// county is full or not listed, 0 if more than half is free, 3 if more than a seventh is
		/// free, otherwise 2. Integer division example: total 14 and available 7 gives 3, and
		/// available 1 gives 2.
		/// </summary>
		public int getVillageColour(WorldPointList wpl)
		{
			if(PickingStartCounty)
			{
				int countyID = GameEngine.Instance.World.getCountyFromVillageID(wpl.capitalVillage);
				if(GameEngine.Instance.World.AvailableCounties != null && GameEngine.Instance.World.AvailableCounties.ContainsKey(countyID))
				{
	                AvailableCounty ac = AvailableCounties[countyID];
					if(ac.available <= 0)  // fully taken
						return 1;
					if(ac.available > ac.total / 2)
						return 0;
					if(ac.available > ac.total / 7)
						return 3;
					return 2;
                }
				return 1;
			}
			return getHouse(wpl.factionID);
		}
        /// <summary>
        /// Always returns a value from 0 to 20. A negative faction, a null entry, a houseID outside
        /// 0..20, or any exception from the lookup or cast all give 0.
        /// </summary>
        public int getHouse(int factionID)
        {
            if (factionID < 0)
                return 0;
            try
            {
                FactionData fd = (FactionData)m_factionData[factionID];
                if (fd != null)
                {
					if(fd.houseID < 0 || fd.houseID > 20)
						return 0;
                    return fd.houseID;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
		
		/// <summary>
		/// Chooses per-map colour tables by map file name. An unknown name leaves all three tables
		/// null, so only the region pass at the end runs. Tables are read in list order, so each
		/// one needs at least as many entries as its list.
		/// </summary>
		private void experimentalStuff(string mapName)
		{
			int[] cc = null;
			int[] pc = null;
			int[] tc = null;
			switch(mapName)
			{
			case "uk.wmpdata":
				cc = ukCountyColour;
				pc = ukProvinceColour;
				tc = ukCountryColour;
				break;
			case "de.wmpdata":
				cc = deCountyColour;
				pc = deProvinceColour;
				tc = deCountryColour;
				break;
			case "fr.wmpdata":
				cc = frCountyColour;
				pc = frProvinceColour;
				tc = frCountryColour;
				break;
			case "ru.wmpdata":
				cc = ruCountyColour;
				pc = ruProvinceColour;
				tc = ruCountryColour;
				break;
			case "es.wmpdata":
				cc = esCountyColour;
				pc = esProvinceColour;
				tc = esCountryColour;
				break;
			case "eu.wmpdata":
				cc = euCountyColour;
				pc = euProvinceColour;
				tc = euCountryColour;
				break;
			case "it.wmpdata":
				cc = itCountyColour;
				pc = itProvinceColour;
				tc = itCountryColour;
				break;
			case "pl.wmpdata":
				cc = plCountyColour;
				pc = plProvinceColour;
				tc = plCountryColour;
				break;
			case "sa.wmpdata":
				cc = saCountyColour;
				pc = saProvinceColour;
				tc = saCountryColour;
				break;
			case "tr.wmpdata":
				cc = trCountyColour;
				pc = trProvinceColour;
				tc = trCountryColour;
				break;
			case "uk2.wmpdata":
				cc = uk2CountyColour;
				pc = uk2ProvinceColour;
				tc = uk2CountryColour;
				break;
			case "us.wmpdata":
				cc = usCountyColour;
				pc = usProvinceColour;
				tc = usCountryColour;
				break;
			case "wrld.wmpdata":
				cc = gcCountyColour;
				pc = gcProvinceColour;
				tc = gcCountryColour;
				break;
			case "ph.wmpdata":
				cc = phCountyColour;
				pc = phProvinceColour;
				tc = phCountryColour;
				break;
			}
			if(cc != null)
			{
				int regionNo = 0;
				foreach(WorldPointList wpl in countyList)
				{
					wpl.experimentalColourVariant = experimentalColourRemapping[cc[regionNo++]];
				}
			}
			if(pc != null)
			{
				int provinceNo = 0;
				foreach(WorldPointList wpl in provincesList)
				{
					wpl.experimentalColourVariant = experimentalColourRemapping[pc[provinceNo++]];
				}
			}
			// Every case sets cc, pc and tc together, so testing cc here also covers tc.
			if(cc != null)
			{
				int countryNo = 0;
				foreach(WorldPointList wpl in countryList)
				{
					wpl.experimentalColourVariant = experimentalColourRemapping[tc[countryNo++]];
				}
			}
			// Each region takes its parent county's variant plus 2, wrapping at 4: 0 becomes 2 and
			// 3 becomes 1. This runs for every map name, so countyList and each parentID must be
			// valid.
			foreach(WorldPointList wpl in regionList)
			{
				WorldPointList parent = countyList[wpl.parentID];
				int cv = parent.experimentalColourVariant;
				cv += 2;
				if(cv >= 4)
					cv -= 4;
				wpl.experimentalColourVariant = cv;
			}
		}
		
        /// <summary>
        /// While picking a start county, any area whose capital village is in the same county as
        /// LastClickedVillage is drawn white; an area with a negative capitalVillage is never
        /// whitened. Otherwise the colour comes from areaColorList by index.
        /// </summary>
        public System.Drawing.Color getAreaColour(int areaCol, WorldPointList wpl)
        {
			if(PickingStartCounty && getCountyFromVillageID(LastClickedVillage) == getCountyFromVillageID(wpl.capitalVillage) && wpl.capitalVillage >= 0)
			{
				return ARGBColors.White;
			}
			
			System.Drawing.Color areaColour = areaColorList[areaCol];
			// On lineless maps, a variant above 0 darkens the colour. Each channel is scaled by
			// (READ_AROUND_RANGE - variant * N) / READ_AROUND_RANGE, where N depends on the colour
			// index. Example: index 6 (N = 8) with variant 2 subtracts 16. Division truncates and
			// alpha is forced to 255. An index outside 0..20 keeps N at 2.
			if(bLinelessMap && wpl.experimentalColourVariant > 0)
			{
				int MAGIC_NUMBER = 2;
				
				switch(areaCol)
				{
				case 0:
					MAGIC_NUMBER = 2;
					break;
				case 1:
					MAGIC_NUMBER = 5;
					break;
                case 2:
					MAGIC_NUMBER = 4;
					break;
                case 3:
					MAGIC_NUMBER = 4;
					break;
                case 4:
					MAGIC_NUMBER = 5;
					break;
                case 5:
					MAGIC_NUMBER = 4;
					break;
                case 6:
					MAGIC_NUMBER = 8;
					break;
                case 7:
					MAGIC_NUMBER = 4;
					break;
                case 8:
					MAGIC_NUMBER = 4;
					break;
                case 9:
					MAGIC_NUMBER = 3;
					break;
                case 10:
					MAGIC_NUMBER = 8;
					break;
                case 11:
					MAGIC_NUMBER = 4;
					break;
                case 12:
					MAGIC_NUMBER = 4;
					break;
                case 13:
					MAGIC_NUMBER = 4;
					break;
                case 14:
					MAGIC_NUMBER = 5;
					break;
                case 15:
					MAGIC_NUMBER = 4;
					break;
                case 16:
					MAGIC_NUMBER = 5;
					break;
                case 17:
					MAGIC_NUMBER = 4;
					break;
                case 18:
					MAGIC_NUMBER = 3;
					break;
                case 19:
					MAGIC_NUMBER = 5;
					break;
                case 20:
					MAGIC_NUMBER = 3;
					break;
		}
				
				int colourAdjust = READ_AROUND_RANGE - wpl.experimentalColourVariant * MAGIC_NUMBER;
				int areaR = (areaColour.R * colourAdjust) / READ_AROUND_RANGE;
				int areaG = (areaColour.G * colourAdjust) / READ_AROUND_RANGE;
				int areaB = (areaColour.B * colourAdjust) / READ_AROUND_RANGE;
				return System.Drawing.Color.FromArgb(255, areaR, areaG, areaB);
			}
			return areaColour;
		}
		
		/// <summary>
		/// Returns true if the area is visible, or if the map is lineless (in which case nothing is
		/// drawn), and false if the area is off screen. An entry of -1 in borderList flushes the
		/// current thick line and starts a new one. Example: [4, 5, 6, -1, 9, 10] draws 4-5-6 and
		/// 9-10 as separate lines. A list of fewer than 2 entries draws nothing.
		/// </summary>
		private bool drawProvinceBorder(RectangleF screenRect, WorldPointList wpl, float scale, Color col)
		{
			if(LinelessMaps)
				return true;
			if(wpl.isVisible(screenRect))
			{
				int len = wpl.borderList.Length;
				
				if(len > 1)
				{
					gfx.startThickLine(col, scale);
					gfx.setThickLineRadius((float)m_worldScale);
					for(int i = 0; i < len; i++)
					{
						if(wpl.borderList[i] == -1)
						{
							gfx.drawThickLines(true);
							gfx.startThickLine(col, scale);
							gfx.setThickLineRadius((float)m_worldScale);
						}
						else
						{
							WorldPoint wp = pointList[wpl.borderList[i]];
				
							float xpos = ((float)wp.x - screenRect.Left) / screenRect.Width * m_screenWidth;
							float ypos = ((float)wp.y - screenRect.Top) / screenRect.Height * m_screenHeight;
							gfx.addThickLinePoint(xpos, ypos);
						}	
					}
					gfx.drawThickLines(true);		
				}
				return true;
			}
			return false;
		}
				
		/// <summary>
		/// Line width is (scale - 2) / 3, raised to at least 1, then doubled. Example: scale 11
		/// gives 6, and scale 3 gives 2.
		/// </summary>
		public void drawIslandLines(RectangleF screenRect)
		{			
			float tlw = ((float)m_worldScale - 2f) / 3f;
			if(tlw < 1)
				tlw = 1;
			tlw *= 2;
			
			// A segment is skipped only when both endpoints lie past the same edge, so a segment
			// that crosses the view is still drawn. Each segment is started, filled and drawn on
			// its own.
			foreach(IslandInfoList iil in islandList)
			{
				// trivial reject
				if(iil.sx < screenRect.Left && iil.ex < screenRect.Left)
					continue;
				if(iil.sy < screenRect.Top && iil.ey < screenRect.Top)
					continue;
				if(iil.sx > screenRect.Right && iil.ex > screenRect.Right)
					continue;
				if(iil.sy > screenRect.Bottom && iil.ey > screenRect.Bottom)
					continue;
				
				gfx.startThickLine(islandLineColor, tlw);
				gfx.setThickLineRadius((float)m_worldScale);
				float xpos = ((float)iil.sx - screenRect.Left) / screenRect.Width * m_screenWidth;
				float ypos = ((float)iil.sy - screenRect.Top) / screenRect.Height * m_screenHeight;
				gfx.addThickLinePoint(xpos, ypos);
				xpos = ((float)iil.ex - screenRect.Left) / screenRect.Width * m_screenWidth;
				ypos = ((float)iil.ey - screenRect.Top) / screenRect.Height * m_screenHeight;
				gfx.addThickLinePoint(xpos, ypos);
				gfx.drawThickLines(true);
			}
		}
		
		/// <summary>
		/// Uses the same width and rejection rules as the island lines. Lines are dark red, at
		/// alpha 80 when getAIInvasionMarkerState returns 0. A null list draws nothing.
		/// </summary>
		public void drawAIWorldLines(RectangleF screenRect)
		{
			
				float tlw = ((float)m_worldScale - 2f) / 3f;
				if(tlw < 1)
					tlw = 1;
				tlw *= 2;
				
				if(aiWorldInvasionLineList != null)
				{
					foreach(IslandInfoList iil in aiWorldInvasionLineList)
					{
						// trivial reject
						if(iil.sx < screenRect.Left && iil.ex < screenRect.Left)
							continue;
						if(iil.sy < screenRect.Top && iil.ey < screenRect.Top)
							continue;
						if(iil.sx > screenRect.Right && iil.ex > screenRect.Right)
							continue;
						if(iil.sy > screenRect.Bottom && iil.ey > screenRect.Bottom)
							continue;

						Color col2 = ARGBColors.DarkRed;
						if(getAIInvasionMarkerState(iil.villageID) == 0)
							col2 = Color.FromArgb(80, col2);
						
						gfx.startThickLine(col2, tlw);
						gfx.setThickLineRadius((float)m_worldScale);
						float xpos = ((float)iil.sx - screenRect.Left) / screenRect.Width * m_screenWidth;
						float ypos = ((float)iil.sy - screenRect.Top) / screenRect.Height * m_screenHeight;
						gfx.addThickLinePoint(xpos, ypos);
						xpos = ((float)iil.ex - screenRect.Left) / screenRect.Width * m_screenWidth;
						ypos = ((float)iil.ey - screenRect.Top) / screenRect.Height * m_screenHeight;
						gfx.addThickLinePoint(xpos, ypos);
						gfx.drawThickLines(true);
					}
				}
			
		}
		
		
		/// <summary>
		/// All county triangles go into one buffer that is flushed at the end. On geographical
		/// maps, opacity is 255 times m_worldZoomInverted / 17.5 when that ratio is below 1 (8.75
		/// gives 127). Colour index 0 is skipped once m_worldScale reaches 23.9.
		/// </summary>
		private void drawCountyPoly(RectangleF screenRect)
		{
			gfx.startPoly();
			foreach(WorldPointList wpl in countyList)
			{
				int areaCol = getVillageColour(wpl);
				Color areaColour = getAreaColour(areaCol, wpl);
				if(GeographicalMap)
				{
					float opacity = 255;
					float adjustmentFactor = m_worldZoomInverted / 17.5f;
					if(adjustmentFactor < 1)
						opacity *= adjustmentFactor;
				
					if(areaCol != 0 || m_worldScale < 23.9)
					{
						areaColour = Color.FromArgb((int)opacity, areaColour);
					}
					else continue;
				}
				drawAreaPoly(screenRect, wpl, areaColour);
			}
			gfx.drawBufferedPolygons();
		}	
		
		/// <summary>
		/// rw and rh are world units per pixel, so dividing by them converts to pixels. Example: a
		/// 250-unit view on a 1000 px screen gives rw 0.25, and x 400 with Left 375 maps to 100 px.
		/// All triangles of one area share one colour object.
		/// </summary>
		private void drawAreaPoly(RectangleF screenRect, WorldPointList wpl, Color col)
		{
			if(wpl.isVisible(screenRect))
			{
				int len = wpl.triangleList.Length;
				if(len > 0)
				{
					DXGraphics.FastTriangleColour fbf = new DXGraphics.FastTriangleColour();
					fbf.setColour(col);
					
					float rw = screenRect.Width / m_screenWidth;
					float rh = screenRect.Height / m_screenHeight;
					float ox = screenRect.Left;
					float oy = screenRect.Top;
					{
						float x1,x2,x3,y1,y2,y3;
						for(int i=0; i<len; i++)
						{
							// move to screen coords
							x1 = ((float)wpl.triangleList[i].x1 - ox) / rw;
							x2 = ((float)wpl.triangleList[i].x2 - ox) / rw;
							x3 = ((float)wpl.triangleList[i].x3 - ox) / rw;
							y1 = ((float)wpl.triangleList[i].y1 - oy) / rh;
							y2 = ((float)wpl.triangleList[i].y2 - oy) / rh;
							y3 = ((float)wpl.triangleList[i].y3 - oy) / rh;
							
							gfx.addTriangle(fbf, x1, y1, x2, y2, x3, y3);
						}
					}
				}
			}
		}
		/// <summary>
		/// Same colouring rules as counties. Unless drawFakeProvinceBorders is set, each island
		/// entry then redraws its county's triangles in the colour of its province.
		/// </summary>
		private void drawProvincePoly(RectangleF screenRect)
		{
			gfx.startPoly();
			foreach(WorldPointList wpl in provincesList)
			{
				int areaCol = getVillageColour(wpl);
				Color areaColour = getAreaColour(areaCol, wpl);
				if(GeographicalMap)
				{
					float opacity = 255;
					float adjustmentFactor = m_worldZoomInverted / 17.5f;
					if(adjustmentFactor < 1)
						opacity *= adjustmentFactor;
				
					if(areaCol != 0 || m_worldScale < 23.9)
					{
						areaColour = Color.FromArgb((int)opacity, areaColour);
					}
					else continue;
				}
				drawAreaPoly(screenRect, wpl, areaColour);
			}
			
			if(!drawFakeProvinceBorders)
				foreach(IslandInfoList iil in islandList)
				{
					WorldPointList wpl = provincesList[(int)iil.province];
					int areaCol = getVillageColour(wpl);
					Color areaColour = getAreaColour(areaCol, wpl);
					if(GeographicalMap)
					{
						float opacity = 255;
						float adjustmentFactor = m_worldZoomInverted / 17.5f;
						if(adjustmentFactor < 1)
							opacity *= adjustmentFactor;
					
						if(areaCol != 0 || m_worldScale < 23.9)
						{
							areaColour = Color.FromArgb((int)opacity, areaColour);
						}
						else continue;
					}
					WorldPointList pwpl = countyList[(int)iil.county];
					drawAreaPoly(screenRect, pwpl, areaColour);
				}
			gfx.drawBufferedPolygons();
		}
		
		/// <summary>
		/// Colours come from getPlaybackProvinceHouse for the current day, using the list position
		/// as the province index. If the next day's house differs, the colour blends linearly by
		/// playbackFrameFraction: red 200 to 100 at 0.25 gives 175. On the last day there is no
		/// blend, and geographical opacity is not applied.
		/// </summary>
		private void drawProvincePolyPlayback(RectangleF screenRect)
		{
			gfx.startPoly();
			int n = 0;
			foreach(WorldPointList wpl in provincesList)
			{
				int areaColNear = getPlaybackProvinceHouse(playbackDay, n);
				Color areaColourNear = areaColorList[areaColNear];
				if(playbackDay < playbackTotalDays - 1)  // See what's happening tomorrow
				{
					int areaColFar = getPlaybackProvinceHouse(playbackDay + 1, n);
					if(areaColNear != areaColFar)
					{
						double f = playbackFrameFraction;
						Color areaColourFar = areaColorList[areaColFar];
						areaColourNear = Color.FromArgb((int)(areaColourNear.R * (1.0 - f) + areaColourFar.R * f), (int)(areaColourNear.G * (1.0 - f) + areaColourFar.G * f), (int)(areaColourNear.B * (1.0 - f) + areaColourFar.B * f));
					}
				}
				n++;
				drawAreaPoly(screenRect, wpl, areaColourNear);
			}
			
			if(!drawFakeProvinceBorders)
				foreach(IslandInfoList iil in islandList)
				{
					int areaColNear = getPlaybackProvinceHouse(playbackDay, (int)iil.province);
					Color areaColourNear = areaColorList[areaColNear];
					if(playbackDay < playbackTotalDays - 1)  // See what's happening tomorrow
					{
						int areaColFar = getPlaybackProvinceHouse(playbackDay + 1, (int)iil.province);
						if(areaColNear != areaColFar)
						{
							double f = playbackFrameFraction;
							Color areaColourFar = areaColorList[areaColFar];
							areaColourNear = Color.FromArgb((int)(areaColourNear.R * (1.0 - f) + areaColourFar.R * f), (int)(areaColourNear.G * (1.0 - f) + areaColourFar.G * f), (int)(areaColourNear.B * (1.0 - f) + areaColourFar.B * f));
						}
					}
					WorldPointList pwpl = countyList[(int)iil.county];
					drawAreaPoly(screenRect, pwpl, areaColourNear);
				}
			gfx.drawBufferedPolygons();
		}
		
		/// <summary>
		/// Same as the province pass, except that island counties are coloured by their country
		/// instead of their province.
		/// </summary>
		private void drawCountryPoly(RectangleF screenRect)
		{
			gfx.startPoly();
			foreach(WorldPointList wpl in countryList)
			{
				int areaCol = getVillageColour(wpl);
				Color areaColour = getAreaColour(areaCol, wpl);
				if(GeographicalMap)
				{
					float opacity = 255;
					float adjustmentFactor = m_worldZoomInverted / 17.5f;
					if(adjustmentFactor < 1)
						opacity *= adjustmentFactor;
				
					if(areaCol != 0 || m_worldScale < 23.9)
					{
						areaColour = Color.FromArgb((int)opacity, areaColour);
					}
					else continue;
				}
				drawAreaPoly(screenRect, wpl, areaColour);
			}
			if(!drawFakeProvinceBorders)
				foreach(IslandInfoList iil in islandList)
				{
					WorldPointList wpl = countryList[(int)iil.country];
					int areaCol = getVillageColour(wpl);
					Color areaColour = getAreaColour(areaCol, wpl);
					if(GeographicalMap)
					{
						float opacity = 255;
						float adjustmentFactor = m_worldZoomInverted / 17.5f;
						if(adjustmentFactor < 1)
							opacity *= adjustmentFactor;
					
						if(areaCol != 0 || m_worldScale < 23.9)
						{
							areaColour = Color.FromArgb((int)opacity, areaColour);
						}
						else continue;
					}
					WorldPointList pwpl = countyList[(int)iil.county];
					drawAreaPoly(screenRect, pwpl, areaColour);
				}
			gfx.drawBufferedPolygons();
		}
	}
}
