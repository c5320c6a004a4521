/*
 * Declares helper types nested in the world map. These are a quadtree that sorts villages into
 * leaf cells and then draws, or collects region ids for, the ones near the screen; map people and
 * market traders that move their drawn position between two points over a server-timed journey; a
 * six-page parish chat store; several sort comparers; and plain cache records. Every quadtree node
 * shares one static map reference, set through setWorld, and leaf insertion and drawing call back
 * into it. A person or trader is first given a journey by createJourney, which turns server times
 * into local timer seconds. After that, updatePosition is called each frame to move it and, when a
 * leg ends, to change its state and update villages or gold through the game engine.
 */
using System; 
using System.Collections.Generic;
using System.Drawing;

using CommonTypes;

namespace Kingdoms
{	
	public partial class WorldMap
	{		
		#region public delegates and enums
		public enum	MapTextType
		{
			PARISH,
			COUNTY,
			PROVINCE,
			COUNTRY,
			DEBUG,
		};

		public enum PolyCenterRenderingMode
		{
			InactiveFrame,
			DEFAULT_LABELS,
			RANK_ICONS,
		};
		#endregion
	
		#region delegates
		public delegate void WorldZoomCallback(double newWorldZoom, bool redraw);
		public delegate void VillageLostDelegate(int numVillages);
		public delegate void		ResearchChangedDelegate();
		#endregion

#region WorldPointList
		public partial class WorldPointList
		{
			public PointF 			getCentrePoint()
			{
				// Midpoint of the bounding values on each axis, e.g. minX 10 and maxX 30 give 20.
				return new PointF((((maxX-minX)/2)+minX), (((maxY-minY)/2)+minY));
			}
			
			/// <summary>
			/// Rejects the list only when its bounds lie wholly left of, right of or below the
			/// screen rectangle; the top edge is tested against a line raised above the real top.
			/// </summary>
			public bool isVisible(RectangleF screenRect)
			{
				if (maxX < screenRect.Left)
					return false;
				if (minX > screenRect.Right)
					return false;
				if (minY > screenRect.Bottom)
					return false;
			
				float top = screenRect.Top;
				if (maxY < top)
				{
					// The top test is loosened: b is the rectangle height scaled by
					// (m_screenHeight+28)/m_screenHeight, so sy sits height*28/m_screenHeight
					// world units above top. E.g. height 300 and m_screenHeight 600 give b = 314
					// and sy = top - 14, so a shape whose lowest point is up to 14 units above the
					// view still counts as visible.
					float b = ((screenRect.Bottom - top) / GameEngine.Instance.World.m_screenHeight) * (GameEngine.Instance.World.m_screenHeight+28);
					float sy = top - (b - (screenRect.Bottom - top));
					if (maxY < sy)
						return false;
				}
					
				return true;
			}
		}
#endregion

#region IslandInfoList
		public class IslandInfoList
		{
			public int				sx;		
			public int				sy;
			public int				ex;
			public int				ey;
			/// <summary>
			/// The id fields start at -1 until they are assigned.
			/// </summary>
			public int				villageID = -1;

			public int				county = -1;
			public int				province = -1;
			public int				country = -1;
		}
#endregion
		

		
#region VillageRolloverInfo
		public class VillageRolloverInfo
		{
			public int				villageID = -1;
			public string			villageName = string.Empty;
			public int				plagueLevel = -1;
			public bool				vacationMode = false;
			public DateTime			interdictionTime = DateTime.MinValue;
			public DateTime			peaceTime = DateTime.MinValue;
			/// <summary>
			/// Starts one year before creation, so a fresh entry's age measured from now is already
			/// about a year rather than zero.
			/// </summary>
			public DateTime			lastUpdateTime = DateTime.Now.AddYears(-1);
		}
#endregion
		
#region CachedUserInfo
		public class CachedUserInfo
		{
			public int			userID = -1;
			public string		userName = string.Empty;
			public int			rank = 0;
			public int			points = 0;
			/// <summary>
			/// Honour and gold start at -1, while the counters start at 0.
			/// </summary>
			public double		honour = -1;
			public double		gold = -1;
			public int			standing = 0;
			public int			numVillages = 0;
			public int			factionID = -1;
			public int[]		villages = null;
			public AvatarContainer avatarData = null;
			public Bitmap		avatarBitmap = null;
			public string		stuff = string.Empty;
			public List<int>	achievements = null;
			public int			numQuests = 0;
			public List<int>	completedQuests = null;
			public bool			admin = false;
			public bool			moderator = false;
			public DateTime		lastUpdateTime = DateTime.Now.AddYears(-1);
			
