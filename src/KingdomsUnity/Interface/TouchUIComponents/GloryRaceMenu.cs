/*
 * Builds a glory-race bar chart for houses 1 to 20, read from the world state. PopulateGloryRace
 * calls initBands to set m_Bands and m_GloryLimit for the current world type, then sorts the live
 * houses by glory and adds one coloured flag per house from left to right. Each flag's height
 * comes from getFlagHeight, which places points on a piecewise scale built from those values.
 * Tapping a flag calls showHouse, which reads the house ID from the flag's Data and opens a
 * popover about that house. Further labels show the glory limit, a round-ending notice once any
 * house reaches it, and an era-world celebration counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AssetLoading;
using UnityEngine;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents
{
   /// <summary>
   /// Every child control is added by PopulateGloryRace, so a new instance is empty apart from its
   /// screen-relative size until that is called.
   /// </summary>
   class GloryRaceMenu : CSDControl
   {
      /// <summary>
      /// Four ascending glory thresholds that split the vertical scale into five regions; initBands
      /// may overwrite them, and getFlagHeight and the flag icon check read them.
      /// </summary>
      private int[] m_Bands;
      /// <summary>
      /// Top of the scale: glory above this draws a full-height flag, and any house reaching it
      /// brings up the round-ending notice.
      /// </summary>
      private int m_GloryLimit = 1000000;
      /// <summary>
      /// Sets the default bands and makes the control four fifths of the screen in each dimension;
      /// both can be changed later, the bands by initBands.
      /// </summary>
      public GloryRaceMenu()
      {
         m_Bands = new int[4] { 100, 1000, 10000, 100000 };
         Size = new Size(UnityEngine.Screen.width * 4 / 5, UnityEngine.Screen.height * 4 / 5);
         
      }
      /// <summary>
      /// Adds controls without clearing existing ones, so each call adds another full set of flags
      /// and labels. Flags and the top labels are added to this control rather than the background,
      /// so their positions add the background and graph offsets by hand.
      /// </summary>
      public void PopulateGloryRace()
      {
         CSDImage background = new CSDImage();
         background.Image = (UnityImage)GFXLibrary.glory_background;
         // Centred horizontally and aligned to the bottom edge of this control.
         background.Position = new Point((Width / 2)-(background.Width / 2), Height-background.Height);
         this.addControl(background);

         CSDExtendingPanel graphPanel = new CSDExtendingPanel();
         graphPanel.Size = new Size(Width - 10*InterfaceMgr.UIScale, Height - 20 * InterfaceMgr.UIScale); 
         // Centred within the background horizontally, with its bottom edge raised by the
         // interface padding.
         graphPanel.Position = new Point((background.Width / 2)-(graphPanel.Width / 2), background.Height - graphPanel.Height - InterfaceMgr.padding);
         graphPanel.CreateInverseWhite();
         graphPanel.tint = AssetLoader.styleManager.LightTextColor();
         background.addControl(graphPanel);
         background.ClipRect = new Rectangle(new Point(graphPanel.X, graphPanel.Y), new Size(graphPanel.Width, graphPanel.Height)); //clip to background image

         // Must run before any flag height is computed, since getFlagHeight, the icon threshold
         // and the limit label all depend on the values it sets.
         initBands();


         Dictionary<int, int> gloryPoints = new Dictionary<int, int>();
         int highestGlory = 0;
         int numDerezzed = 0;
         // Houses are keyed 1 to 20 in HouseInfo and HouseGloryPoints, hence i + 1. A house marked
         // as loser gets -1, so it sorts after every real score and is skipped when drawing, and
         // it is counted in numDerezzed.
         for (int i = 0; i < 20; i++)
         {
            int points = 0;
            if (!GameEngine.Instance.World.HouseInfo[i + 1].loser)
            {
               points = GameEngine.Instance.World.HouseGloryPoints[i+1];
               if (points > highestGlory)
                  highestGlory = points;
            }
            else
            {
               points = -1;
               numDerezzed++;
            }
            gloryPoints.Add(i + 1, points);
         }

         //determine the width of the flags.
         int flagWidth = graphPanel.Width / 21;
         //double widths for the top values: 
         int offset = Mathf.FloorToInt((float)(flagWidth * 0.5 * 0.1));
         // The first flag is widened by offset times multiplier, and each later flag by one offset
         // less, so flags after the eleventh become narrower than flagWidth. Example: flagWidth 40
         // gives offset floor(40 * 0.05) = 2; twenty steps then total 20 * 40 + 2 * 10 = 820,
         // which fits a panel about 840 wide.
         int multiplier = 10;
         // With ten or more houses out, at most ten flags remain. Each then gets an eleventh of
         // the width, and the taper starts at five, so the ten steps add only five offsets in
         // total.
         if (numDerezzed > 9)
         {
            flagWidth = graphPanel.Width / 11;
            offset = Mathf.FloorToInt((float)(flagWidth * 0.5 * 0.2));
            multiplier = 5;
         }

         int offsetFromTop = 0;
         // Highest glory comes first, so the leader is leftmost. offsetFromTop is the running
         // horizontal position of the next flag.
         foreach (KeyValuePair<int, int> kvp in gloryPoints.OrderByDescending(key => key.Value))
         {
            if (kvp.Value < 0)
               continue;//don't show derezzed houses
            int flagHeight = getFlagHeight(kvp.Value, graphPanel.Height);
            CSDExtendingPanel gloryFlag = new CSDExtendingPanel();
            // The height is flagHeight plus 50 scaled pixels, and the top is placed flagHeight
            // above the graph's bottom edge, so the extra part extends below that edge.
            gloryFlag.Size = new Size(flagWidth + (offset * multiplier)-2*InterfaceMgr.UIScale, flagHeight+50*InterfaceMgr.UIScale);
            
            gloryFlag.Position = new Point(offsetFromTop + background.X+graphPanel.X, background.Y + graphPanel.Rectangle.Bottom - flagHeight);
            
            gloryFlag.Create(GFXLibrary.glory_flag_top_left,
                    GFXLibrary.glory_flag_top,
                    GFXLibrary.glory_flag_top_right,
                    GFXLibrary.glory_flag_left,
                    GFXLibrary.glory_flag_middle,
                    GFXLibrary.glory_flag_right,
                    GFXLibrary.glory_flag_bottom_left,
                    GFXLibrary.glory_flag_bottom,
                    GFXLibrary.glory_flag_bottom_right);
            
            gloryFlag.SetColor(WorldMap.getVillageColor(kvp.Key));
            // Carries the house ID that showHouse reads back from the clicked control.
            gloryFlag.Data = kvp.Key;
            gloryFlag.setClickDelegate(showHouse);

            //if glory points are above the lowest band, show the house icon
            if (kvp.Value > m_Bands[0])
            {
               CSDImage image = new CSDImage();
               image.Image = (UnityImage)GFXLibrary.TouchHouseIcon(kvp.Key);
               image.Width = Mathf.Max(image.Width * InterfaceMgr.UIScale, gloryFlag.Width);
               image.Width = gloryFlag.Width * 3 / 4;
               image.Height = image.Width;
               image.Position = new Point(gloryFlag.Width / 2 - image.Width / 2, 30 * InterfaceMgr.UIScale);
               // The icon is attached only when the flag is more than twice the icon's height, so
               // short flags stay plain.
               if (flagHeight > image.Height * 2)
                  gloryFlag.addControl(image);
            }

            //if house has won, show victories
            int numStars = GameEngine.Instance.World.HouseInfo[kvp.Key].numVictories;
            // The count label sits just above the flag (negative Y), and the doubled star is
            // centred vertically on the label's top edge.
            if (numStars > 0)
            {
               
               CSDLabel victoriesText = CSDLabel.ButtonText();
               victoriesText.SetFontSize(AssetLoader.styleManager.ButtonTextSize() - 4);
               victoriesText.Size = new Size(gloryFlag.Width, 30 * InterfaceMgr.UIScale);
               victoriesText.Text = numStars.ToString();
               victoriesText.Position = new Point(0, -victoriesText.Height);
               victoriesText.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
               victoriesText.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
               victoriesText.SetColor(ARGBColors.OrangeRed);
               victoriesText.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
               gloryFlag.addControl(victoriesText);

               CSDImage image = new CSDImage();
               image.Image = (UnityImage)GFXLibrary.glory_star_large;
               image.setScale(2);
               image.Position = new Point(gloryFlag.Width / 2 - image.Width / 2, victoriesText.Y - image.Height / 2);
               gloryFlag.addControl(image);
               
            }
            

            this.addControl(gloryFlag);

            // Advances by the same width this flag used, before its two-pixel trim, then narrows
            // the next flag by one offset.
            offsetFromTop += flagWidth + offset * multiplier;
            multiplier--;
           
           
            
         }

        
        
         // One fifteenth of the graph height is the same unit getFlagHeight uses, so offsets of 0,
         // 1, 3, 6 and 10 units match the boundaries between its five regions.
         int offsetBetweenBands = graphPanel.Height/15;
         CSDLabel band1 = CSDLabel.LabelText();
         band1.Size = new Size(InterfaceMgr.bigButtonSize.Width, 50 * InterfaceMgr.UIScale);
         band1.Position = new Point(-band1.Width, graphPanel.Height - band1.Height);
         band1.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
         band1.Text = "0";
         band1.Alignment = CSD_Text_Alignment.BOTTOM_RIGHT;
         band1.SetColor(System.Drawing.Color.FromArgb(255, 255, 0, 50));
         band1.DropShadowColor = ARGBColors.Black;

         CSDLabel band2 = CSDLabel.LabelText();
         band2.Size = new Size(InterfaceMgr.bigButtonSize.Width, 50 * InterfaceMgr.UIScale);
         band2.Position = new Point(-band2.Width, graphPanel.Height - band2.Height - offsetBetweenBands);
         band2.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
         band2.Text = m_Bands[0].ToString();
         band2.Alignment = CSD_Text_Alignment.BOTTOM_RIGHT;
         band2.SetColor(System.Drawing.Color.FromArgb(255, 204, 51, 50));
         band2.DropShadowColor = ARGBColors.Black;

         CSDLabel band3 = CSDLabel.LabelText();
         band3.Size = new Size(InterfaceMgr.bigButtonSize.Width, 50 * InterfaceMgr.UIScale);
         band3.Position = new Point(-band3.Width, graphPanel.Height - band3.Height - offsetBetweenBands*3);
         band3.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
         band3.Text = m_Bands[1].ToString();
         band3.Alignment = CSD_Text_Alignment.BOTTOM_RIGHT;
         band3.SetColor(System.Drawing.Color.FromArgb(255, 153, 102, 50));
         band3.DropShadowColor = ARGBColors.Black;

         CSDLabel band4 = CSDLabel.LabelText();
         band4.Size = new Size(InterfaceMgr.bigButtonSize.Width, 50 * InterfaceMgr.UIScale);
         band4.Position = new Point(-band4.Width, graphPanel.Height - band4.Height - offsetBetweenBands*6);
         band4.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
         band4.Text = m_Bands[2].ToString();
         band4.Alignment = CSD_Text_Alignment.BOTTOM_RIGHT;
         band4.SetColor(System.Drawing.Color.FromArgb(255, 102, 153, 50));
         band4.DropShadowColor = ARGBColors.Black;

         CSDLabel band5 = CSDLabel.LabelText();
         band5.Size = new Size(InterfaceMgr.bigButtonSize.Width, 50 * InterfaceMgr.UIScale);
         band5.Position = new Point(-band5.Width, graphPanel.Height - band5.Height - offsetBetweenBands*10);
         band5.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
         band5.Text = m_Bands[3].ToString();
         band5.Alignment = CSD_Text_Alignment.BOTTOM_RIGHT;
         band5.SetColor(System.Drawing.Color.FromArgb(255, 51, 204, 50));
         band5.DropShadowColor = ARGBColors.Black;

         CSDLabel limit = CSDLabel.LabelText();
         limit.Size = new Size(InterfaceMgr.bigButtonSize.Width, 50 * InterfaceMgr.UIScale);
         // Placed just above the graph's top-left corner, where the full-height end of the scale
         // lies.
         limit.Position = new Point(background.X + graphPanel.X, background.Y + graphPanel.Y - limit.Height);
         limit.FontUnityStyle.fontStyle = UnityEngine.FontStyle.Bold;
         limit.Text = this.m_GloryLimit.ToString();
         limit.Alignment = CSD_Text_Alignment.BOTTOM_LEFT;
         limit.DropShadowColor = AssetLoader.styleManager.LightTextColor();
         this.addControl(limit);

         // Example: at 14:30 server time today's 08:00 has passed, so the target moves to
         // tomorrow's 08:00, leaving 17.5 hours, which the cast truncates to 17. At 07:30 only 0.5
         // hours remain, numHours is 0, and the hour suffix is left off; the same happens at
         // exactly one hour.
         if (highestGlory >= m_GloryLimit)
         {
            //the glory round ends at 8am server time
            DateTime serverTime = VillageMap.getCurrentServerTime();
            DateTime today8am = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, 8, 0, 0);
            if (serverTime > today8am)
               today8am = today8am.AddDays(1);//glory race ended, but they can't claim it until the next day
            TimeSpan timeRemaining = today8am - serverTime;
            int numHours = (int)timeRemaining.TotalHours;
            string time = SK.Text("GloryPanel_EndingSoon", "Glory Round Ending Soon");
            if (numHours > 1)
               time += " ( " + SK.Text("GloryPanel_Approximately", "Approximately") + " : " + numHours + " " + SK.Text("Reports_Hours", "hours") + " )";

            CSDLabel gloryWinning = CSDLabel.LabelText();
            gloryWinning.Text = time;
            gloryWinning.Color = ARGBColors.Black;
            gloryWinning.Size = new Size(Width, 50 * InterfaceMgr.UIScale);
            gloryWinning.Position = new Point(0, background.Y + graphPanel.Y - gloryWinning.Height-3*InterfaceMgr.UIScale);
            gloryWinning.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            this.addControl(gloryWinning);
         }

         // Index 21 lies past the twenty house entries, so the length check guards the read below.
         if (GameEngine.Instance.LocalWorldData.EraWorld && GameEngine.Instance.World.HouseGloryPoints.Length > 21)
         {
            //era world has celebration info
            CSDImage celebrationTable = new CSDImage();
            celebrationTable.Image = (UnityImage)GFXLibrary.glory_star_large;
            celebrationTable.Position = new Point(background.X + graphPanel.Rectangle.Right - celebrationTable.Width - 40 * InterfaceMgr.UIScale, background.Y + graphPanel.Y-celebrationTable.Height);
            
            this.addControl(celebrationTable);

            //slider value
            CSDLabel sliderText = CSDLabel.HeaderText();
            // Shown as five minus the stored value, out of five.
            sliderText.Text = (5-GameEngine.Instance.World.HouseGloryPoints[21]).ToString() + " / 5";
            sliderText.Position = new Point(celebrationTable.Rectangle.Right, celebrationTable.Y);
            sliderText.Size = new Size(Width / 4, 30);
            sliderText.Font = FontManager.GetFont("Arial", 12f, System.Drawing.FontStyle.Regular);
            sliderText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            this.addControl(sliderText);
            
         }
        }

      /// <summary>
      /// Sets the bands and limit for the world type. Non-era worlds move to bands of 1,000 to
      /// 1,000,000 with their own limit when they are AI worlds, use alternate ruleset 1, or are
      /// third-age without the sixth age. A world ID of 1200 or 1201 on a world that is not
      /// second-age then replaces those values. If nothing matches, the current values stay, which
      /// on a fresh instance are the field defaults.
      /// </summary>
      private void initBands()
      {
         bool vanillaAge = GameEngine.Instance.World.SecondAgeWorld;
         bool crusadeAge = GameEngine.Instance.World.ThirdAgeWorld;
         bool expansionAge = GameEngine.Instance.World.SixthAgeWorld;

         if (!GameEngine.Instance.LocalWorldData.EraWorld)
         {
            if (GameEngine.Instance.LocalWorldData.AIWorld)
            {
               m_Bands[0] = 1000;
               m_Bands[1] = 10000;
               m_Bands[2] = 100000;
               m_Bands[3] = 1000000;
               m_GloryLimit = GameEngine.Instance.World.aiWorldGloryWinLevel;
            }
            else if(GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1)
            {
               m_Bands[0] = 1000;
               m_Bands[1] = 10000;
               m_Bands[2] = 100000;
               m_Bands[3] = 1000000;
               m_GloryLimit = 50000000;
            }
            else if (crusadeAge && !expansionAge)
            {
               m_Bands[0] = 1000;
               m_Bands[1] = 10000;
               m_Bands[2] = 100000;
               m_Bands[3] = 1000000;
               m_GloryLimit = 4000000;
            }


            // Checked after the branches above, so it overrides whatever limit they set.
            if (GameEngine.Instance.World.GetGlobalWorldID() >= 1200 && GameEngine.Instance.World.GetGlobalWorldID() <= 1201 && !vanillaAge)
            {
               if (crusadeAge && !expansionAge)
               {
                  //glory bands at even intervals
                  m_Bands[0] = 1000;
                  m_Bands[1] = 10000;
                  m_Bands[2] = 100000;
                  m_Bands[3] = 1000000;
                  m_GloryLimit = 20000000;
               }
               else
               {
                  //glory bands at even intervals
                  m_Bands[0] = 1000;
                  m_Bands[1] = 10000;
                  m_Bands[2] = 100000;
                  m_Bands[3] = 1000000;
                  m_GloryLimit = 5000000;
               }
            }
         }
         else //determine glory bands based on the glory limit + era
         {
            // Era worlds take their limit from the count of age flags that are set, together with
            // whether the world ID falls in either range checked below.
            int numAges = 0;
            if (GameEngine.Instance.World.SecondAgeWorld)
               numAges++;
            if (GameEngine.Instance.World.ThirdAgeWorld)
               numAges++;
            if (GameEngine.Instance.World.FourthAgeWorld)
               numAges++;
            if (GameEngine.Instance.World.FifthAgeWorld)
               numAges++;
            if (GameEngine.Instance.World.SixthAgeWorld)
               numAges++;
            if (GameEngine.Instance.World.SeventhAgeWorld)
               numAges++;

            bool epicWorld = false;
            int worldID = GameEngine.Instance.World.GetGlobalWorldID();
            if (worldID >= 1200 && worldID <= 1299)
               epicWorld = true;
            else if (worldID >= 700 && worldID <= 799)
               epicWorld = true;

            m_GloryLimit = VillageBuildingsData.getEraWorldGloryLimits(numAges,epicWorld, worldID);
            // Small limits get bands one tenth of the defaults; larger limits leave the bands as
            // they already were.
            if (m_GloryLimit <= 100000)
            {
               m_Bands[0] = 10;
               m_Bands[1] = 100;
               m_Bands[2] = 1000;
               m_Bands[3] = 10000;
            }
         }

      }

      /// <summary>
      /// Maps points to a pixel height on five regions measured in units of maxHeight / 15: 0–1
      /// unit up to m_Bands[0], then 1–3, 3–6, 6–10, and 10–15 up to m_GloryLimit, with linear
      /// interpolation inside each region. Example with the default bands and maxHeight 300: 5,500
      /// lies between 1,000 and 10,000, so 4,500 / 9,000 = 0.5 of a 60-pixel span is added to a
      /// 60-pixel base, giving 90.
      /// </summary>
      private int getFlagHeight(int gloryPoints, int maxHeight)
      {
         int buffer = maxHeight / 15;//one height unit
         int remainder = 0;
         float multValue = 0;
         float multiplier = 0;

         // Anything beyond the limit returns maxHeight exactly. At the limit itself the result is
         // 15 rounded-down units, which can fall a few pixels short of maxHeight.
         if(gloryPoints > m_GloryLimit)
            return maxHeight;
         

         if (gloryPoints > m_Bands[3])
         {
            //highest level, between bands[3] and limit


            int diff = gloryPoints - m_Bands[3];
            int bandDiff = m_GloryLimit - m_Bands[3];
            multiplier = (float)diff / (float)bandDiff;
            remainder = buffer * 10;
            multValue = buffer * 5;
         }
         else if (gloryPoints > m_Bands[2])
         {
            //between bands 3 and 4

            int diff = gloryPoints - m_Bands[2];
            int bandDiff = m_Bands[3] - m_Bands[2];
            multiplier = (float)diff / (float)bandDiff;
            remainder = buffer * 6;
            multValue = buffer * 4;
         }
         else if (gloryPoints > m_Bands[1])
         {
            //between bands 2 and 3
            int diff = gloryPoints - m_Bands[1];
            int bandDiff = m_Bands[2] - m_Bands[1];
            multiplier = (float)diff / (float)bandDiff;
            remainder = buffer * 3;
            multValue = buffer * 3;

         }
         else if (gloryPoints > m_Bands[0])
         {
            //between bands 1 and 2
            int diff = gloryPoints - m_Bands[0];
            int bandDiff = m_Bands[1] - m_Bands[0];
            multiplier = (float)diff / (float)bandDiff;
            remainder = buffer * 1;
            multValue = buffer * 2;

         }
         else
         {
            //lowest level, between 0 and band1

            int diff = gloryPoints;
            int bandDiff = m_Bands[0];
            multiplier = (float)diff / (float)bandDiff;
            remainder = 0;
            multValue = buffer * 1;
         }

         // Only the interpolated part is floored, so each region's base height stays exact.
         return remainder + Mathf.FloorToInt(multValue * multiplier);
      }
   
      /// <summary>
      /// Click handler for flags. It reads the house ID from the tapped control's Data and builds a
      /// rounded panel: a title, a circle frame in the house colour holding its icon, and overlays
      /// for faction count, member count, glory and stars. It then shows the panel in a popover
      /// anchored to the flag's draw rectangle.
      /// </summary>
      private void showHouse()
      {
         CSDControl control = StaticClickedControl;

        if (control != null)
           {
               int leaderFaction = 0;
               HouseData house = null;
               // If the lookup throws, a new HouseData is used instead, and the panel is built
               // from that object's values.
               try
               {
                 house = GameEngine.Instance.World.HouseInfo[control.Data];
                   leaderFaction = house.leadingFactionID;
               }
               catch (Exception)
               {
                   house = new HouseData();
                   leaderFaction = -1;
               }
                CSDExtendingPanel houseInfo = new CSDExtendingPanel();
                houseInfo.Size = new Size(300 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);
                houseInfo.CreateRounded();
                houseInfo.tint = AssetLoader.styleManager.DarkTextColor();
                CSDLabel title = CSDLabel.ButtonText();
                title.Position = new Point(0, 0);
                title.Size = new Size(houseInfo.Width, 50 * InterfaceMgr.UIScale);
                title.Alignment = CSD_Text_Alignment.TOP_CENTER;
                title.Color = AssetLoader.styleManager.LightTextColor();
                title.Text = CommonTypes.SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + house.houseID.ToString();
                houseInfo.addControl(title);
                UnityEngine.Color borderColor = ColorTransforms.SysDrawToUnityColor(WorldMap.getVillageColor(house.houseID));

                BaseImage circleColor = new BaseImage(borderColor);

                //dynamic circle instead of image: 
                KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleFrame circleFrame = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleFrame(false);
                circleFrame.Position = new Point(houseInfo.Width / 2 - circleFrame.Width / 2, 55 * InterfaceMgr.UIScale);
                houseInfo.addControl(circleFrame);

                KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleFramePage page = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleFramePage(circleColor, InterfaceMgr.bigButtonSize);
                page.Data = house.houseID;

                CSDImage faction = new CSDImage();
                // Houses 0 and 9 get their icon tinted with the dark text colour; other icons keep
                // their own colours.
                if (house.houseID == 0 || house.houseID == 9)
                   faction.Colorise = AssetLoader.styleManager.DarkTextColor();
                faction.Alpha = 0.75f;
                faction.Image = (UnityImage)GFXLibrary.TouchHouseIcon(house.houseID);
                page.addControl(faction);

                        
                faction.Size = InterfaceMgr.minButtonSize;
                faction.Position = new Point((page.Width - faction.Width) / 2,
                    (page.Height - faction.Height) / 2);

                circleFrame.addPage(page);

                CircleTextOverlay p1Overlay = circleFrame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
                p1Overlay.Text = Kingdoms.GameEngine.Instance.World.countHouseFactions(house.houseID) + "\n\r" + CommonTypes.SK.Text("GENERIC_Factions", "Factions");


                int numFactionMembers = Kingdoms.GameEngine.Instance.World.countHouseMembers(house.houseID);
                TouchResourceCircle circle = circleFrame.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, GameResource.FACTION_MEMBERS);
                            circle.ShowCustom("" + numFactionMembers, AssetLoader.styleManager.DarkTextColor());

                CircleTextOverlay p2Overlay = circleFrame.addTextOverlay(InterfaceMgr.Corner.BOTTOMLEFT);
                // Glory is read straight from HouseGloryPoints by house ID and shortened for
                // display.
                p2Overlay.Text = VillageMap.createShortQuantityString(Kingdoms.GameEngine.Instance.World.HouseGloryPoints[house.houseID]) + "\n\r" + CommonTypes.SK.Text("TOOLTIPS_GLORY_POINTS", "Glory");


                CircleTextOverlay p3overlay = circleFrame.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
                p3overlay.Text = house.numVictories + "\n\r" + CommonTypes.SK.Text("Touch_Stars", "stars");

                Rectangle dsRect = control.DrawRectangle;
                Popover popOver = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(dsRect, true);
                popOver.AttachLayout(houseInfo);
                
           }
      }
   }
}
