/*
 * Draws the world-map people and trader markers, picks the one nearest the mouse, and keeps the
 * user's own village list in step with the server. drawPeople and drawTraders run over personArray
 * and traderArray and stamp each visible entry through the shared villageSprite. drawTraders also
 * rebuilds the trading-village lists that isVillageTrading and isVillageMarketTrading read. Trader
 * data arrives through remote callbacks into addTrader, which links near-identical traders under
 * one parent, and updateTraders then advances a slice of them each call. User villages are rebuilt
 * in doGetUserVillages, which writes each village's index into villageList so isUserVillage can
 * answer with one lookup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DXGraphics;
using CommonTypes;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
	public	partial	class	WorldMap
	{	
		
		/// <summary>
		/// Draws every visible, filter-passing person whose state is one of the travelling states,
		/// as a direction arrow, a body sprite and, for sea journeys, a boat arrow. Each draw sets
		/// fields on the shared villageSprite, then calls Update, SetMapSprite and DrawAndClear in
		/// that order.
		/// </summary>
		public void drawPeople(RectangleF screenRect)
		{
            // The world zoom is turned into a sprite scale and clamped to 0.1–1. For example,
            // m_worldScale 16.8 gives 16.8/28/0.6 = 1.0, and 12.6 gives 0.75.
            float tempOrbViewScale = (float)this.m_worldScale / 28f / 0.6f;

            if ( tempOrbViewScale < 0.1f )
                tempOrbViewScale = 0.1f;

            if ( tempOrbViewScale > 1f )
                tempOrbViewScale = 1f;


            // While pinching, this method returns without drawing. Otherwise it needs the
            // DrawPeople flag and a scale of at least 0.75, so people vanish below m_worldScale
            // 12.6.
            if (this.pinching) { 
                if (!this.pinching)
                {
                    if (!WorldMapDrawingBehaviour.Instance.Pinching_DrawPeople)
                        return;
                }
                else
                    return;
            }
            else
            {
                if (!WorldMapDrawingBehaviour.Instance.DrawPeople)
                    return;

                if (tempOrbViewScale < 0.75f)
                    return;
            }
            

            // These group captured and changing people per target village. Each entry keeps the
            // screen position of the first person seen and counts of yours and others.
            SparseArray	capitalsPeople = new SparseArray();
			SparseArray	capitalsPeopleChange = new SparseArray();
			
			WorldMapFilter	mFilter			 = GameEngine.Instance.World.worldMapFilter;
			// The per-village special sprites further down are only looked up when AIWorld is set.
			bool			serverIsLocal	 = GameEngine.Instance.LocalWorldData.AIWorld;

            foreach (LocalPerson localPerson in this.personArray) 
			{
				if ((localPerson.person.state > 0) && localPerson.isVisible(screenRect))
				{
					// Is visible - so masks apply.
					if (mFilter.showPeople(localPerson)) 
					{   
						// Only top-level people are drawn here; anyone with a parentPerson is left
						// out of both drawing and picking.
						if ((localPerson.person.state == 1 || localPerson.person.state == 11 || 
							localPerson.person.state == 21 || localPerson.person.state == 31 ||
							localPerson.person.state == READ_AROUND_RANGE || localPerson.person.state == 75) && (localPerson.parentPerson == -1))
						{
							// The defaults are body 0 and arrow 2 for people from the user's
							// villages, and body 1 and arrow 3 for everyone else.
							int		spriteNumber	= 0;		
							int		facingSprite	= 2;	

							if (!isUserVillage(localPerson.person.homeVillageID))
							{
								spriteNumber		= 1;
								facingSprite	   += spriteNumber;
								
								if (serverIsLocal)
								{
									// getSpecial values 7–14 pair up and swap both sprites for a
									// fixed set. For example, special 9 gives body 404 and arrow
									// 408, and later the boat arrow 430.
									int special = getSpecial(localPerson.person.homeVillageID);
									switch (special)
									{
										case 7:
										case 8:
				 							spriteNumber		= 403;	
											facingSprite		= 404;
										break;

										case 9:
										case 10:
				 							spriteNumber		= 404;	
											facingSprite		= 408;
										break;

										case 11:
										case 12:
				 							spriteNumber		= 405;	
											facingSprite		= 412;
										break;

										case 13:
										case 14:
											spriteNumber = 406;	
											facingSprite = 416;
										break;
									}
								}		
							}
							
							if (localPerson.person.personType == 100) 
							{
								facingSprite = 142;
							}
							
							
							if (this.DrawingArmyArrows)
							{
								// Map coordinates are mapped linearly into the visible rectangle.
								// With Left 100, Width 50, displayX 125 and a screen width of
								// 1000, PosX is (25/50)*1000 = 500.
								villageSprite.PosX			   = ((float)(localPerson.displayX - screenRect.Left)/screenRect.Width) * m_screenWidth;   
                                villageSprite.PosY			   = ((float)(localPerson.displayY - screenRect.Top)/screenRect.Height) * m_screenHeight;  	
								
								villageSprite.TextureID		   = GFXLibrary.Instance.WorldMapIconsTexID;  // World map  

                                villageSprite.SpriteNo = facingSprite;
                                villageSprite.Center = new PointF(44, 44);
								// The arrow is rotated to point from the person's base point to
								// its target.
								villageSprite.RotationAngle	   = SpriteWrapper.getFacing(localPerson.BasePoint(), localPerson.TargetPoint());
								villageSprite.Scale			   = tempOrbViewScale;
								villageSprite.Update(); 
								
								villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_PERSON0, (int)localPerson.personID, 0);
								villageSprite.DrawAndClear();
							}
							
							
							
							// The arrow sprite is kept here because spriteNumber is changed by the
							// body switch below, and the boat arrow is chosen from this value.
							int displayTrianglePos  = facingSprite;

							
							
							// Draw Body
							switch(localPerson.person.personType)
							{
								case 4:
									// Type 4 shifts the body by 18, so an own person becomes 18
									// and another user's becomes 19.
									spriteNumber	= 18 + spriteNumber;	
								break;
								
								case 100:
									spriteNumber	= 173;
						 		break;
							}
							
							
							villageSprite.TextureID	   = GFXLibrary.Instance.WorldMapIconsTexID;
							villageSprite.SpriteNo	   = spriteNumber;
                            villageSprite.Center = new PointF(44, 44);
							villageSprite.Scale			   = tempOrbViewScale;
							villageSprite.Update(); 
							
							// The layer index given to SetMapSprite (0, 1 or 5) sets apart the
							// parts drawn for the same personID.
							villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_PERSON1, (int)localPerson.personID, 1);
							villageSprite.DrawAndClear();							
							
							// Draw boat arrow direction
							if (localPerson.seaTravel)
							{
								villageSprite.TextureID		= GFXLibrary.Instance.WorldMapIconsTexID;  

								// Each arrow sprite has a matching boat sprite: 2→427, 3→428,
								// 404→429, and so on up to 416→432.
								switch (displayTrianglePos)
								{
									case 0 :
										villageSprite.SpriteNo	= 425;	
									break;

									case 1 :
										villageSprite.SpriteNo	= 426;	
									break;

									case 2 :
										villageSprite.SpriteNo	= 427;	
									break;

									case 3 :
										villageSprite.SpriteNo	= 428;	
									break;

									case 404 :
										villageSprite.SpriteNo	= 429;	
									break;

									case 408 :
										villageSprite.SpriteNo	= 430;	
									break;

									case 412 :
										villageSprite.SpriteNo	= 431;	
									break;

									case 416 :
										villageSprite.SpriteNo	= 432;	
									break;
								}

                                villageSprite.Center = new PointF(44, 44);
								// Only the boat overlay gets the shared alphaValue colour.
								villageSprite.ColorToUse	= Color.FromArgb(alphaValue, ARGBColors.White);
								villageSprite.Scale			= tempOrbViewScale;
								villageSprite.Update(); 

								villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_PERSON5, (int)localPerson.personID, 5);
								villageSprite.DrawAndClear();
							}
						}
						else if (localPerson.person.state == 2)
						{
							// Captured sprite
							int capturingVillage	= localPerson.person.targetVillageID;

							CapitalPeopleGFX capitalCapGFX	= null;

							if (capitalsPeople[capturingVillage] == null)
							{
								capitalCapGFX			= new CapitalPeopleGFX();
								capitalCapGFX.posX		= (((float)(localPerson.displayX - screenRect.Left)/screenRect.Width)  * m_screenWidth);	
								capitalCapGFX.posY		= (((float)(localPerson.displayY - screenRect.Top)/screenRect.Height)  * m_screenHeight);		
								capitalsPeople[capturingVillage] = capitalCapGFX;
							}
							else
							{
								capitalCapGFX			= (CapitalPeopleGFX)capitalsPeople[capturingVillage];
							}
							

							if (!isUserVillage(localPerson.person.homeVillageID))
								capitalCapGFX.numOthers++;
							else					
								capitalCapGFX.numYours++;
						}

						else if (localPerson.person.state == 12 ||
								localPerson.person.state == 22)
						{
							// For states 12 and 22 the split does not depend on the home village:
							// state 12 always counts as yours and 22 as others.
							int capturingVillage	= localPerson.person.targetVillageID;

							CapitalPeopleGFX capitalCapGFX	= null;

							if (capitalsPeopleChange[capturingVillage] == null)
							{
								capitalCapGFX			= new CapitalPeopleGFX();
								capitalCapGFX.posX		= (((float)(localPerson.displayX - screenRect.Left)/screenRect.Width)  * m_screenWidth);	
								capitalCapGFX.posY		= (((float)(localPerson.displayY - screenRect.Top)/screenRect.Height)  * m_screenHeight);		
								capitalsPeopleChange[capturingVillage] = capitalCapGFX;
							}
							else
							{
								capitalCapGFX			= (CapitalPeopleGFX)capitalsPeopleChange[capturingVillage];
							}
							
							if (localPerson.person.state == 12)
								capitalCapGFX.numYours++;					
							else
								capitalCapGFX.numOthers++;
						}
					}
				}
			}
		}

        /// <summary>
        /// Converts a mouse position to map coordinates and searches only in WorldMapMode 0 and
        /// inside the map bounds; otherwise it returns -1 and leaves bestDist untouched.
        /// </summary>
        private long findNearestPersonFromScreenPos(Point mousePos, ref double bestDist)
        {
            if (InterfaceMgr.Instance.WorldMapMode != 0)
                return -1;

            // Screen to map is the inverse of the draw mapping. With a screen width of 800, mouse
            // X 500, m_worldScale 10 and centre X 100, mapX = (500-400)/10 + 100 = 110.
            double mapX = ((mousePos.X - m_screenWidth / 2.0) / m_worldScale) + m_screenCentreX;
            double mapY = ((mousePos.Y - m_screenHeight / 2.0) / m_worldScale) + m_screenCentreY;

            if ((mapX >= 0.0) && (mapX < this.worldMapWidth) && (mapY >= 0.0) && (mapY < this.worldMapHeight))
            {
                long result = this.findNearestPersonFromMapPos(mapX, mapY, ref bestDist);
                return result;
            }

            return (-1);
        }


        /// <summary>
        /// Returns the personID of the closest pickable person and writes its squared distance to
        /// bestDist. If nobody is close enough it returns -1 and bestDist becomes 2.25.
        /// </summary>
        private long findNearestPersonFromMapPos(double mapX, double mapY, ref double bestDist)
        {
			WorldMapFilter	mFilter			 = GameEngine.Instance.World.worldMapFilter;

			long	rtnPerson			= -1;	
			// Starting at 2.25 caps the pick radius at 1.5 map units. The test is strictly less
			// than, so a person exactly 1.5 away is not picked.
			double	bestDistSq			= 2.25;

            foreach (LocalPerson localPerson in this.personArray)
            {
                // Captured and changing states (2, 12, 22) and child people are not pickable,
                // matching what drawPeople does not draw as individuals.
                if ((localPerson.person.state > 0) &&
                    (localPerson.person.state != 2) &&
                    (localPerson.person.state != 12) &&
                    (localPerson.person.state != 22) &&
                    (localPerson.parentPerson == -1) &&
					(mFilter.showPeople(localPerson)))

                {
                    double distSq = (((localPerson.displayX - mapX) * (localPerson.displayX - mapX)) + ((localPerson.displayY - mapY) * (localPerson.displayY - mapY)));

                    if (distSq < bestDistSq)
                    {
                        bestDistSq  = distSq;	
						rtnPerson	= localPerson.personID;
                    }
                }
            }

			bestDist = bestDistSq;		// Send out what the best distance is so can compare with the Traders.

			return rtnPerson;
        }

        /// <summary>
        /// Looks personID up in personArray and casts the result to LocalPerson.
        /// </summary>
        public LocalPerson getPerson(long personID)
        {
            return ((LocalPerson)this.personArray[personID]);
        }

        /// <summary>
        /// Returns the live array, not a copy, so callers see and affect the same entries.
        /// </summary>
        public SparseArray getPeopleArray()
        {
            return (this.personArray);
        }

        /// <summary>
        /// Counts this village's people of one type. athome is reset here and counts those with
        /// state 0.
        /// </summary>
        public int countVillagePeople(int villageID, int personType, ref int athome)
        {
            athome = 0;
            int count = 0;

            foreach (LocalPerson localPerson in this.personArray)
            {
                if ((localPerson.person.homeVillageID == villageID) && (localPerson.person.personType == personType))
                {
                    count++;
                    if (localPerson.person.state == 0)
                        athome++;
                }
            }

            return (count);
        }


        /// <summary>
        /// True as soon as one type-1 person in state 12 targeting the village has any of the
        /// requested bits done. For example, commandBits 0b0110 against spyCommandsDone 0b0010
        /// gives true.
        /// </summary>
        public bool isSpyCommandDataActive(int villageID, int commandBits)
        {
            foreach (LocalPerson localPerson in this.personArray)
            {
                if ((localPerson.person.targetVillageID == villageID) &&
                    (localPerson.person.personType == 1) &&
                    (localPerson.person.state == 12) &&
                    ((localPerson.person.spyCommandsDone & commandBits) !=0))
                {
                        return (true);
                }               
            }
            return (false);
        }

        /// <summary>
        /// Keeps the list reference that is passed in; getCounterSpyInfo filters it on each call.
        /// </summary>
        public void importCounterSpyInfo(List<CounterSpyInfo> info)
        {
            this.counterSpyInfo = info;
           
        }

        /// <summary>
        /// Gives a new list of the entries targeting villageID. The list is empty when nothing has
        /// been imported yet.
        /// </summary>
        public List<CounterSpyInfo> getCounterSpyInfo(int villageID)
        {
            List<CounterSpyInfo> result = new List<CounterSpyInfo>();
            if (this.counterSpyInfo != null)
            {
                foreach (CounterSpyInfo info in this.counterSpyInfo)
                {
                    if (info.targetVillageID == villageID)
                    {
                        result.Add(info);
                    }
                }
            }
            return result;
        }
		
		public CommonTypes.FreeCardsData FreeCardInfo
		{
			get{return freeCardInfo;}
		}		

        public void importFreeCardData(int currentLevel, bool[] stages, DateTime nextCardTime, DateTime serverTime)
		{
			freeCardInfo = CommonTypes.FreeCardsData.createFreeCardData(currentLevel, stages, nextCardTime, serverTime);
		}

		public bool InviteSystemNotImplemented
		{
			get { return this.inviteSystemNotImplemented;}
			set { this.inviteSystemNotImplemented = value;}
		}

		/// <summary>
		/// Clears every trader (-1) before the full user-trader request. lastTraderTime is set five
		/// years before local now, and GetActiveTraders will send that until a successful reply
		/// replaces it with server time.
		/// </summary>
		public void getTraderData()
		{			
			this.clearTraderArray(-1);
			
			
			// Load in all the trades that I have.
			this.lastTraderTime		= DateTime.Now;
			this.lastTraderTime		= this.lastTraderTime.AddYears(-5);
			
			RemoteServices.Instance.set_GetUserTraders_UserCallBack(getUserTradersCallback);
			RemoteServices.Instance.GetUserTraders();
		}

		/// <summary>
		/// On success, the traders are merged in with villageID -2, which makes the clear step do
		/// nothing, so existing entries stay unless their traderID is overwritten.
		/// </summary>
		public void getUserTradersCallback(CommonTypes.GetUserTraders_ReturnType returnData)
		{
            if (returnData.Success)
			{
				loadingErrored = false;
				importOrphanedTraders(returnData.traders, returnData.currentTime, -2);
			}
            else
				loadingErrored = true;
		}
		
		
		public void getActiveTraders()
		{
			RemoteServices.Instance.set_GetActiveTraders_UserCallBack(getActiveTradersCallback);
			RemoteServices.Instance.GetActiveTraders(lastTraderTime);
		}

		/// <summary>
		/// lastTraderTime moves to the server's currentTime only on success, so a failed poll sends
		/// the old time again next call.
		/// </summary>
		public void getActiveTradersCallback(CommonTypes.GetActiveTraders_ReturnType returnData)
		{
			if (returnData.Success)
			{
				loadingErrored = false;
				importOrphanedTraders(returnData.traders, returnData.currentTime, -2);
				lastTraderTime = returnData.currentTime;
			}
			else
				loadingErrored   = true;
		}

		/// <summary>
		/// Clears by villageID through the World instance from GameEngine, then adds each trader.
		/// TradersUpdated is raised only when a list is actually received, even an empty one.
		/// </summary>
		public void importOrphanedTraders(List<CommonTypes.MarketTraderData> traderData, DateTime curServerTime, int villageID)
		{
			GameEngine.Instance.World.clearTraderArray(villageID);
			
			

			if (traderData != null)
			{
                AllArmiesPanel2.TradersUpdated = true;
				foreach (CommonTypes.MarketTraderData trader in traderData)
				{
					addTrader(trader, curServerTime);
				}
			}
		}

		/// <summary>
		/// villageID -2 means keep everything, any other negative value empties the array, and a
		/// value of 0 or more removes that home village's traders.
		/// </summary>
		public void clearTraderArray(int villageID)
		{
			if (villageID == -2)
				return;

			
			if (villageID < 0)
			{			
				traderArray.Clear();				
			}
			else
			{
				// Matches are collected first and nulled after the loop, so the array is not
				// changed while it is being enumerated.
				List<LocalTrader> delete	= new List<LocalTrader>();
				
				foreach (LocalTrader localTrader in traderArray)
				{
					if (localTrader.trader.homeVillageID == villageID)
						delete.Add(localTrader);
				}
				
				foreach (LocalTrader localTrader in delete)
				{
					traderArray[localTrader.traderID] = null;
				}
			}			
		}

		/// <summary>
		/// Builds a LocalTrader and stores it by traderID, replacing any earlier entry with that
		/// ID. A trader with a negative home or target village is not stored at all.
		/// </summary>
		public void addTrader(CommonTypes.MarketTraderData marketTrader, DateTime curServerTime)
		{
			LocalTrader localTrader		= new LocalTrader();
			
			localTrader.trader			= marketTrader;
			localTrader.traderID		= marketTrader.traderID;
		
            double timeNow              = DXTimer.GetCurrentMilliseconds();
			
			
			
            // Both IDs index villageList directly, so they must be valid indexes there.
            if ((marketTrader.targetVillageID >= 0) && (marketTrader.homeVillageID >= 0)) {
				if (marketTrader.traderState > 0)
				{
					// Only active traders (traderState above 0) get a journey, a target and
					// sea-travel data; idle ones are still stored at their home position.
					localTrader.createJourney(marketTrader.startTime, curServerTime, marketTrader.endTime);

					// Town person is going towards
					localTrader.targetDisplayX  = this.villageList[marketTrader.targetVillageID].x;
					localTrader.targetDisplayY  = this.villageList[marketTrader.targetVillageID].y;
					localTrader.seaTravel		= this.isIslandTravel(marketTrader.homeVillageID, marketTrader.targetVillageID);

					// An existing top-level trader with the same state, villages and resource, and
					// an end time less than one second away, becomes this trader's parent. If
					// several match, the last one enumerated wins.
					foreach (LocalTrader parentCheck in this.traderArray)
					{
						if ((parentCheck.parentTrader		== -1) && 
							(parentCheck.traderID			!= localTrader.traderID) && 
							(parentCheck.trader.traderState == marketTrader.traderState) &&
							(parentCheck.trader.targetVillageID == marketTrader.targetVillageID) &&
							(parentCheck.trader.homeVillageID   == marketTrader.homeVillageID) &&
							(parentCheck.trader.resource        == marketTrader.resource))
						{
							TimeSpan timeDiff = parentCheck.trader.endTime - marketTrader.endTime;

							// For example, end times 0.4 s apart are grouped, but exactly 1.0 s
							// apart are not, because both bounds are strict.
							if ((timeDiff.TotalSeconds < 1.0f) && (timeDiff.TotalSeconds > -1.0f))
							{
								localTrader.parentTrader = parentCheck.trader.traderID;
							}
						}
					}
				}

				localTrader.baseDisplayX    = this.villageList[marketTrader.homeVillageID].x;
				localTrader.baseDisplayY    = this.villageList[marketTrader.homeVillageID].y;

				// Sets the initial display position from the current DXTimer millisecond clock.
				localTrader.updatePosition(timeNow);
				traderArray[localTrader.traderID] = localTrader; 
			}
		}



        /// <summary>
        /// Gives the localEndTime of each trader in thisVillageTraders, in list order, as
        /// updateTraders last filled it.
        /// </summary>
        public double[] getTraderTimes()
        {
            if (thisVillageArmies == null)
                return null;


            List<double>  tempArrivalTimes = new List<double>();
			
            for (int i=0;i < thisVillageTraders.Count ;i++)
			{
				tempArrivalTimes.Add(thisVillageTraders[i].localEndTime); 
			}	
	
			return tempArrivalTimes.ToArray();

        }

		/// <summary>
		/// Advances only a window of t_perFrame traders per call, carrying on from where the last
		/// call stopped. For example, with 25 traders and t_perFrame 10, the calls cover 0–9,
		/// 10–19, 20–24, and then start again at 0.
		/// </summary>
		public void updateTraders()
		{
			// This list is rebuilt every call, so it only holds traders from the current window
			// whose home is the selected own village.
			thisVillageTraders				= new List<LocalTrader>();
			
			int tempCount	= 0;
			// amReplaying is fixed at false, so the window logic below always applies.
			bool amReplaying = false;
			
			if (!amReplaying)
			{
				t_startAt = t_endAt;
				// Once the previous window reached the end of the array, both bounds reset so this
				// call starts again at 0.
				if (t_startAt >= traderArray.Count)
				{
					t_startAt = 0;
					t_endAt = 0;
				}
				
				t_endAt = t_endAt + t_perFrame;
				
				if (t_endAt > traderArray.Count)
					t_endAt = traderArray.Count;
			}
			
            double timeNow		            = DXTimer.GetCurrentMilliseconds();

            List<LocalTrader> traderToDelete	= new List<LocalTrader>();
            foreach (LocalTrader localTrader in this.traderArray)
            {
				if (!amReplaying)
				{
					// Entries before the window are counted and skipped. Enumeration stops at
					// t_endAt, so entries after the window are not touched.
					if (tempCount < t_startAt)
					{
						tempCount += 1;
						continue;
					}
					else if (tempCount >= t_endAt)
						break;
					
					tempCount += 1;		
				}
				
				if (localTrader.trader.homeVillageID == InterfaceMgr.Instance.OwnSelectedVillage)							// Sort out which ones you own
					thisVillageTraders.Add(localTrader);
				
				localTrader.updatePosition(timeNow);
				if (localTrader.dying)
					traderToDelete.Add(localTrader);					
            }
			
			// Dying traders are removed only after the loop has finished.
			foreach (LocalTrader localTrader in traderToDelete)
			{
				traderArray[localTrader.trader.traderID] = null;
			}
		}
		
		
		/// <summary>
		/// Answers from the list drawTraders last built, so the result reflects the most recent
		/// draw that was not skipped.
		/// </summary>
		public bool isVillageTrading(int villageID)
		{
			if (tradingVillageList.Contains(villageID))
				return true;

			return false;
		}
		
		public bool isVillageMarketTrading(int villageID)
		{
			if (marketTradingVillageList.Contains(villageID))
				return true;

			return false;
		}
		
		/// <summary>
		/// Draws each visible top-level trader and rebuilds both trading-village lists. The lists
		/// are only cleared and refilled when the early returns below do not fire, so a skipped
		/// frame keeps the previous lists.
		/// </summary>
		public void drawTraders(RectangleF screenRect)
		{


            if (this.pinching)
            {
                if (this.pinching)
                    return;
                else if (!WorldMapDrawingBehaviour.Instance.Pinching_DrawTraders)
                    return;
            }
            else if (!WorldMapDrawingBehaviour.Instance.DrawTraders)
                return;
     

			// The lists are filled for all active top-level traders, on screen or not, and a
			// village appears once per trader.
			tradingVillageList.Clear();
			marketTradingVillageList.Clear();

			// This uses the same scale formula and 0.1–1 clamp as drawPeople, but traders have no
			// 0.75 cut-off.
			float orbViewScale = (float)this.m_worldScale/28f/ 0.6f;

			if (orbViewScale < 0.1f)
				orbViewScale = 0.1f;

			if (orbViewScale > 1f)
				orbViewScale = 1f;
			
			WorldMapFilter	mFilter	= GameEngine.Instance.World.worldMapFilter;
			
            foreach (LocalTrader localTrader in this.traderArray)
            {
                if ((localTrader.trader.traderState > 0) && (localTrader.parentTrader == -1))
                {
					switch (localTrader.trader.traderState)
					{
						// States 1–2 mark both villages as trading, and states 3–6 mark them as
						// market trading; other states add nothing.
						case 1:
						case 2:
							tradingVillageList.Add(localTrader.trader.targetVillageID);
							tradingVillageList.Add(localTrader.trader.homeVillageID);
							break;

						case 3:
						case 4:
						case 5:
						case 6:
							marketTradingVillageList.Add(localTrader.trader.targetVillageID);
							marketTradingVillageList.Add(localTrader.trader.homeVillageID);
							break;
					}
					
                    if ((localTrader.isVisible(screenRect)) && mFilter.showTrader(localTrader)) 
					{
						int displayAdd     = 0;
						
						if (!isUserVillage(localTrader.trader.homeVillageID))
						{
                            displayAdd = 1;
						}

						// The arrow sprite is 2 for the user's own traders and 3 for others, and
						// the boat arrow uses that same value.
						int sprite   = 2 + displayAdd;
						int facing	 = sprite;

						if (this.DrawingArmyArrows)
						{
							villageSprite.PosX			   = ((float)(localTrader.displayX - screenRect.Left)/screenRect.Width) * m_screenWidth;   
                            villageSprite.PosY			   = ((float)(localTrader.displayY - screenRect.Top)/screenRect.Height) * m_screenHeight;  	
							
							villageSprite.TextureID		   = GFXLibrary.Instance.WorldMapIconsTexID;  // World map  

							villageSprite.SpriteNo   	   = sprite;  
                            villageSprite.Center = new PointF(44, 44);
							villageSprite.RotationAngle	   = SpriteWrapper.getFacing(localTrader.BasePoint(), localTrader.TargetPoint());
							villageSprite.Scale			   = orbViewScale;
							villageSprite.Update(); 
							
							
							villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_TRADER0, (int)localTrader.traderID, 0);
							villageSprite.DrawAndClear();
						}


						// The body sprite is SAVEDATA_VERSION_ID plus 0 for own traders or 1 for
						// others.
						sprite   = SAVEDATA_VERSION_ID + displayAdd;

                        villageSprite.TextureID = GFXLibrary.Instance.WorldMapIconsTexID;  // World map  
						villageSprite.SpriteNo	= sprite;
                        villageSprite.Center = new PointF(44, 44);
						villageSprite.Scale		= orbViewScale;
						villageSprite.Update(); 

						villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_TRADER1, (int)localTrader.traderID, 1);
						villageSprite.DrawAndClear();
						
						
						// Draw boat arrow direction
						if (localTrader.seaTravel)
						{
							villageSprite.TextureID		= GFXLibrary.Instance.WorldMapIconsTexID;  

							switch (facing)
							{
								case 0 :
									villageSprite.SpriteNo	= 425;	
								break;

								case 1 :
									villageSprite.SpriteNo	= 426;	
								break;

								case 2 :
									villageSprite.SpriteNo	= 427;	
								break;

								case 3 :
									villageSprite.SpriteNo	= 428;	
								break;

								case 404 :
									villageSprite.SpriteNo	= 429;	
								break;

								case 408 :
									villageSprite.SpriteNo	= 430;	
								break;

								case 412 :
									villageSprite.SpriteNo	= 431;	
								break;

								case 416 :
									villageSprite.SpriteNo	= 432;	
								break;

							}

                            villageSprite.Center = new PointF(44, 44);
							villageSprite.ColorToUse	= Color.FromArgb(alphaValue, ARGBColors.White);
							villageSprite.Scale			= orbViewScale;
							villageSprite.Update(); 

							villageSprite.SetMapSprite(SpriteWrapper.MAP_SPRITE_TYPE_TRADER2, (int)localTrader.traderID, 2);
							villageSprite.DrawAndClear();
						}
                    }
                }
            }
		}
		
		/// <summary>
		/// Uses the same screen-to-map conversion and guards as findNearestPersonFromScreenPos, so
		/// the two results can be compared on one scale.
		/// </summary>
		private long findNearestTraderFromScreenPos(Point mousePos, ref double bestDist)
        {
			if (InterfaceMgr.Instance.WorldMapMode != 0)
                return -1;

            double mapX = (mousePos.X - m_screenWidth / 2.0) / m_worldScale + m_screenCentreX;
            double mapY = (mousePos.Y - m_screenHeight / 2.0) / m_worldScale + m_screenCentreY;

            if ((mapX >= 0.0) && (mapX < this.worldMapWidth) && (mapY >= 0.0) && (mapY < this.worldMapHeight))
            {
                long result = this.findNearestTraderFromMapPos(mapX, mapY, ref bestDist);
                return result;
            }

            return (-1);
        }


        /// <summary>
        /// Same 1.5-unit squared-distance search as for people, over active top-level traders that
        /// pass the trader filter. It returns traderID or -1 and writes 2.25 when nothing is found.
        /// </summary>
        private long findNearestTraderFromMapPos(double mapX, double mapY, ref double bestDist)
        {
			WorldMapFilter	mFilter			 = GameEngine.Instance.World.worldMapFilter;

			long	rtnPerson			= -1;	
			double	bestDistSq			= 2.25;
			
            foreach (LocalTrader localTrader in this.traderArray)
            {
                if ((localTrader.trader.traderState > 0) && (localTrader.parentTrader == -1) && (mFilter.showTrader(localTrader)))
                {
                    double distSq = (((localTrader.displayX - mapX) * (localTrader.displayX - mapX)) + ((localTrader.displayY - mapY) * (localTrader.displayY - mapY)));

                    if (distSq < bestDistSq)
                    {
                        bestDistSq  = distSq;	
						rtnPerson	= localTrader.traderID;
                    }
                }
            }

			bestDist = bestDistSq;		// Send out what the best distance is so can compare with the People.

			return rtnPerson;
        }

		/// <summary>
		/// Total load shown for a trader group: its own amount plus that of every child whose
		/// parentTrader is this ID. It is 0 when the ID is absent.
		/// </summary>
		public int getTradingAmount(long traderID)
		{
			int amount =  0;

            if (this.traderArray[traderID] != null)
            {
				LocalTrader mainTrader = (LocalTrader)this.traderArray[traderID];
				amount += mainTrader.trader.amount;

				foreach (LocalTrader childTrader in this.traderArray)
				{
					if (childTrader.parentTrader == traderID)
					{
						amount += childTrader.trader.amount;
					}
				}
			}
			return amount;
		}

		public LocalTrader getTrader(long traderID)
		{
			return (LocalTrader)this.traderArray[traderID];
		}

		public SparseArray getTraderArray()
		{
			return this.traderArray;
		}


		/// <summary>
		/// Sums numTraders over all stored traders from the village, both parents and children,
		/// whatever their state.
		/// </summary>
		public int getTotalMerchantsFromVillage(int villageID)
		{
			int returnAmount = 0;

			foreach (LocalTrader localTrader in this.traderArray)
			{
				if (localTrader.trader.homeVillageID == villageID) 
					returnAmount += localTrader.trader.numTraders;
			}

			return returnAmount;
		}
		
		/// <summary>
		/// Decides whether buyingVillageID may trade with the exchange at exchangeVillageID.
		/// Out-of-range IDs and a non-capital exchange are refused.
		/// </summary>
		public bool allowExchangeTrade(int exchangeVillageID, int buyingVillageID)
		{
			if ((exchangeVillageID < 0) || (buyingVillageID < 0) ||
				(exchangeVillageID >= villageList.Length) || (buyingVillageID >= villageList.Length))
				return false;
			
			VillageData vd1 = villageList[exchangeVillageID];
			VillageData vd2 = villageList[buyingVillageID];

            if (vd1.Capital == false)
                return false;

			// Each commerce research level widens the reach: 0 needs the same region, 1 the same
			// county, 2 the same province, 3 the same kingdom, and 4 allows any. A level outside
			// 0–4 matches no case and is allowed.
			int cLevel		= UserResearchData.Research_Commerce;
			switch (cLevel)
			{
				case 4:		
					break;

				// Only regional exchange trade
				case 0:	
					if (vd1.regionID != vd2.regionID)
						return false;
					break;

				case 1:	
					if (vd1.countyID != vd2.countyID)
						return false;
					break;

				case 2:	
					if ((vd2.countyID < 0) || (vd1.countyID < 0))
					{
						return false;
					}
					else
					{
						// A county's parentID is used as a province index and compared directly.
						int provinceA  = this.countyList[vd1.countyID].parentID;
						int provinceB  = this.countyList[vd2.countyID].parentID;
						
						if (provinceA != provinceB)
							return false;
					}
					break;

				case 3:		
					if ((vd2.countyID < 0) || (vd1.countyID < 0))
					{
						return false;
					}
					else
					{
						// The county parents here are province indexes, which are then used to
						// look up provincesList for the kingdom IDs.
						int countyA	= this.countyList[vd1.countyID].parentID;
						int countyB	= this.countyList[vd2.countyID].parentID;
						
						if ((countyA < 0) || (countyB < 0))
						{
							return false;
						}
						else
						{
							int kingdomA	= this.provincesList[countyA].parentID;
							int kingdomB	= this.provincesList[countyB].parentID;
							
							if (kingdomA != kingdomB)
								return false;
						}
					}
					break;
			}
			return true;
		}


        /// <summary>
        /// Gives the shared m_mostAge4Villages only on EUAIWorld worlds and 0 elsewhere;
        /// MostAge4Villages does the opposite, and one of the two always reads 0.
        /// </summary>
        public int EUAIFPCap
        {
            get
            {
                if (GameEngine.Instance.LocalWorldData.EUAIWorld)
                {
                    return (m_mostAge4Villages);
                }
                else
                {
                    return 0;
                }
            }
        }

        public int MostAge4Villages
        {
            get
            {
                if (!GameEngine.Instance.LocalWorldData.EUAIWorld)
                {
                    return (m_mostAge4Villages);
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                m_mostAge4Villages = value;
            }
        }

		public void initUserVillages()
		{
			
		}

        /// <summary>
        /// retrievingUserVillages stops duplicate requests while one is pending, unless force is
        /// set. The flag is cleared in getUserVillages whether the reply succeeded or not.
        /// </summary>
        public void retrieveUserVillages(bool	force)
		{
			if ((retrievingUserVillages == false) ||
				(force == true))
			{
				retrievingUserVillages			   = true;
				RemoteServices.Instance.set_GetUserVillages_UserCallBack(getUserVillages);	
				RemoteServices.Instance.GetUserVillages();
			}
		}
		
		public bool isRetrievingUserVillages()
		{
			return this.retrievingUserVillages;
		}
		
		/// <summary>
		/// On success it rebuilds the user's villages, then copies the server's gold, honour, faith
		/// points and rank into local state.
		/// </summary>
		public void getUserVillages(CommonTypes.GetUserVillages_ReturnType returnData)
		{
            Kingdoms.Unity.Helper.LogHelper.ProfileStep("remote-getUserVillages_start");
			retrievingUserVillages = false;

            if (returnData.Success)
			{ 
				loadingErrored = false;
				doGetUserVillages(returnData.userVillageList, returnData.userVillageNameList);


				// Bring gold in sync with the server
				setGoldData(		returnData.currentGoldLevel,        returnData.currentGoldRate);
				setHonourData(		returnData.currentHonourLevel,      returnData.currentHonourRate);
				setFaithPointsData(	returnData.currentFaithPointsLevel, returnData.currentFaithPointsRate);					
				setRanking(			returnData.rank,				    returnData.rankSubLevel);

			}
            else
				loadingErrored = true;  

            Kingdoms.Unity.Helper.LogHelper.ProfileStep("remote-getUserVillages_end");
        }

        /// <summary>
        /// Rebuilds m_userVillages in the order the server sent, and stores each village's list
        /// index as userVillageID. Every village not in the list ends with userVillageID -1.
        /// </summary>
        public void doGetUserVillages(List<int>	userVillageList, List<string>	userVillageNameList)
		{
            Kingdoms.Unity.Helper.LogHelper.ProfileStep("remote-parsing UserVillage data");
			// Every village is reset first, so any village dropped by the server stops counting as
			// the user's.
			foreach (VillageData village in this.villageList)
			{
				village.userVillageID				= -1;
			}

			int			originalCount				= 0;	


			if (this.m_userVillages != null)
				originalCount						= this.m_userVillages.Count;

			int lengthUserVillageData				= userVillageList.Count;					

			this.m_userVillages						= new List<UserVillageData>();
			
			for (int i=0; i < lengthUserVillageData; ++i)
			{
				UserVillageData uvData				= new UserVillageData();
				
				uvData.villageID					= userVillageList[i];
				
				this.m_userVillages.Add(uvData);
				// The server IDs index villageList directly, so each one must be a valid index
				// there.
				this.villageList[uvData.villageID].userVillageID  = i;
				this.villageList[uvData.villageID].visible		  = true;
				this.villageList[uvData.villageID].userID		  = RemoteServices.Instance.UserID;
				this.villageList[uvData.villageID].factionID	  = RemoteServices.Instance.UserFactionID;
			}
						
			
			// Related-village links, sorting, interface validation and vassals are refreshed only
			// after the full list is in place.
			updateUserRelatedVillages();
			
			sortUserVillages();			

			InterfaceMgr.Instance.validateUserVillage();		
			
			updateUserVassals();

			
			
			
			
			// If we lost a village, trigger this event.  We can't trigger it in the case of
			// having just logged in of course (because our village count is low).  Rather, we
			// can assume the world has just started (or, more unlikely, ended) in that situation.
            Kingdoms.Unity.Helper.LogHelper.ProfileStep("remote-finished parsing UserVillage data");
			// villageLostCallback gets the new village count.
			if((userVillageList.Count < originalCount) && !(GameEngine.Instance.World.worldEnded) && (villageLostCallback != null))
				villageLostCallback(userVillageList.Count);
		
		}
		
		/// <summary>
		/// Adds any listed capital the user does not yet hold. If a stored entry flagged capital is
		/// missing from userCapitals, it requests the full list again without forcing.
		/// </summary>
		public void updateUserCapitals(int[]	userCapitals)
		{
			
			foreach (int capV in userCapitals)
			{
				if (!isUserVillage(capV))
				{
					addUserVillage(capV);
				}
			}
			
			// See if a capital has been lost overall
			if (this.m_userVillages != null)
			{
				bool	notFound	= false;
				
				foreach (UserVillageData uvData in this.m_userVillages)
				{
					if (uvData.capital)
					{
						bool	found	= false;
						for (int i = 0; i < userCapitals.Length; i++)
						{
							if (userCapitals[i] == uvData.villageID)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							notFound = true;
							break;
						}						
					}
				}
				
				if (notFound)
				{
					retrieveUserVillages(false);
				}
			}
			
			sortUserVillages();
			updateUserRelatedVillages();
		}

		/// <summary>
		/// If the village is already listed, its userVillageID is refreshed to its current
		/// position; otherwise it is appended and gets the last index. Nothing is added while
		/// m_userVillages is null, but related villages are still updated.
		/// </summary>
		public void addUserVillage(int villageID)
		{
			bool		found	= false;
			int			count	= 0;

			if (this.m_userVillages != null)
			{
				foreach (UserVillageData finder in this.m_userVillages)
				{
					if (finder.villageID == villageID)
					{
						this.villageList[finder.villageID].userVillageID  = count;
						found											  = true;
						break;
					}
					++count;
				}


				if (found == false)
				{
					UserVillageData newVillage		 = new UserVillageData();
					newVillage.villageID			 = villageID;
					this.m_userVillages.Add(newVillage);
					this.villageList[newVillage.villageID].userVillageID = this.m_userVillages.Count-1;
				}
				sortUserVillages();
			}
			updateUserRelatedVillages();
		}

		/// <summary>
		/// Drops the time of day so game days count from midnight of the start date.
		/// </summary>
		public void setWorldStartDate(DateTime startDate)
		{
			this.m_worldStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, 0);
		}

		/// <summary>
		/// Whole days since the start, truncated. For example, server time 2.7 days after the start
		/// midnight gives day 2.
		/// </summary>
		public int getGameDay()
		{
            TimeSpan diff = VillageMap.getCurrentServerTime() - this.m_worldStartDate;
			return ((int)diff.TotalDays);
		}
		
		/// <summary>
		/// Stores the server's level and rate with the DXTimer millisecond time they arrived.
		/// setHonourData and setFaithPointsData below do the same for their values.
		/// </summary>
		public void setGoldData(double goldLevel, double goldRate)
		{
			m_userGoldLevel				= goldLevel;
			m_userGoldIncomeRate		= goldRate;
			m_lastGoldUpdate			= DXGraphics.DXTimer.GetCurrentMilliseconds();
		}
		
		public void setHonourData(double honourLevel, double honourRate)
		{
			m_userHonourLevel			= honourLevel;
			m_userHonourIncomeRate		= honourRate;
			m_lastHonourUpdate			= DXGraphics.DXTimer.GetCurrentMilliseconds();
		}		

		public void setFaithPointsData(double faithPointsLevel, double faithPointsRate)
		{
			m_userFaithPointsLevel		= faithPointsLevel;
			m_userFaithPointsRate		= faithPointsRate;
			m_lastFaithPointsUpdate		= DXGraphics.DXTimer.GetCurrentMilliseconds();
		}
		
		public void setPoints(int points)
		{
			this.m_userPoints	  = points;
		}
		
		public void setNumMadeCaptains(int	numCaptains)
		{
			this.m_numMadeCaptains	  = numCaptains;
		}
		
		/// <summary>
		/// Stores the rank and sub-level and passes the rank on to the interface; reSetRanking
		/// sends the stored rank again.
		/// </summary>
		public void setRanking(int rank, int rankSubLevel)
		{			
			this.m_userRank			= rank;
			this.m_userRankSubLevel = rankSubLevel;
			
			InterfaceMgr.Instance.setRank(rank);
		}
	
		public void reSetRanking()
		{
			InterfaceMgr.Instance.setRank(this.m_userRank);
		}
		
		/// <summary>
		/// Out-of-range IDs are not user villages; otherwise the answer rests on userVillageID,
		/// which doGetUserVillages and addUserVillage set and others reset to -1.
		/// </summary>
		public bool isUserVillage(int villageID)
		{
			if ((villageID < 0) || (villageID >= this.villageList.Length))
				return false;

			
			if (this.villageList[villageID].userVillageID == -1)
				return false;
			
			else
				return true;
		}
		
		public bool isUserRelatedVillage(int villageID)
		{
			if ((villageID < 0) || (villageID >= this.villageList.Length))
				return false;
			
			return this.villageList[villageID].userRelatedVillage;
		}		
		
		public void updateLocalVillagesFromFactions()
		{
			// A user village can change hands if they change faction
			// so when the faction changes go through all villages and remove the ones that
			// are no longer owned by the same faction
			if (this.m_userVillages == null)
				return;
			
			// Only the villageList index is cleared; the entry stays in m_userVillages, but
			// isUserVillage now reports false for it.
			foreach (UserVillageData vd in this.m_userVillages)
			{
				if (this.villageList[vd.villageID].factionID != RemoteServices.Instance.UserFactionID)
				{
					this.villageList[vd.villageID].userVillageID = -1;
				}
			}
			
			updateUserRelatedVillages();		// updates the links that certain villages have to each other 
		}
		
		
		/// <summary>
		/// Sets the faction of every listed user village, with no check on userVillageID.
		/// </summary>
		public void updateYourVillageFactions(int yourNewFaction)
		{
			if (this.m_userVillages == null)
				return;

			foreach (UserVillageData vd in this.m_userVillages)
			{
				this.villageList[vd.villageID].factionID = yourNewFaction;
			}
		}
		
		/// <summary>
		/// Lists the user's non-capital village IDs in stored order; it is empty when no list has
		/// been loaded.
		/// </summary>
		public List<Int32> getListOfUserVillages()
		{
			List<Int32>		locVillages	 = new List<Int32>();
			
			if (this.m_userVillages == null)
				return locVillages;
			
			foreach (UserVillageData vd in this.m_userVillages)
			{
				if (!vd.capital)
					locVillages.Add(vd.villageID);
			}
			return locVillages;
		}

		/// <summary>
		/// Gives the distinct region IDs of the user's non-capital villages, in first-seen order.
		/// </summary>
		public List<Int32> getListOfUserParishes()
		{
			List<Int32>		locVillages	 = new List<Int32>();
			
			if (this.m_userVillages == null)
				return locVillages;
			
			foreach (UserVillageData vd in this.m_userVillages)
			{
				if (!vd.capital)
				{
					int locParishID = villageList[vd.villageID].regionID;
					if (!locVillages.Contains(locParishID))
						locVillages.Add(locParishID);
				}
			}
			
			return locVillages;
		}

		/// <summary>
		/// Distinct county IDs of the non-capital villages, in first-seen order. The Contains check
		/// keeps repeated counties out.
		/// </summary>
		public List<Int32> getListOfUserCounties()
		{
			List<Int32>		locCounties	 = new List<Int32>();
			
			List<Int32>		locVillages  = this.getListOfUserVillages();
			
			foreach(int vID in locVillages)
			{
				int countyID = this.getCountyFromVillageID(vID);
				if (!locCounties.Contains(countyID))
					locCounties.Add(countyID);
			}
			
			return locCounties;
		}

		/// <summary>
		/// Same as getListOfUserCounties, but at province level, through getProvinceFromVillageID.
		/// </summary>
		public List<Int32> getListOfUserProvinces()
		{
			List<Int32>		locProvinces	 = new List<Int32>();
			
			List<Int32>		locVillages  = this.getListOfUserVillages();
			
			foreach(int vID in locVillages)
			{
				int provinceID = this.getProvinceFromVillageID(vID);
				if (!locProvinces.Contains(provinceID))
					locProvinces.Add(provinceID);
			}
			
			return locProvinces;
		}



	}
}