			/// <summary>
			/// Releases the avatar bitmap when the garbage collector finalizes this object, so the
			/// bitmap's release follows collection timing, not the moment the entry stops being
			/// used.
			/// </summary>
			~CachedUserInfo()
			{
				if (avatarBitmap != null)
				{
					avatarBitmap.Dispose();
				}
			}
			
		}
#endregion	
		
#region FactionData
		public class FactionPointsComparer : IComparer<FactionData>
		{
			public FactionPointsComparer()
			{
			}
			/// <summary>
			/// Null entries sort first. Higher points come before lower ones, so factions with 900
			/// and 500 points sort as 900, 500.
			/// </summary>
			public int Compare(FactionData x, FactionData y)
			{
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					if (y == null)
					{
						return 1;
					}
					else
					{
						if (x.points > y.points)
							return -1;
						else
						if (x.points < y.points)
							return 1;
						else
						{
							// Equal points fall back to the culture-sensitive order of
							// string.CompareTo, so two factions on 500 points sort alphabetically.
							return x.factionName.CompareTo(y.factionName);				
						}	
					}					
				}
			}
		};
#endregion
		
		
#region SpecialVillageCache
		public class SpecialVillageCache
		{
			public int		resourceLevel;				// level of the resource on this village
			public int		resourceType;				// resource type on this village
			public DateTime lastUpdate = DateTime.Now;	// last update time of this info
		};
#endregion
		
#region cache of shield textures
		class ShieldTextureCacheEntry
		{
			public int			index				= -1;
			/// <summary>
			/// Defaults mark an entry not yet bound to a player or texture; lastUsage at
			/// DateTime.MinValue makes it the oldest entry by usage time.
			/// </summary>
			public int			playerID			= -10000;
			public int			textureID			= -1;
			public DateTime		lastUsage			= DateTime.MinValue;
		}
#endregion

#region labelData
#region LeaderboardSelfRanking comparer
		public class LeaderboardSelfRankingsComparer : IComparer<LeaderBoardSelfRankings>
		{
			public LeaderboardSelfRankingsComparer()
			{
			}
			
			// return 1 if x should be before y, -1 if x should be after y,
			public int Compare(LeaderBoardSelfRankings y, LeaderBoardSelfRankings x)
			{
				// The parameters are declared as (y, x), so the first argument binds to y. Traced
				// through List.Sort, nulls sort after non-null entries, entries whose value is 0
				// sort after those with a value, and the rest sort by ascending place, e.g. places
				// 3 and 1 end up ordered 1, 3.
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					if (y == null)
					{
						return 1;
					}
					else
					{
						// The zero-value test runs before the place test, so an entry with value 0
						// goes after every non-zero entry whatever its place.
						if(x.value == 0)
						{
							if(y.value == 0)
							{
								return 0;
							}
						
							return -1;					
						}
						
						if(y.value == 0)
						{
							return 1;
						}
						
						if (x.place < y.place)
						return 1;
					else if(x.place > y.place)
						return -1;
					else
						return 0;	
					}
				}
			}
		};
#endregion
		
#region LeaderboardSelfRanking comparer
		public class LeaderboardSelfStaticComparer : IComparer<LeaderBoardSelfRankings>
		{
			public LeaderboardSelfStaticComparer()
			{
			}
			
			// return 1 if x should be before y, -1 if x should be after y,
			public int Compare(LeaderBoardSelfRankings y, LeaderBoardSelfRankings x)
			{
				// Same swapped parameter order as the comparer above: nulls sort last and the rest
				// sort by ascending category. Equal categories return 0, and List.Sort is not
				// stable, so their relative order may change.
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					if (y == null)
					{
						return 1;
					}
					else
					{						
						if (x.category < y.category)
						return 1;
					else if(x.category > y.category)
						return -1;
					else
						return 0;	
					}
				}
			}
		};
#endregion
#endregion

