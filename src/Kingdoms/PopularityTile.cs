/*
 * Builds the tiles of the village popularity menu. A constructor lays out one sized tile with a
 * circular picture, a signed effect number coloured by its sign, a title and optional Lower and
 * Raise buttons. A set of static factories read the current village from GameEngine.Instance, work
 * out one factor's popularity effect and consumption figures, and pass them to that constructor.
 * Each factory returns a finished tile for the caller to lay out and keeps no state between calls.
 * EffectButton differs from the rest: it takes one popularity event, picks title, picture and
 * buttons by event type, and appends a countdown to the event's end time.
 */
namespace Kingdoms
{
    using AssetLoading;
    using CommonTypes;
    using static Kingdoms.CustomSelfDrawPanel;
    using KingdomsUnity.Interface;
    using KingdomsUnity.Interface.Screens;
    using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
    using System;
    using System.Drawing;

    /// <summary>
    /// A menu tile whose circle shows one popularity contribution; the public button fields stay
    /// null whenever the factory passed no callback for them.
    /// </summary>
    internal class PopularityTile : MenuTile
    {
        public CSDLabel effectLabel;
        /// <summary>
        /// Set only when a plus callback is given and null otherwise, so callers must check it
        /// before use, as TaxButton does.
        /// </summary>
        public CSDButton RaiseButton;
        /// <summary>
        /// Set only when a minus callback is given and null otherwise.
        /// </summary>
        public CSDButton LowerButton;

        public PopularityTile(string title, double popularityEffect, BaseImage sprite, CSDControl.CSD_ClickDelegate plusCallback, CSDControl.CSD_ClickDelegate minusCallback)
        {
            // The base tile constants are multiplied by InterfaceMgr.UIScale, and the picture page
            // below is scaled the same way.
            this.changeSize(new Size(TILEWIDTH * InterfaceMgr.UIScale, TILEHEIGHT * InterfaceMgr.UIScale));
            CircleFrame circ = this.addCircleFrame();
            CircleFramePage page = new CircleFramePage(sprite, sprite.Size * InterfaceMgr.UIScale);
            circ.addPage(page);
            CircleTextOverlay overlay = page.addOverlay();
            // The plain value is the default text; the positive branch below replaces it to add an
            // explicit plus sign, so 2.5 becomes "+2.5", while -3 already carries its minus sign
            // from ToString.
            overlay.Text = popularityEffect.ToString();
            // Zero matches neither branch, so a neutral tile keeps the default overlay colour and
            // border.
            if (popularityEffect > 0f)
            {
                overlay.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
                overlay.Text = "+" + popularityEffect;
                this.setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
            }
            else if (popularityEffect < 0)
            {
                overlay.Colorise = AssetLoader.styleManager.ButtonCancelColor();
                this.setBorderColour(AssetLoader.styleManager.ButtonCancelColor());
            }
            this.tileName.Text = title;

            // Lower is added before Raise, so the two buttons are added to the tile in that order;
            // a null callback leaves the matching field null.
            if (minusCallback != null)
            {
                LowerButton = this.addGenericButtonAlt(CommonTypes.SK.Text("Touch_Lower", "Lower"), minusCallback);
            }

            if (plusCallback != null)
            {
                RaiseButton = this.addGenericButton(CommonTypes.SK.Text("Touch_Raise", "Raise"), plusCallback);
            }
        }