#region QuadLevelNode
		/// <summary>
		/// A quadtree over village coordinates. Inner nodes only split space into four optional
		/// children, and nodes at depth 7 are leaves holding three lists: ordinary villages, parish
		/// capitals and other capitals.
		/// </summary>
		public class VillageQuadNode
		{
			/// <summary>
			/// Static, so every node of every tree shares it. setWorld has to run before any
			/// non-capital village reaches a leaf, and before drawing, because both read it.
			/// </summary>
			static WorldMap world = null;
		
			/// <summary>
			/// The level argument only feeds the debug counters; addVillage passes its own depth,
			/// so a child made while inserting at depth 0 counts toward level0Nodes.
			/// </summary>
			public VillageQuadNode(int x,int y,int width,int height, int level)
			{				
				m_x = x;
				m_y = y;
				m_width = width;
				m_height = height;
				// Integer division, e.g. x 0 and width 1001 give a centre of 500.
				m_centreX = width / 2 + x;
				m_centreY = height / 2 + y;

				// debug stats
				switch(level)
				{
				case 0:
					level0Nodes++;
					break;
				case 1:
					level1Nodes++;
					break;
				case 2:
					level2Nodes++;
					break;
				case 3:
					level3Nodes++;
					break;
				case 4:
					level4Nodes++;
					break;
				case 5:
					level5Nodes++;
					break;
				case 6:
					level6Nodes++;
					break;
				case 7:
					level7Nodes++;
					break;
				case 8:
					level8Nodes++;
					break;
				case 9:
					level9Nodes++;
					break;
				}
			}

			public void	setWorld(WorldMap newWorld)
			{
				world = newWorld;
			}
			
			// level 0 = top of tree

			public void addVillage(VillageData village, int level)
			{
				// Depth is counted from 0 at the root. Below depth 7 the village is routed into
				// one quadrant, and at depth 7 this node becomes a leaf and keeps it.
				if (level < 7)
				{
					// Strict less-than comparisons, so a village exactly on a centre line goes to
					// the right or bottom child.
					if (village.x < m_centreX)
					{
						// left
						if (village.y < m_centreY)
						{
							// top
							if (m_TL == null)
							{
								// Each child is half the parent size plus one, so siblings overlap
								// by a unit. E.g. a root at 0,0 with size 1000 has centre 500,500,
								// and a village at (700, 200) creates m_TR at (500, 0) with size
								// 501.
								m_TL = new VillageQuadNode(m_x, m_y, m_width/2+1, m_height/2+1, level);
							}
							m_TL.addVillage(village, level+1);
						}
						else
						{
							// bottom
							if (m_BL == null)
							{
								m_BL = new VillageQuadNode(m_x, m_centreY, m_width/2+1, m_height/2+1, level);
							}
							m_BL.addVillage(village, level+1);
						}
					}
					else
					{
						// right
						if (village.y < m_centreY)
						{
							// top
							if (m_TR == null)
							{
								m_TR = new VillageQuadNode(m_centreX, m_y, m_width/2+1, m_height/2+1, level);
							}
							m_TR.addVillage(village, level+1);
						}
						else
						{
							// bottom
							if (m_BR == null)
							{
								m_BR = new VillageQuadNode(m_centreX, m_centreY, m_width/2+1, m_height/2+1, level);
							}
							m_BR.addVillage(village, level+1);
						}				
					}
				}
				else
				{
					// Marks this node as a leaf, which switches drawVillages and getRegions from
					// recursing to walking its own lists.
					m_drawLevel = true;

					// world is only read when the village is not a Capital, thanks to
					// short-circuit evaluation. Special villages count as capitals only while
					// aiWorldTreeBuilding is set.
					if (village.Capital || (world.aiWorldTreeBuilding && world.aiWorldSpecialVillages.Contains(village.id)))
					{
						// adding a capital
						if (m_capitalList == null)
							m_capitalList = new List<VillageData>();
						// Both capital lists are created together, so once either exists the other
						// is non-null too.
						if (m_parishCapitalList == null)
							m_parishCapitalList = new List<VillageData>();

						// Capitals flagged regionCapital go to the parish list, drawn only from
						// zoom 5.0; all other capitals go to m_capitalList, drawn at every zoom.
						if (village.regionCapital)
						{
							m_parishCapitalList.Add(village);
							parishesInNodes++;
						}
						else
						{
							m_capitalList.Add(village);
							capitalsInNodes++;
						}
					}
					else
					{
						if (m_villageList == null)
							m_villageList = new List<VillageData>();
						m_villageList.Add(village);	
						villagesInNodes++;
					}
				}				
			}

			public bool isAreaVisible(FastScreenRect screenRect)
			{
				int margin = 0;
				// Overlap test of the node's box against the screen with inclusive edges; margin
				// is 0, so it adds no slack.
				if (screenRect.top-margin > m_y+m_height)
					return false;
				if (screenRect.left-margin > m_x+m_width)
					return false;
				if (screenRect.bottom+margin < m_y)
					return false;
				if (screenRect.right+margin < m_x)
					return false;

				return true;
			}

			void drawVillagesInNode(FastScreenRect screenRect)
			{
				foreach (VillageData v in m_villageList)
				{
					if (v.visible)
					{
						// Maps the village into screen fractions, 0 at the left or top edge and 1
						// at the right or bottom. E.g. Left 100 and Width 200 put x 90 at -0.05,
						// which is drawn, and x 70 at -0.15, which is skipped.
						float sx = (v.x - screenRect.Left) / screenRect.Width;
						float sy = (v.y - screenRect.Top) / screenRect.Height;
						// The 10% band beyond each edge keeps villages partly off screen drawn.
						if ((sx >= -0.1f) && (sx <= 1.1f) &&
							(sy >= -0.1f) && (sy <= 1.1f))
						{							
							world.drawVillage(v, sx, sy);
						}
					} // if visible
				}
			}
			
			void drawVillagesInNodeEditMode(FastScreenRect screenRect)
			{
				foreach (VillageData v in m_villageList)
				{
					// Map editing also draws hidden villages when they are flagged Capital.
					if (v.visible || v.Capital)
					{						
						float sx = (v.x - screenRect.Left) / screenRect.Width;
						float sy = (v.y - screenRect.Top) / screenRect.Height;
						if ((sx >= -0.1f) && (sx <= 1.1f) &&
							(sy >= -0.1f) && (sy <= 1.1f))
						{							
							world.drawVillage(v, sx, sy);
						}
					} // if visible
				}
			}

			void drawParishesInNode(FastScreenRect screenRect)
			{
				foreach (VillageData v in m_parishCapitalList)
				{
					if (v.visible)
					{
						float sx = (v.x - screenRect.Left) / screenRect.Width;
						float sy = (v.y - screenRect.Top) / screenRect.Height;
						if ((sx >= -0.1f) && (sx <= 1.1f) &&
							(sy >= -0.1f) && (sy <= 1.1f))
						{							
							world.drawVillage(v, sx, sy);
						}
					} // if visible
				}
			}

			void drawCapitalsInNode(FastScreenRect screenRect)
			{
				foreach (VillageData v in m_capitalList)
				{
					if (v.visible)
					{
						float sx = (v.x - screenRect.Left) / screenRect.Width;
						float sy = (v.y - screenRect.Top) / screenRect.Height;
						if ((sx >= -0.1f) && (sx <= 1.1f) &&
							(sy >= -0.1f) && (sy <= 1.1f))
						{							
							world.drawVillage(v, sx, sy);
						}
					} // if visible
				}
			}
	
			void drawCapitalsInNodeEditMode(FastScreenRect screenRect)
			{
				foreach (VillageData v in m_capitalList)
				{
					
					// In edit mode, hidden county capitals are drawn as well.
					if (v.visible || v.countyCapital)
					{
						
						float sx = (v.x - screenRect.Left) / screenRect.Width;
						float sy = (v.y - screenRect.Top) / screenRect.Height;
						if ((sx >= -0.1f) && (sx <= 1.1f) &&
							(sy >= -0.1f) && (sy <= 1.1f))
						{							
							world.drawVillage(v, sx, sy);
						}					
					} // if visible
				}
			}

			/// <summary>
			/// Leaves draw their lists without a node-level visibility test and rely on each
			/// village's screen-fraction range check; inner nodes recurse only into children whose
			/// boxes overlap the screen.
			/// </summary>
			public void drawVillages(FastScreenRect screenRect)
			{
				if (m_drawLevel)
				{
					// Ordinary villages need zoom at least BASE_UNITY_VILLAGE_THRESHOLD and parish
					// capitals at least 5.0, while other capitals have no zoom limit.
					double villageThreshold = BASE_UNITY_VILLAGE_THRESHOLD;
					double parishThreshold = 5.0;

					// draw all villages
					if (screenRect.zoomLevel >= villageThreshold)
					{
						if (m_villageList != null)
						{
							// The shared map's mapEditing flag picks the edit-mode variant that
							// also shows some hidden villages.
							if (!GameEngine.Instance.World.mapEditing)
							{
								drawVillagesInNode(screenRect);
							}
							else
							{
								drawVillagesInNodeEditMode(screenRect);
							}
						}
					}
			
					if (screenRect.zoomLevel >= parishThreshold)
					{
						// draw all parish caps
						if (m_parishCapitalList != null)
							drawParishesInNode(screenRect);
					}

					// draw all caps
					if (m_capitalList != null)
					{
						if (!GameEngine.Instance.World.mapEditing)
						{
							drawCapitalsInNode(screenRect);
						}
						else
						{
							drawCapitalsInNodeEditMode(screenRect);
						}
					}
				}				
				else
				{
					// Pruning at this level skips whole subtrees that lie off screen.
					if (isAreaVisible(screenRect))
					{
						if (m_TL != null)
							m_TL.drawVillages(screenRect);
						if (m_TR != null)
							m_TR.drawVillages(screenRect);
						if (m_BL != null)
							m_BL.drawVillages(screenRect);
						if (m_BR != null)
							m_BR.drawVillages(screenRect);
					}					
				}
				
			}


			/// <summary>
			/// Walks the tree like drawVillages but, instead of drawing, passes to
			/// world.addRegionToDraw the region id of each ordinary village near the screen.
			/// Capital lists are not read here.
			/// </summary>
			public void getRegions(FastScreenRect screenRect)
			{
				if (m_drawLevel)
				{
					if (m_villageList != null)
					{
						foreach (VillageData v in m_villageList)
						{
							// Negative region ids are skipped, and visibility is not checked.
							if(v.regionID >= 0)
							{
								float sx = (v.x - screenRect.Left) / screenRect.Width;
								float sy = (v.y - screenRect.Top) / screenRect.Height;
								if ((sx >= -0.1f) && (sx <= 1.1f) &&
									(sy >= -0.1f) && (sy <= 1.1f))
								{							
									world.addRegionToDraw(v.regionID);
								}
							}
						}
					}
				}
				else
				{
					if (isAreaVisible(screenRect))
					{
						if (m_TL != null)
							m_TL.getRegions(screenRect);
						if (m_TR != null)
							m_TR.getRegions(screenRect);
						if (m_BL != null)
							m_BL.getRegions(screenRect);
						if (m_BR != null)
							m_BR.getRegions(screenRect);
					}					
				}
			}

			#region node data
		
				public int				m_level = 0;
				public int				m_x;
				public int				m_y;
				public int				m_width;
				public int				m_height;
				public int				m_centreX;
				public int				m_centreY;
																 
				public VillageQuadNode	m_TL = null;
				public VillageQuadNode	m_TR = null;
				public VillageQuadNode	m_BL = null;
				public VillageQuadNode	m_BR = null;

				public List<VillageData>	m_villageList = null;
				public List<VillageData>	m_capitalList = null;
				public List<VillageData>	m_parishCapitalList = null;

				/// <summary>
				/// Set only when a village is stored at depth 7; inner nodes keep false.
				/// </summary>
				public bool					m_drawLevel = false;
			
				public bool					m_childrenDisplayed = false;

			// statistics
				public static int			level0Nodes = 0;
				/// <summary>
				/// Like level0Nodes above, these counters are static and shared by all nodes. The
				/// constructor increments one per level argument from 0 to 9, and leaf insertion
				/// adds to the three contents counts.
				/// </summary>
				public static int			level1Nodes = 0;
				public static int			level2Nodes = 0;
				public static int			level3Nodes = 0;
				public static int			level4Nodes = 0;
				public static int			level5Nodes = 0;
				public static int			level6Nodes = 0;
				public static int			level7Nodes = 0;
				public static int			level8Nodes = 0;
				public static int			level9Nodes = 0;
				public static int			villagesInNodes = 0;
				public static int			parishesInNodes = 0;
				public static int			capitalsInNodes = 0;
			#endregion 
		}

		#endregion
		
#region parish chat data
		class ParishChatData
		{
			/// <summary>
			/// Must run before any other member: the arrays start with null pages and read ids of
			/// 0, and this fills six empty pages with read ids of -1.
			/// </summary>
			public void init()
			{
				for(int i = 0; i < 6; ++i)
				{
					m_pages[i] = new List<Chat_TextEntry>();
					m_readIDs[i] = -1;
				}
			}
			
			/// <summary>
			/// Returns null for any page id outside 0 to 5 instead of throwing.
			/// </summary>
			public List<Chat_TextEntry> getChatPage(int pageID)
			{
				List<Chat_TextEntry> page = null;
				switch(pageID)
				{
				case 0:
					page = m_pages[0];
					break;
				case 1:
					page = m_pages[1];
					break;
				case 2:
					page = m_pages[2];
					break;
				case 3:
					page = m_pages[3];
					break;
				case 4:
					page = m_pages[4];
					break;
				case 5:
					page = m_pages[5];
					break;
				}
				
				return page;
			}
			
			public long getReadID(int pageID)
			{
				// No range check, so an id outside 0 to 5 throws IndexOutOfRangeException.
				return m_readIDs[pageID];
			}
			
			/// <summary>
			/// Read ids only move forward: a smaller incoming value is ignored. E.g. stored 40 and
			/// incoming 35 keep 40. The array must have at least six entries.
			/// </summary>
			public void	setReadIDs(long[] readIDs)
			{
				for(int i = 0; i < 6; ++i)
				{
					if(m_readIDs[i] < readIDs[i])
					{
						m_readIDs[i] = readIDs[i];
					}
				}
			}
			
			/// <summary>
			/// Returns false for a room id with no page and for a textID already on that page,
			/// found by a linear scan. Otherwise it appends the entry and returns true.
			/// </summary>
			public bool addEntry(Chat_TextEntry textEntry)
			{	
				List<Chat_TextEntry> chatList = getChatPage(textEntry.roomID);
				if(chatList != null)
				{
					foreach (Chat_TextEntry entry in chatList)
					{
						if (entry.textID == textEntry.textID)
						{
							return false;
						}
					}
					chatList.Add(textEntry);
					// Tracks the latest posted time across all pages, and it never goes backwards.
					if(textEntry.postedTime > m_newestPost)
					{
						m_newestPost = textEntry.postedTime;
					}
					return true;
				}
				return false;
			}
			/// <summary>
			/// Both arrays hold one slot per page and match the six-iteration loops above.
			/// </summary>
			public List<Chat_TextEntry>[]	m_pages = new List<Chat_TextEntry>[6];
			public DateTime					m_newestPost = DateTime.MinValue;
			public long[]					m_readIDs = new long[6];
		}
		
		public class ParishChatComparer : IComparer<Chat_TextEntry>
		{
			public ParishChatComparer()
			{
			}
			public int Compare(Chat_TextEntry x, Chat_TextEntry y)
			{
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					if (y == null)
					{
						return 1;
					}
					else
					{
						// Null entries go first, then entries sort by descending textID, so ids 7,
						// 9 and 8 sort as 9, 8, 7.
						return y.textID.CompareTo(x.textID);		
					}					
				}
			}
		}