        /// <summary>
        /// Builds the tax tile from the village's current tax level: a title by level, popularity
        /// from VillageBuildingsData, and a gold line showing the income that level yields.
        /// </summary>
        public static PopularityTile TaxButton(CSDControl.CSD_ClickDelegate taxUp, CSDControl.CSD_ClickDelegate taxDown)
        {
            string levelName = string.Empty;
            VillageMap village = GameEngine.Instance.Village;
            // Levels 0 to 13 each have a name; any other value leaves the title empty while the
            // rest of the tile is still built.
            switch (village.m_taxLevel)
            {
                case 0:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Large_Bribe", "Large Bribe");
                    break;

                case 1:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Medium_Bribe", "Medium Bribe");
                    break;

                case 2:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Small_Bribe", "Small Bribe");
                    break;

                case 3:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_No_Tax", "No Tax");
                    break;

                case 4:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Low_Tax", "Low Tax");
                    break;

                case 5:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Normal_Tax", "Normal Tax");
                    break;

                case 6:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_High_Tax", "High Tax");
                    break;

                case 7:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Very_High_Tax", "Very High Tax");
                    break;

                case 8:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Extreme_Tax", "Extreme Tax");
                    break;

                case 9:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Cruel_Tax", "Cruel Tax");
                    break;

                case 10:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Very_Cruel_Tax", "Very Cruel Tax");
                    break;

                case 11:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Extremely_Cruel_Tax", "Extremely Cruel Tax");
                    break;

                case 12:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Savage_Tax", "Savage Tax");
                    break;

                case 13:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Tax_Levels_Diabolic_Tax", "Diabolic Tax");
                    break;
            }

            double popLevel = VillageBuildingsData.getTaxPopularityLevel(village.m_taxLevel);
            // Only housed villagers count towards income: with 120 people and room for 100, income
            // is worked out for 100.
            int villagers = Math.Min(village.m_totalPeople, village.m_housingCapacity);
            // Income is villagers times the per-villager rate for this tax level, which also takes
            // the user's card data, times the world's gold income rate; for example, 100 villagers
            // at 0.5 with a rate of 2 give 100.
            double taxValue = villagers * VillageBuildingsData.getTaxIncomeLevel(village.m_taxLevel, GameEngine.Instance.cardsManager.UserCardData) * GameEngine.Instance.LocalWorldData.goldIncomeRate;
            PopularityTile poptile = new PopularityTile(levelName, popLevel, GFXLibrary.PopIllustration_Tax, taxUp, taxDown);
            // The button colours are set after construction and replace whatever colour
            // addGenericButtonAlt and addGenericButton gave: Lower gets the confirm colour and
            // Raise the normal one. Each button is null-checked because the constructor skips a
            // button whose callback is null.
            if (poptile.LowerButton != null)
                poptile.LowerButton.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
            if (poptile.RaiseButton != null)
                poptile.RaiseButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            // The tax line passes 0 as its second amount, where the rations and ale tiles pass
            // daily production.
            poptile.addConsumptionInfo(GameResource.GOLD, CommonTypes.SK.Text("VillageMapPanel_Tax_Income", "Tax Income"), taxValue, 0, false);
            return poptile;
        }

        /// <summary>
        /// Builds the rations tile by mapping the rations level to a food multiplier, turning that
        /// into food eaten per day, and pairing it with the village's daily food production.
        /// </summary>
        public static PopularityTile RationsButton(CSDControl.CSD_ClickDelegate rationsUp, CSDControl.CSD_ClickDelegate rationsDown)
        {
            VillageMap village = GameEngine.Instance.Village;
            decimal foodRate = village.m_rationsLevel;
            // The level becomes a multiple of normal rations. Levels up to 2 are quartered (1
            // gives 0.25, 2 gives 0.5), values strictly between 2 and 3 rise linearly from 0.5
            // towards 1 (2.5 gives 0.75), and from 3 upward 2 is subtracted (3 gives 1, 6 gives
            // 4), matching the level names below.
            if (foodRate <= 2)
            {
                foodRate /= 4;
            }
            else if (foodRate < 3)
            {
                foodRate = ((foodRate - 2) / 2) + .5M;
            }
            else
            {
                foodRate -= 2;
            }
            // Food per day is totalPeople divided by foodConsumptionRate/24, times the multiplier;
            // with 100 people, a rate of 48 and normal rations this is 100 / 2 * 1 = 50. The cast
            // makes the whole sum decimal, so a zero rate throws DivideByZeroException.
            decimal foodConsumed = (village.m_totalPeople / ((decimal)GameEngine.Instance.LocalWorldData.foodConsumptionRate / 24)) * (foodRate);
            string levelName = string.Empty;
            // Levels 0 to 6 have names; any other level leaves the title empty.
            switch (village.m_rationsLevel)
            {
                case 0:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_No_Rations", "No Rations");
                    break;

                case 1:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Meagre_Rations", "Meagre Rations");
                    break;

                case 2:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Half_Rations", "Half Rations");
                    break;

                case 3:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Normal_Rations", "Normal Rations");
                    break;

                case 4:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Double_Rations", "Double Rations");
                    break;

                case 5:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Triple_Rations", "Triple Rations");
                    break;

                case 6:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Quad_Rations", "Quad Rations");
                    break;
            }

            double popLevel = VillageBuildingsData.getRationsPopularityLevel(village.m_rationsLevel, GameEngine.Instance.LocalWorldData, GameEngine.Instance.cardsManager.UserCardData);
            // The food-variety term is added only while some rations are handed out; at level 0
            // the tile shows the rations level's value alone.
            if (village.m_rationsLevel > 0)
            {
                popLevel += VillageBuildingsData.getNumFoodTypesEatenPopularityLevel(village.m_numFoodTypesEaten);
            }
            PopularityTile rationsTile = new PopularityTile(levelName, popLevel, GFXLibrary.PopIllustration_Rations, rationsUp, rationsDown);
            rationsTile.addConsumptionInfo(GameResource.TOTAL_FOOD, CommonTypes.SK.Text("VillageMapPanel_Food_Eaten", "Food Eaten Per Day"), (double)foodConsumed, village.getFoodProductionPerDay(), false);
            return rationsTile;
        }