#endregion
		
#region parish wall donate info
		class ParishWallDonateInfo
		{
			public ParishWallDetailInfo_ReturnType	returnData;
			/// <summary>
			/// DateTime.MinValue makes new info look as old as possible.
			/// </summary>
			public DateTime							lastUpdateTime = DateTime.MinValue;
		}
#endregion

		enum FW_Resources
		{
			/// <summary>
			/// Values start at 1, so no member has value 0 and default(FW_Resources) is not a named
			/// member.
			/// </summary>
			apple = 1,
			bread = 2,
			meat = 3,
			veg = 4,
			fish = 5,
			dairy = 6,
			wood = 7,
			stone = 8,
			iron = 9,
			pitch = 10,
			ale = 11,
			furniture = 12,
			clothes = 13,
			wine = 14,
			metalware = 15,
			salt = 16,
			venison = 17,
			spices = 18,
			silk = 19,
			bows = 20,
			poles = 21,
			swords = 22,
			armour = 23,
			catapults = 24,
		};
		
#region LocalPerson
		/// <summary>
		/// A person shown on the map that moves between base and target display points over a
		/// journey timed by createJourney.
		/// </summary>
		public class LocalPerson
		{
			public PointF BasePoint()
			{
				// In this set of states the person travels from base to target, so BasePoint is
				// the base; in every other state the two points swap. TargetPoint uses the same
				// set.
				if (person.state == 0 || person.state == 1 || person.state == 2 || person.state == 11 || person.state == 12 || person.state == 21 || person.state == 22 || person.state == 31 || person.state == 75)
					return new PointF((float)baseDisplayX, (float)baseDisplayY);
				else
					return new PointF((float)targetDisplayX, (float)targetDisplayY);
			}
			public PointF TargetPoint()
			{
				if (person.state == 0 || person.state == 1 || person.state == 2 || person.state == 11 || person.state == 12 || person.state == 21 || person.state == 22 || person.state == 31 || person.state == 75)
					return new PointF((float)targetDisplayX, (float)targetDisplayY);
				else
					return new PointF((float)baseDisplayX, (float)baseDisplayY);
			}
			public bool isVisible(RectangleF screenRect)
			{				
				// Counts as visible up to 50 units beyond each screen edge.
				if (screenRect.Top - 50.0f > displayY)
					return false;
				if (screenRect.Left - 50.0f > displayX)
					return false;
				if (screenRect.Bottom + 50.0f < displayY)
					return false;
				if (screenRect.Right + 50.0f < displayX)
					return false;

				return true;
			}

			/// <summary>
			/// Maps server times onto the local timer clock in seconds by keeping elapsed and
			/// remaining durations. E.g. start 30 s before curTime, end 60 s after it, and timer at
			/// 500 s give localStartTime 470 and localEndTime 560.
			/// </summary>
			public void createJourney(DateTime startTime, DateTime curTime, DateTime endTime)
			{
				serverEndTime = endTime;

				double now = DXGraphics.DXTimer.GetCurrentMilliseconds() / 1000.0;

				TimeSpan elapsedServerTime = curTime - startTime;
				localStartTime = now - elapsedServerTime.TotalSeconds;
				
				TimeSpan totalServerTime = endTime - curTime;
				localEndTime = now + totalServerTime.TotalSeconds;
			}

			/// <summary>
			/// realTime must be in the same seconds as the local times set by createJourney.
			/// </summary>
			public void updatePosition(double realTime)
			{
				if (person.state == 2 || person.state == 12 || person.state == 22)
				{
					// as the endTime WILL be a FORCED SPY return due to trust challenge
					// must calculate where the map person is now!
					displayX = (targetDisplayX - baseDisplayX) * 1.0 + baseDisplayX;
					// States 2, 12 and 22 are pinned at the target point and skip the timing
					// logic.
					displayY = (targetDisplayY - baseDisplayY) * 1.0 + baseDisplayY;
					return;
				}

				if (person.state > 0)
				{
					double ratio = 0.0;
					// Equal start and end times force a ratio of 1.1 so that the end-of-leg
					// handling below runs at once.
					if (localEndTime != localStartTime)
						ratio = ((realTime - localStartTime) / (localEndTime - localStartTime));
					else
						ratio = 1.1;
				
					if (ratio > 1.0)
					{
						// Finishing states 1, 11 and 21 step to 2, 12 and 22, which the pinned
						// branch above then holds at the target.
						if (person.state == 1 || person.state == 11 || person.state == 21)
						{
							ratio = 1.0;
							person.state = person.state + 1;
						}
						else if (person.state == READ_AROUND_RANGE)
						{
							// In the READ_AROUND_RANGE state, reaching the end resets the person
							// to state 0 and stamps lastSpyTime with the current server time.
							ratio = 0.0;
														
							person.state = 0;
							person.lastSpyTime = VillageMap.getCurrentServerTime();							
						}
						else if (person.state == 31 || person.state == 75)
						{
							// killed, so destroy us
							dying = true;

							// remove quarantine if its there
							if (person.state == 75)
							{
								// must decrement plagues on the parish
								int parishID = GameEngine.Instance.World.getParishFromVillageID(person.targetVillageID);
								// For state 75, the parish of the target village is looked up and
								// passed to givePlaguesToParish before the person is dropped.
								GameEngine.Instance.World.givePlaguesToParish(parishID);
							}
							
							// States 31 and 75 both set dying and clear the target village's
							// rollover info.
							GameEngine.Instance.World.clearVillageRolloverInfo(person.targetVillageID);
						}
					}
					else if (ratio < 0.0)
					{
						// A negative ratio, when realTime is before the local start, holds the
						// person at the start point.
						ratio = 0.0;
					}

					lastRatio = ratio;

					// Linear interpolation, e.g. localStartTime 470, localEndTime 560 and realTime
					// 515 give a ratio of 0.5, halfway from base to target.
					if (person.state == 1 || person.state == 11 || person.state == 21 || person.state == 31 || person.state == 75)//moving
					{
						// normal
						displayX = (targetDisplayX - baseDisplayX) * ratio + baseDisplayX;
						displayY = (targetDisplayY - baseDisplayY) * ratio + baseDisplayY;
					}
					else if (person.state == READ_AROUND_RANGE)
					{
						// backwards
						displayX = (baseDisplayX - targetDisplayX) * ratio + targetDisplayX;
						displayY = (baseDisplayY - targetDisplayY) * ratio + targetDisplayY;
					}
					else
					{
						// same point
						displayX = baseDisplayX;
						displayY = baseDisplayY;
					}
				}
				else
				{
					// same point
					displayX = baseDisplayX;
					displayY = baseDisplayY;
				}				
			}
			public long						personID;
			public PersonData				person;
			public double					displayX;
			public double					displayY;
			public double					baseDisplayX;
			public double					baseDisplayY;
			public double					targetDisplayX;
			public double					targetDisplayY;
			
			/// <summary>
			/// Seconds on the local timer, set by createJourney.
			/// </summary>
			public double					localStartTime;
			public double					localEndTime;
			public DateTime					serverEndTime;

			public int						childrenCount = 0;
			public double					lastRatio = 0;
			public bool						dying = false;
			
			public long						parentPerson = -1;

			public bool						seaTravel = false;
		};
#endregion
		
		class CapitalPeopleGFX
		{
			public int numYours = 0;
			public int numOthers = 0;

			public float posX = 0.0f;
			public float posY = 0.0f;
		};

#region LocalTrader
		public class LocalTrader
		{
			public PointF BasePoint()
			{
				// States 0, 1, 3 and 5 go from base to target, so BasePoint is the base; states 2,
				// 4 and 6 return, so the points swap. TargetPoint mirrors this.
				if((trader.traderState == 0) ||
				   (trader.traderState == 1) ||
				   (trader.traderState == 3) ||
				   (trader.traderState == 5) )
					return new PointF((float)baseDisplayX, (float)baseDisplayY);
				else
					return new PointF((float)targetDisplayX, (float)targetDisplayY);
			}
			public PointF TargetPoint()
			{
				if((trader.traderState == 0) ||
				   (trader.traderState == 1) ||
				   (trader.traderState == 3) ||
				   (trader.traderState == 5) )
					return new PointF((float)targetDisplayX, (float)targetDisplayY);
				else
					return new PointF((float)baseDisplayX, (float)baseDisplayY);
			}
			public bool isVisible(RectangleF screenRect)
			{				
				if (screenRect.Top - 50.0f > displayY)
					return false;
				if (screenRect.Left - 50.0f > displayX)
					return false;
				if (screenRect.Bottom + 50.0f < displayY)
					return false;
				if (screenRect.Right + 50.0f < displayX)
					return false;
				
				return true;
			}

			public void createJourney(DateTime startTime, DateTime curTime, DateTime endTime)
			{
				serverEndTime = endTime;

				double now = DXGraphics.DXTimer.GetCurrentMilliseconds() / 1000.0;

				TimeSpan elapsedServerTime = curTime - startTime;
				localStartTime = now - elapsedServerTime.TotalSeconds;
				
				TimeSpan totalServerTime = endTime - curTime;
				localEndTime = now + totalServerTime.TotalSeconds;
			}

			/// <summary>
			/// States 1, 3 and 5 move forward, 2, 4 and 6 move back, and each finished leg changes
			/// the state and may credit villages or gold.
			/// </summary>
			public void updatePosition(double currentMilliseconds)
			{
				// +3 for ease out
				
				if (trader.traderState > 0)
				{
					// The whole window moves 3 s later. E.g. localStartTime 100, localEndTime 160
					// and 133000 ms give realTime 133 against 103 to 163, so the ratio is 0.5.
					double realTime = currentMilliseconds / 1000.0;
					double easeOutStart = localStartTime+3.0;
					double easeOutEnd = localEndTime+3.0;
					double ratio = 0.0;
				
					ratio = ((realTime - easeOutStart) / (easeOutEnd - easeOutStart));
					
					if (ratio < 0.0)
						ratio = 0.0;
					if (ratio > 1.0)
					{
						// Arriving in state 1 moves to state 2 and delivers the goods to the
						// target village, if the engine knows it.
						if(trader.traderState == 1)
						{
							ratio = 0.0;
							trader.traderState++;
							
							// set the waiting till next time
							double timeDif = localEndTime - localStartTime;
							// The next leg reuses the same length: 100 to 160 becomes 160 to 220,
							// and serverEndTime moves 60 s on.
							localStartTime = localEndTime;
							localEndTime += timeDif;
							serverEndTime = serverEndTime.AddSeconds(timeDif);
							
							// give our resources to villages
							int target = trader.targetVillageID;
							VillageMap village = GameEngine.Instance.getVillage(target);
							if(village != null)
							{								
								village.addResources (trader.resource, trader.amount);
							}
						}
						else if(trader.traderState == 3)
						{
							// Finishing state 3 moves to state 4 and refunds goldCost, but only
							// when the home village belongs to the user.
							ratio = 0.0;
							trader.traderState++;

							// set the waiting till next time
							double timeDif = localEndTime - localStartTime;
							localStartTime = localEndTime;
							localEndTime += timeDif;
							serverEndTime = serverEndTime.AddSeconds(timeDif);
							
							// refund the gold
							int target = trader.homeVillageID;
							if(GameEngine.Instance.World.isUserVillage(target))
							{
								GameEngine.Instance.World.addGold(trader.goldCost);
							}
						}
						
						else if(trader.traderState == 2 || trader.traderState == 4)
						{
							// killed, so destroy us
							dying = true;
							// Finishing the return in state 2 or 4 ends the trader: it is marked
							// dying, set to state 0, and its traders go back to the home village.
							ratio = 0.0;
							trader.traderState = 0;

							// return traders
							int target = trader.homeVillageID;
							VillageMap v = GameEngine.Instance.getVillage(target);
							if(v != null)
							{
								v.addTraders (trader.numTraders, trader.traderID);
							}
						}
						else if(trader.traderState == 5)
						{
							// State 5 moves to 6 with a new window of the same length and no
							// transfers.
							ratio = 0.0;
							trader.traderState++;

							
							// set the waiting till next time
							double timeDif = localEndTime - localStartTime;
							localStartTime = localEndTime;
							localEndTime += timeDif;
							serverEndTime = serverEndTime.AddSeconds(timeDif);
						}
						else if(trader.traderState == 6)
						{
							// killed, so destroy us
							dying = true;
							// Finishing state 6 ends the trader and gives both the resources and
							// the traders to the home village.
							ratio = 0.0;
							trader.traderState = 0;
							
							// give our resources to villages
							int target = trader.homeVillageID;
							VillageMap village = GameEngine.Instance.getVillage(target);
							if(village != null)
							{								
								village.addResources (trader.resource, trader.amount);
								village.addTraders (trader.numTraders, trader.traderID);
							}
						}
					}

					// After the end-of-leg handling every branch sets the ratio to 0 or it stays
					// in 0 to 1, so the ratio used below is clamped.
					if (ratio < 0.0)
						ratio = 0.0;
					lastRatio = ratio;
				
					if (trader.traderState == 1 || trader.traderState == 3 || trader.traderState == 5)//moving
					{						
						// normal
						displayX = (targetDisplayX - baseDisplayX) * ratio + baseDisplayX;
						displayY = (targetDisplayY - baseDisplayY) * ratio + baseDisplayY;
					}
					else if(trader.traderState == 2 || trader.traderState == 4 || trader.traderState == 6)
					{
						// backwards
						displayX = (baseDisplayX - targetDisplayX) * ratio + targetDisplayX;
						// Returning states run from target back to base, so a ratio of 0.25 lies a
						// quarter of the way home.
						displayY = (baseDisplayY - targetDisplayY) * ratio + targetDisplayY;
					}
					else
					{
						// same point
						displayX = baseDisplayX;
						displayY = baseDisplayY;
					}
				}
				else
				{
					// same point
					displayX = baseDisplayX;
					displayY = baseDisplayY;
				}
			}
			public long						traderID;
			public MarketTraderData			trader;
			public double					displayX;					// the screen X where the trader will be drawn
			public double					displayY;					// the screen Y where the trader will be drawn

			public double					baseDisplayX;				// the 1st of 2 positions of the trader (for movement)
			public double					baseDisplayY;				// the 1st of 2 positions of the trader (for movement)
			public double					targetDisplayX;				// the 2nd of 2 positions of the trader (for movement)
			public double					targetDisplayY;				// the 2nd of 2 positions of the trader (for movement)
			public double					localStartTime;				// local time that this trader started moving
			public double					localEndTime;				// local time that this trader finished moving
			public DateTime					serverEndTime;				// server time that this trader finished moving

			public double					lastRatio = 0;
			public bool						dying = false;

			public bool						seaTravel = false;
			
			public long						parentTrader = -1;

		};