        /// <summary>
        /// Builds the ale tile like the rations tile, but the effective ale level is used as the
        /// multiplier directly with no mapping, while the popularity lookup uses the chosen level
        /// unless told otherwise.
        /// </summary>
        public static PopularityTile AleButton(CSDControl.CSD_ClickDelegate aleUp, CSDControl.CSD_ClickDelegate aleDown)
        {
            VillageMap village = GameEngine.Instance.Village;
            decimal aleRate = (decimal)village.m_effectiveAleRationsLevel;
            // With 100 people, an aleConsumptionRate of 48 and an effective level of 2, this gives
            // 100 / 2 * 2 = 100 per day; a zero rate throws, as in RationsButton.
            decimal aleConsumed = (village.m_totalPeople / ((decimal)GameEngine.Instance.LocalWorldData.aleConsumptionRate / 24)) * (aleRate);
            // The title starts as No Ale Rations, so a level outside 0 to 4 still shows that name.
            string levelName = CommonTypes.SK.Text("VillageMapPanel_No_Ale_Rations", "No Ale Rations");
            double popLevel = 0;
            switch (village.m_aleRationsLevel)
            {
                case 0:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_No_Ale_Rations", "No Ale Rations");
                    break;

                case 1:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Low_Ale_Rations", "Low Ale Rations");
                    break;

                case 2:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Medium_Ale_Rations", "Medium Ale Rations");
                    break;

                case 3:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_High_Ale_Rations", "High Ale Rations");
                    break;

                case 4:
                    levelName = CommonTypes.SK.Text("VillageMapPanel_Very_High_Ale_Rations", "Very High Ale Rations");
                    break;
            }

            // poplevel, with a lower-case l, holds the level fed to the popularity lookup and is
            // separate from popLevel, which holds the result. It is the chosen level unless
            // m_showAleEffective is set, in which case the effective level is used.
            double poplevel = village.m_aleRationsLevel;
            if (village.m_showAleEffective)
            {
                poplevel = village.m_effectiveAleRationsLevel;
            }
            popLevel = VillageBuildingsData.getAleRationsPopularityLevel(poplevel, GameEngine.Instance.LocalWorldData, GameEngine.Instance.cardsManager.UserCardData);

            PopularityTile aleTile = new PopularityTile(levelName, popLevel, GFXLibrary.PopIllustration_Ale, aleUp, aleDown);
            aleTile.addConsumptionInfo(GameResource.ALE, CommonTypes.SK.Text("VillageMapPanel_Ale_Drunk_Per_Day", "Ale Drank Per Day"), (double)aleConsumed, village.getAleProductionPerDay(), false);
            return aleTile;
        }

        /// <summary>
        /// Builds a read-only housing tile with no Raise or Lower buttons. Its popularity comes
        /// from people against housing capacity, and a Build button opens the town buildings build
        /// menu.
        /// </summary>
        public static PopularityTile HousingButton()
        {
            VillageMap village = GameEngine.Instance.Village;
            double popLevel = VillageBuildingsData.getHousingPopularityLevel(village.m_totalPeople, village.m_housingCapacity);
            PopularityTile tile = new PopularityTile(CommonTypes.SK.Text("VillageMapPanel_Housing", "Housing"), popLevel, GFXLibrary.PopIllustration_Housing, null, null);
            // The consumption line compares current people against housing capacity, with both
            // cast to double.
            tile.addConsumptionInfo(GameResource.BED_CAPACITY, CommonTypes.SK.Text("VillageMapPanel_Housing_Occupancy", "Housing Occupancy"), (double)village.m_totalPeople, (double)village.m_housingCapacity, false);
            tile.addGenericButtonAlt(CommonTypes.SK.Text("Touch_Build", "Build"), openBuildMenu);
            return tile;
        }