#endregion
		
		public class UserVillageData
		{
			public int villageID;
			public bool capital;
			public bool parishCapital;
			public bool countyCapital;
			public bool provinceCapital;
			public bool countryCapital;
			/// <summary>
			/// Starts as an empty list, never null.
			/// </summary>
			public List<int> vassals = new List<int>();
		}

		public class VillageNameItem
		{
			public string villageName;
			public int villageID;
			public bool capital;
			public int sortLevel;
			public override string ToString()
			{
				// Adds an asterisk only to capitals that belong to the user.
				if(capital && GameEngine.Instance.World.isUserVillage(villageID))
				{
					return villageName + "*";
				}
				return villageName;
			}
		}

		#region village name comparer
		public class VillageNameComparer : IComparer<UserVillageData>
		{
			public VillageNameComparer()
			{
			}

			// return 1 if x should be before y, -1 if x should be after y,
			public int Compare(UserVillageData x, UserVillageData y)
			{
				// Nulls sort first, then non-capitals come before capitals, then villages sort by
				// name with culture-sensitive string order.
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					else
					{
						return -1;
					}
				}
				else
				{
					if (y == null)
					{
						return 1;
					}
					else
					{						
						if(x.capital && !y.capital)
							return 1;
						if(!x.capital && y.capital)
							return -1;

						// Names are looked up through the shared world map on every comparison,
						// not cached on the items.
						String xName = GameEngine.Instance.World.getVillageNameOnly(x.villageID);
						String yName = GameEngine.Instance.World.getVillageNameOnly(y.villageID);
						return xName.CompareTo(yName);
					}
				}
			}
		};
		#endregion	
		
		public struct ArmyRetrieveData
		{
			public long armyID;
			public DateTime expiryTime;
		};

		public struct AvailableCounty
		{
			public int countyID;
			public int available;
			public int total;
			public int maturity;
		};
	}
}