        /// <summary>
        /// Shared by the housing tile and both building tiles; it makes the change through
        /// ChangeStateReversible instead of a plain state change.
        /// </summary>
        private static void openBuildMenu()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VillageBuildMenu(VillageBuildTileMenu.TOWN_BUILDINGS));
        }

        /// <summary>
        /// Positive buildings add one each and negative ones subtract one each, or half each when
        /// the user holds the fairer justice card; for example, 6 positive and 4 negative give 2
        /// normally and 4 with the card.
        /// </summary>
        public static double getBuildingsTypePopularityLevel(int positive, int negative, CommonTypes.CardData cardData)
        {
            bool fairerJusticeCard = CommonTypes.CardTypes.checkFairerJusticeCard(cardData);
            if (fairerJusticeCard)
            {
                return ((double)positive) - ((double)negative / 2);
            }
            else
            {
                return ((double)positive) - ((double)negative);
            }
        }

        public static PopularityTile PopularBuildingsButton()
        {
            VillageMap village = GameEngine.Instance.Village;
            // Each positive building adds one to the shown effect, so 6 buildings show +6.
            double popLevel = (double)village.m_numPositiveBuildings;
            PopularityTile tile = new PopularityTile(CommonTypes.SK.Text("VillageMapPanel_Popular_Buildings", "Popular Buildings"), popLevel, GFXLibrary.PopIllustration_Gardens, null, null);
            tile.addInfo("From decoration and entertainment buildings");
            tile.addGenericButtonAlt(CommonTypes.SK.Text("Touch_Build", "Build"), openBuildMenu);
            return tile;
        }

        public static PopularityTile UnpopularBuildingsButton()
        {
            VillageMap village = GameEngine.Instance.Village;
            // Negated so the tile shows a drop, and halved under the fairer justice card by the
            // same rule as getBuildingsTypePopularityLevel: 5 buildings show -5, or -2.5 with the
            // card.
            double popLevel = -(double)village.m_numNegativeBuildings;
            bool fairerJusticeCard = CommonTypes.CardTypes.checkFairerJusticeCard(GameEngine.Instance.cardsManager.UserCardData);
            if (fairerJusticeCard)
            {
                popLevel = popLevel / 2;
            }

            PopularityTile tile = new PopularityTile(CommonTypes.SK.Text("VillageMapPanel_Unpopular_Buildings", "Unpopular Buildings"), popLevel, GFXLibrary.PopIllustration_Justice, null, null);
            // The honour line shows justice honour per day, with 0 as its second amount.
            tile.addConsumptionInfo(GameResource.HONOUR_MULTIPLIER, CommonTypes.SK.Text("VillageMapPanel_Honour_Bonus", "Honour Bonus"), GameEngine.Instance.Village.getHonourFromJusticePerDay(), 0, false);
            tile.addGenericButtonAlt(CommonTypes.SK.Text("Touch_Build", "Build"), openBuildMenu);
            return tile;
        }

        /// <summary>
        /// Builds a tile for one popularity event. The event type picks the title, picture,
        /// description and extra buttons, the tile shows eventEffect as its value, and timed events
        /// get their remaining time appended. currentEventID is read only by the help and default
        /// case, where it picks the title.
        /// </summary>
        public static PopularityTile EffectButton(CommonTypes.PopEventData effect, int currentEventID, DateTime curTime, CSDControl.CSD_ClickDelegate viewCastle, CSDControl.CSD_ClickDelegate viewMap)
        {
            string title = string.Empty;
            string descr = string.Empty;
            BaseImage pic;
            // By default an event is timed and has neither button; each case below turns these on
            // or off.
            bool hasTimer = true;
            bool hasMapButton = false;
            bool hasRepairButton = false;

            // Every case assigns pic, which must be definitely assigned before it reaches the
            // constructor. The weather cases set no description, so their info line holds only the
            // expiry text.
            switch (effect.eventType)
            {
                case (int)PopEventType.STORMS:
                    title = CommonTypes.SK.Text("VillageMapPanel_Storms", "Storms");
                    pic = GFXLibrary.PopIllustration_StormsWeather;
                    break;
                case (int)PopEventType.HEAVY_RAIN:
                    title = CommonTypes.SK.Text("VillageMapPanel_Heavy_Rain", "Heavy Rain");
                    pic = GFXLibrary.PopIllustration_StormsWeather;
                    break;
                case (int)PopEventType.RAIN:
                    title = CommonTypes.SK.Text("VillageMapPanel_Rain", "Rain");
                    pic = GFXLibrary.PopIllustration_RainWeather;
                    break;
                case (int)PopEventType.SHOWERS:
                    title = CommonTypes.SK.Text("VillageMapPanel_Showers", "Showers");
                    pic = GFXLibrary.PopIllustration_RainWeather;
                    break;
                case (int)PopEventType.DRIZZLE:
                    title = CommonTypes.SK.Text("VillageMapPanel_Drizzle", "Drizzle");
                    pic = GFXLibrary.PopIllustration_RainWeather;
                    break;
                case (int)PopEventType.BREAK_IN_THE_CLOUD:
                    title = CommonTypes.SK.Text("VillageMapPanel_Break_In_The_Cloud", "Break in the Cloud");
                    pic = GFXLibrary.PopIllustration_FineWeather;
                    break;
                case (int)PopEventType.SUNNY_SPELLS:
                    title = CommonTypes.SK.Text("VillageMapPanel_Sunny_Spells", "Sunny Spells");
                    pic = GFXLibrary.PopIllustration_FineWeather;
                    break;
                case (int)PopEventType.FINE_WEATHER:
                    title = CommonTypes.SK.Text("VillageMapPanel_Fine_Weather", "Fine Weather");
                    pic = GFXLibrary.PopIllustration_FineWeather;
                    break;
                case (int)PopEventType.BRIGHT_SUNSHINE:
                    title = CommonTypes.SK.Text("VillageMapPanel_Bright_Sunshine", "Bright Sunshine");
                    pic = GFXLibrary.PopIllustration_HeatwaveWeather;
                    break;
                case (int)PopEventType.HEATWAVE:
                    title = CommonTypes.SK.Text("VillageMapPanel_Heatwave", "Heatwave");
                    pic = GFXLibrary.PopIllustration_HeatwaveWeather;
                    break;
                case (int)PopEventType.OVERCAST:
                    title = CommonTypes.SK.Text("VillageMapPanel_Overcast", "Overcast");
                    pic = GFXLibrary.PopIllustration_OvercastWeather;
                    break;
                // Bandit camps, disease, wolf lairs and AI castles carry no timer and offer Find
                // on map instead.
                case (int)PopEventType.BANDIT_CAMP:
                    title = CommonTypes.SK.Text("VillageMapPanel_Bandit_Camps", "Bandit Camps");
                    descr = CommonTypes.SK.Text("Touch_PopInfoBandit", "Bandits have established a camp in this parish.");
                    hasTimer = false;
                    hasMapButton = true;
                    pic = GFXLibrary.PopIllustration_Baddies;
                    break;
                case (int)PopEventType.DISEASE:
                    title = CommonTypes.SK.Text("VillageMapPanel_Disease", "Disease");
                    descr = CommonTypes.SK.Text("Touch_PopInfoDisease", "Send monks to parish to perform restoration.");
                    hasTimer = false;
                    hasMapButton = true;
                    pic = GFXLibrary.PopIllustration_Disease;
                    break;
                case (int)PopEventType.WOLF_LAIR:
                    title = CommonTypes.SK.Text("VillageMapPanel_Wolf_Lairs", "Wolf Lairs");
                    descr = CommonTypes.SK.Text("Touch_PopInfoWolfLair", "A Wolf Lair has appeared in this parish.");
                    hasTimer = false;
                    hasMapButton = true;
                    pic = GFXLibrary.PopIllustration_Wolves;
                    break;
                case (int)PopEventType.AI_CASTLE:
                    title = CommonTypes.SK.Text("VillageMapPanel_AI_Castles", "AI Castles");
                    descr = CommonTypes.SK.Text("Touch_PopInfoAICastle", "An evil AI lord has built a castle in your parish.");
                    hasTimer = false;
                    hasMapButton = true;
                    // An AI castle with a zero or positive effect uses the castle picture; a
                    // negative one uses the same picture as bandit camps.
                    if (effect.eventEffect >= 0)
                    {
                        pic = GFXLibrary.PopIllustration_AICastles;
                    }
                    else
                    {
                        pic = GFXLibrary.PopIllustration_Baddies;
                    }
                    break;
                // Blessings and inquisitions keep their timer and also get a map button.
                case (int)PopEventType.BLESSING:
                    title = CommonTypes.SK.Text("VillageMapPanel_Blessing", "Blessing");
                    descr = CommonTypes.SK.Text("Touch_PopInfoBlessing", "A player's monks have placed a blessing on this parish.");
                    pic = GFXLibrary.PopIllustration_Blessing;
                    hasMapButton = true;
                    break;
                case (int)PopEventType.INQUISITION:
                    title = CommonTypes.SK.Text("VillageMapPanel_Inquisition", "Inquisition");
                    descr = CommonTypes.SK.Text("Touch_PopInfoInquisition", "A player's monks have imposed an inquisition on this parish.");
                    pic = GFXLibrary.PopIllustration_Inquisition;
                    hasMapButton = true;
                    break;
                // This is the only event with a Repair button, which calls viewCastle, and it has
                // no timer.
                case (int)PopEventType.CASTLE_NOT_ENCLOSED:
                    title = CommonTypes.SK.Text("VillageMapPanel_Castle_Not_Enclosed", "Castle Not Enclosed");
                    descr = CommonTypes.SK.Text("Touch_PopInfoCastleEnclosed", "Your castle is not fully enclosed. Encircle your keep to clear this effect.");
                    pic = GFXLibrary.PopIllustration_NotEnclosed;
                    hasTimer = false;
                    hasRepairButton = true;
                    break;
                case (int)PopEventType.HELP:
                // Help and any unknown event type share this branch. PopularityTileMenu passes the
                // event's position in the village's event list as currentEventID, so only
                // positions 0, 1 and 2 get a title, and any later position leaves it empty.
                default:
                    if (currentEventID == 0)
                        title = CommonTypes.SK.Text("VillageMapPanel_Beginner_Help", "Beginner Help");
                    else if (currentEventID == 1)
                        title = CommonTypes.SK.Text("VillageMapPanel_Welcome_Bonus", "Welcome Bonus");
                    else if (currentEventID == 2)
                        title = CommonTypes.SK.Text("VillageMapPanel_New_Player_Bonus", "New Player Bonus");
                    pic = GFXLibrary.PopIllustration_FineWeather;
                    descr = CommonTypes.SK.Text("Touch_PopInfoBeginnerHelp", "A little help to get you started.");
                    break;
            }
            // Event tiles pass no callbacks, so they never get Raise or Lower buttons.
            PopularityTile tile = new PopularityTile(title, effect.eventEffect, pic, null, null);

            if (hasTimer)
            {
                TimeSpan timeSpan = effect.endTime - curTime;

                // The cast truncates toward zero, and an end time already passed is clamped to 0,
                // which shows 0s.
                int remainSeconds = (int)timeSpan.TotalSeconds;
                if (remainSeconds < 0) remainSeconds = 0;

                // Each unit is taken modulo the next larger one, except days, which are uncapped;
                // 12000 s gives 3 hours and 20 minutes.
                int secs = remainSeconds % 60;
                int mins = (remainSeconds / 60) % 60;
                int hours = (remainSeconds / 3600) % 24;
                int days = (remainSeconds / 86400);

                // Hours are shown only above 2 and minutes only above 1, so 12000 s shows 3h, 600
                // s shows 10m and 45 s shows 45s.
                string time = string.Empty;
                // Only the largest unit is shown. For example, 1 day 5 hours (104400 s) shows
                // "1d".
                if (days >= 1) time = days.ToString() + CommonTypes.SK.Text("VillageMap_Day_Abbrev", "d");
                else if (hours > 2) time = hours.ToString() + CommonTypes.SK.Text("VillageMap_Hour_Abbrev", "h");
                else if (mins > 1) time = mins.ToString() + CommonTypes.SK.Text("VillageMap_Minute_Abbrev", "m");
                else time = secs.ToString() + CommonTypes.SK.Text("VillageMap_Second_Abbrev", "s");

                // The expiry text is appended after whatever description the case set.
                descr = descr + " Expires in " + time;
            }
            tile.addInfo(descr);

            // Each extra button is added only when its case flag was set, after the info line.
            if (hasRepairButton)
            {
                CSDButton RepairButton = tile.addGenericButtonAlt(CommonTypes.SK.Text("CastleMapPanel_Repair", "Repair"), viewCastle);
            }
            if (hasMapButton)
            {
                CSDButton MapButton = tile.addGenericButtonAlt(CommonTypes.SK.Text("MarketTradeScreen_Find_On_Map", "Find on map"), viewMap);
            }

            return tile;
        }
    }
}
