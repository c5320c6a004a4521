/*
 * Builds a touch side menu that lists the player's villages as table rows and shows per-village
 * statistics in columns picked by four tab options. Initialise sends one of two server requests
 * depending on the account type. The reply's callback fills parallel per-row arrays, then
 * populateMenu creates the tabs and draws the current tab through setOverviewType. Premium
 * accounts get full statistics, and tapping a column header sorts allVillageData with one of the
 * comparer classes, rebuilds the arrays in the new order and redraws. Other accounts see only
 * village names and a placeholder column, and the other tabs open a premium-token popover. Tapping
 * a row selects that village and leaves the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Drawing.Imaging;
using System.Drawing.Text;

using Kingdoms;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Table-style side menu whose first column is always the village names and whose other columns
    /// depend on the selected tab.
    /// </summary>
    public class VillageOverviewTileMenu : TableSideMenu
    {
        private TouchSmallButton overviewOption;
        private TouchSmallButton troopsOption;
        private TouchSmallButton unitsOption;
        private TouchSmallButton villageOption;
        
        /// <summary>
        /// Read once in Initialise. It decides which server request is sent, whether statistics are
        /// computed and whether three of the tabs are locked.
        /// </summary>
        private bool isAccountPremium;

        /// <summary>
        /// Remembered so that re-sorting and repopulating redraw the same tab that was showing.
        /// </summary>
        private VillageOverviewType currentOverviewType;
        /// <summary>
        /// userVillageNames, userVillageIDs and villageClickDelegates are parallel arrays with one
        /// entry per table row in display order. Index i in each refers to the same village.
        /// </summary>
        private string[] userVillageNames;
        private int[] userVillageIDs;
        private CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate[] villageClickDelegates;

        /// <summary>
        /// One "?" per village. It fills the single placeholder column shown to non-premium
        /// accounts so that the column has as many rows as the name column.
        /// </summary>
        private string[] questionMarks;

        /// <summary>
        /// The comparers are long-lived fields, so each keeps its isAscending flag between taps.
        /// Tapping the same header again therefore reverses the order.
        /// </summary>
        private VillageNameComparer villageNameComparer = new VillageNameComparer();
        private TotalTroopsComparer totalTroopsComparer = new TotalTroopsComparer();
        private TotalScoutsComparer totalScoutsComparer = new TotalScoutsComparer();
        private TotalMerchantsComparer totalMerchantsComparer = new TotalMerchantsComparer();
        private TotalMonksComparer totalMonksComparer = new TotalMonksComparer();
        private TotalPopularityComparer totalPopularityComparer = new TotalPopularityComparer();
        private TotalBuildingsComparer totalBuildingsComparer = new TotalBuildingsComparer();
        private KeepEnclosedComparer keepEnclosedComparer = new KeepEnclosedComparer();
        private TotalPeasantsComparer totalPeasantsComparer = new TotalPeasantsComparer();
        private TotalArchersComparer totalArchersComparer = new TotalArchersComparer();
        private TotalPikemenComparer totalPikemenComparer = new TotalPikemenComparer();
        private TotalSwordsmenComparer totalSwordsmenComparer = new TotalSwordsmenComparer();
        private TotalCatapultsComparer totalCatapultsComparer = new TotalCatapultsComparer();
        private TotalCaptainsComparer totalCaptainsComparer = new TotalCaptainsComparer();
        private TaxIncomeComparer totalTaxIncomeComparer = new TaxIncomeComparer();
        private FoodRationsComparer totalFoodRationsComparer = new FoodRationsComparer();
        private AleRationsComparer totalAleRationsComparer = new AleRationsComparer();
        private HousingCapacityComparer totalHousingCapacityComparer = new HousingCapacityComparer();
        private TotalSparePeopleComparer totalSparePeopleComparer = new TotalSparePeopleComparer();

        /// <summary>
        /// Per-column row values, allocated only in getPremiumUserOverview with the length of
        /// allVillageData and written by updateVillageOverviewData in the list's current order. The
        /// string arrays hold text that is already formatted for display.
        /// </summary>
        private int[] villageTotalTroops;
        private int[] villageTotalScouts;
        private int[] villageTotalMerchants;
        private int[] villageTotalMonks;
        private int[] villagePopularity;
        private int[] villageTotalBuildings;
        private BaseImage[] villageCastleEnclosed;
        private int[] villageTotalPeasants;
        private int[] villageTotalArchers;
        private int[] villageTotalPikemen;
        private int[] villageTotalSwordsmen;
        private int[] villageTotalCatapults;
        private int[] villageTotalCaptains;
        private string[] villageTaxIncome;
        private string[] villageFoodRations;
        private string[] villageAleRations;
        private string[] villageHousingCapacity;
        private int[] villageSparePeople;

        /// <summary>
        /// Starts empty and is replaced by the server's summary list on a premium reply. Its order
        /// is the order of every table row.
        /// </summary>
        private List<CommonTypes.VillageSummaryData> allVillageData = new List<CommonTypes.VillageSummaryData>();

        public VillageOverviewTileMenu()
        {
        }

        /// <summary>
        /// Must be called to load data: it wipes the table and tabs, registers the matching
        /// callback and only then sends the request, so the reply always reaches a handler. Nothing
        /// is drawn until that callback runs populateMenu.
        /// </summary>
        public void Initialise()
        {
            ClearContent();
            ClearOptions();

            isAccountPremium = GameEngine.Instance.World.isAccountPremium();
            if (isAccountPremium)
            {
                RemoteServices.Instance.set_PremiumOverview_UserCallBack(getPremiumUserOverview);
                RemoteServices.Instance.PremiumOverview();
            }
            else
            {
                RemoteServices.Instance.set_GetUserVillages_UserCallBack(getUserVillages);
                RemoteServices.Instance.GetUserVillages();
            }
        }

        /// <summary>
        /// Called only after the arrays for the account type have been filled, because the final
        /// setOverviewType reads them immediately.
        /// </summary>
        private void populateMenu()
        {
            overviewOption = addOption(GFXLibrary.TouchPreview, delegate() { setOverviewType(VillageOverviewType.Overview); });
            troopsOption = addOption(GFXLibrary.TouchCardCategory_Weapons, delegate() { setOverviewType(VillageOverviewType.Troops); });
            unitsOption = addOption(GFXLibrary.VillageTabBar_6_Normal, delegate() { setOverviewType(VillageOverviewType.Units); });
            villageOption = addOption(GFXLibrary.VillageIcon, delegate() { setOverviewType(VillageOverviewType.Village); });

            // For non-premium accounts the three detail tabs are re-wired to the token popover, so
            // tapping them never reaches setOverviewType.
            if (!isAccountPremium)
            {
                troopsOption.setClickDelegate(premiumTokenRequired);
                unitsOption.setClickDelegate(premiumTokenRequired);
                villageOption.setClickDelegate(premiumTokenRequired);
            }

            // Redraws whichever tab was last recorded, or the enum's default value on the first
            // load.
            setOverviewType(currentOverviewType);
        }

        /// <summary>
        /// Rebuilds the table from scratch: the name column with its row tap handlers, then the
        /// columns for the chosen tab, each header wired to a comparer. The method records the tab
        /// and finally lays the table out. The highlight flags are set so that exactly one of the
        /// four options is lit.
        /// </summary>
        private void setOverviewType(VillageOverviewType overviewType)
        {
            ClearContent();

            AddTableTitleColumn(CommonTypes.SK.Text("PremiumCardsPanel_Village_Overview", "Village Overview"), null, userVillageNames);
            SetRowItemClickDelegates(villageClickDelegates);

            switch (overviewType)
            {
                case VillageOverviewType.Overview:

                    overviewOption.Highlighted = true;
                    troopsOption.Highlighted = false;
                    unitsOption.Highlighted = false;
                    villageOption.Highlighted = false;
                    
                    // Non-premium accounts have no statistics arrays, so this tab shows one text
                    // column of question marks instead of the stat columns.
                    if (isAccountPremium)
                    {
                        AddTableColumn(GFXLibrary.villageOverviewIcons[0], delegate() { setComparer(totalTroopsComparer); }, villageTotalTroops);
                        AddTableColumn(GFXLibrary.villageOverviewIcons[7], delegate() { setComparer(totalScoutsComparer); }, villageTotalScouts);
                        AddTableColumn(GFXLibrary.villageOverviewIcons[8], delegate() { setComparer(totalMerchantsComparer); }, villageTotalMerchants);
                        AddTableColumn(GFXLibrary.villageOverviewIcons[6], delegate() { setComparer(totalMonksComparer); }, villageTotalMonks);
                        AddTableColumn(GFXLibrary.villageOverviewIcons[18], delegate() { setComparer(totalPopularityComparer); }, villagePopularity, true);
                        AddTableColumn(GFXLibrary.villageOverviewIcons[9], delegate() { setComparer(totalBuildingsComparer); }, villageTotalBuildings);
                        AddTableColumn(GFXLibrary.villageOverviewIcons[10], delegate() { setComparer(keepEnclosedComparer); }, villageCastleEnclosed);
                    }
                    else
                    {
                        AddTableColumn(CustomSelfDrawPanel.CSDButton.splitStringAcrossTwoLines(CommonTypes.SK.Text("TOUCH_Z_VillageOverviewTokenReq", "Play a Premium Token to see detailed village statistics")), null, questionMarks);
                    }
                    
                    currentOverviewType = VillageOverviewType.Overview;
                    break;

                case VillageOverviewType.Troops:

                    troopsOption.Highlighted = true;
                    overviewOption.Highlighted = false;
                    unitsOption.Highlighted = false;
                    villageOption.Highlighted = false;

                    AddTableColumn(GFXLibrary.villageOverviewIcons[0], delegate() { setComparer(totalPeasantsComparer); }, villageTotalPeasants);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[1], delegate() { setComparer(totalArchersComparer); }, villageTotalArchers);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[2], delegate() { setComparer(totalPikemenComparer); }, villageTotalPikemen);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[3], delegate() { setComparer(totalSwordsmenComparer); }, villageTotalSwordsmen);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[5], delegate() { setComparer(totalCatapultsComparer); }, villageTotalCatapults);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[4], delegate() { setComparer(totalCaptainsComparer); }, villageTotalCaptains);


                    currentOverviewType = VillageOverviewType.Troops;
                    break;

                case VillageOverviewType.Units:

                    unitsOption.Highlighted = true;
                    overviewOption.Highlighted = false;
                    troopsOption.Highlighted = false;
                    villageOption.Highlighted = false;

                    AddTableColumn(GFXLibrary.villageOverviewIcons[7], delegate() { setComparer(totalScoutsComparer); }, villageTotalScouts);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[8], delegate() { setComparer(totalMerchantsComparer); }, villageTotalMerchants);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[6], delegate() { setComparer(totalMonksComparer); }, villageTotalMonks);

                    currentOverviewType = VillageOverviewType.Units;
                    break;

                case VillageOverviewType.Village:

                    villageOption.Highlighted = true;
                    overviewOption.Highlighted = false;
                    troopsOption.Highlighted = false;
                    unitsOption.Highlighted = false;

                    AddTableColumn(GFXLibrary.villageOverviewIcons[13], delegate() { setComparer(totalTaxIncomeComparer); }, villageTaxIncome);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[12], delegate() { setComparer(totalFoodRationsComparer); }, villageFoodRations);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[14], delegate() { setComparer(totalAleRationsComparer); }, villageAleRations);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[15], delegate() { setComparer(totalHousingCapacityComparer); }, villageHousingCapacity);
                    AddTableColumn(GFXLibrary.population_head, delegate() { setComparer(totalSparePeopleComparer); }, villageSparePeople);


                    // Popularity and building count repeat here from the Overview tab, using the
                    // same comparers, so they share one sort direction across both tabs.
                    AddTableColumn(GFXLibrary.villageOverviewIcons[18], delegate() { setComparer(totalPopularityComparer); }, villagePopularity, true);
                    AddTableColumn(GFXLibrary.villageOverviewIcons[9], delegate() { setComparer(totalBuildingsComparer); }, villageTotalBuildings);

                    currentOverviewType = VillageOverviewType.Village;
                    break;
            }

            LayoutTable();
        }

        /// <summary>
        /// Sorts first and then flips the flag, so each tap uses the direction left by the previous
        /// tap. A fresh comparer has isAscending false, so the first tap sorts high to low: troops
        /// 5, 12, 8 become 12, 8, 5, and a second tap gives 5, 8, 12. The arrays are then refilled
        /// in the new order and the current tab is redrawn.
        /// </summary>
        private void setComparer(VillageSummaryDataComparer comparer)
        {
            allVillageData.Sort(comparer);
            comparer.isAscending = !comparer.isAscending;
            
            updateVillageOverviewData();
            setOverviewType(currentOverviewType);
        }

        /// <summary>
        /// Row tap handler: selects the village in the main interface and then closes the touch
        /// menu.
        /// </summary>
        private void findVillageOnMap(int villageID)
        {
            InterfaceMgr.Instance.selectUserVillage(villageID, true);
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Handler for the locked tabs. The tapped control is read first so that the popover can be
        /// anchored to its rectangle. Any open popover is closed, and if no control is recorded the
        /// method does nothing.
        /// </summary>
        private void premiumTokenRequired()
        {
            CustomSelfDrawPanel.CSDControl holdingControl = CustomSelfDrawPanel.StaticClickedControl;

            InterfaceMgr.Instance.closePopover();
            if (holdingControl == null)
                return;

            Popover popover = InterfaceMgr.Instance.getPopover(holdingControl.DrawRectangle);
            popover.AttachLayout(new PremiumTokenRequiredPopover());
        }

        /// <summary>
        /// Callback for non-premium accounts. On failure nothing is built and the menu stays empty.
        /// </summary>
        private void getUserVillages(CommonTypes.GetUserVillages_ReturnType returnData)
        {
            if (returnData.Success)
            {
                // Capitals are removed here, so the row count can be smaller than the server list.
                userVillageIDs = returnData.userVillageList.Where(X => { return !GameEngine.Instance.World.isCapital(X); }).ToArray();

                userVillageNames = new string[userVillageIDs.Length];
                villageClickDelegates = new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate[userVillageIDs.Length];

                for (int i = 0; i < userVillageIDs.Length; ++i)
                {
                    // Copied into a loop-local variable so that each delegate captures its own
                    // village ID rather than the shared loop index.
                    int villageID = userVillageIDs[i];

                    userVillageNames[i] = GameEngine.Instance.World.getVillageName(villageID);
                    villageClickDelegates[i] = delegate() { findVillageOnMap(villageID); };
                }

                questionMarks = Enumerable.Repeat("?", userVillageIDs.Length).ToArray();

                populateMenu();
            }
        }

        /// <summary>
        /// Callback for premium accounts. It requires both success and a non-null summary list,
        /// otherwise nothing is drawn.
        /// </summary>
        private void getPremiumUserOverview(CommonTypes.PremiumOverview_ReturnType returnData)
        {
            if (returnData.Success && returnData.summaryData != null)
            {
                allVillageData = returnData.summaryData;

                // Uses a new comparer with isAscending already true, so the first display is name
                // order A to Z. The villageNameComparer field keeps its own flag.
                allVillageData.Sort(new VillageNameComparer { isAscending = true });
                int numUserVillages = allVillageData.Count;

                // Every per-row array is sized to the list count here. updateVillageOverviewData
                // writes one index per list entry and depends on these lengths matching.
                userVillageNames = new string[numUserVillages];
                userVillageIDs = new int[numUserVillages];
                villageClickDelegates = new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate[numUserVillages];

                villageTotalTroops = new int[numUserVillages];
                villageTotalScouts = new int[numUserVillages];
                villageTotalMerchants = new int[numUserVillages];
                villageTotalMonks = new int[numUserVillages];
                villagePopularity = new int[numUserVillages];
                villageTotalBuildings = new int[numUserVillages];
                villageCastleEnclosed = new BaseImage[numUserVillages];
                villageTotalPeasants = new int[numUserVillages];
                villageTotalArchers = new int[numUserVillages];
                villageTotalPikemen = new int[numUserVillages];
                villageTotalSwordsmen = new int[numUserVillages];
                villageTotalCatapults = new int[numUserVillages];
                villageTotalCaptains = new int[numUserVillages];
                villageTaxIncome = new string[numUserVillages];
                villageFoodRations = new string[numUserVillages];
                villageAleRations = new string[numUserVillages];
                villageHousingCapacity = new string[numUserVillages];
                villageSparePeople = new int[numUserVillages];

                updateVillageOverviewData();
                populateMenu();
            }
        }

        /// <summary>
        /// Walks allVillageData in its current order and writes row i of every parallel array, so
        /// rows follow the most recent sort. Statistics are computed only for premium accounts. For
        /// others, only the names, IDs and tap handlers are refreshed.
        /// </summary>
        private void updateVillageOverviewData()
        {
            int i = 0;
            foreach (CommonTypes.VillageSummaryData vsd in allVillageData)
            {
                userVillageNames[i] = GameEngine.Instance.World.getVillageName(vsd.villageID);
                userVillageIDs[i] = vsd.villageID;
                // The foreach variable is a new variable on each iteration in C#, so each delegate
                // keeps the village of its own row.
                villageClickDelegates[i] = delegate() { findVillageOnMap(vsd.villageID); };

                if (isAccountPremium)
                {
                    // Writes the counts of troops away from the village straight into the summary
                    // object. The comparers read these same fields, so sorting after one update
                    // agrees with the displayed totals.
                    GameEngine.Instance.World.getTotalTroopsOutOfVillage(vsd.villageID, out vsd.numAttackingPeasants, out vsd.numAttackingArchers, out vsd.numAttackingPikemen, out vsd.numAttackingSwordsmen, out vsd.numAttackingCatapults, out vsd.numAttackingCaptains, out vsd.numReinforcingPeasants, out vsd.numReinforcingArchers, out vsd.numReinforcingPikemen, out vsd.numReinforcingSwordsmen, out vsd.numReinforcingCatapults, out vsd.numReinforcingCaptains);
                    vsd.numAttackingScouts = GameEngine.Instance.World.countYourArmyScouts(vsd.villageID);
                    vsd.numTravellingMerchants = GameEngine.Instance.World.getTotalMerchantsFromVillage(vsd.villageID);
                    int numPeopleAtHome = 0;
                    // Returns the total monk count and sets numPeopleAtHome to those at home.
                    // Travelling monks are the difference, for example 7 total with 4 at home
                    // gives 3 travelling.
                    int numTotalMonks = GameEngine.Instance.World.countVillagePeople(vsd.villageID, TADGame.PERSON_MONK, ref numPeopleAtHome);
                    vsd.numTravellingMonks = numTotalMonks - numPeopleAtHome;
                    vsd.numMonks = numTotalMonks;
                    // Only people who fit in the housing are taxed: 120 people with capacity 100
                    // gives 100 taxed.
                    int pplTaxed = vsd.totalPeople;
                    if (vsd.housingCapacity < vsd.totalPeople)
                        pplTaxed = vsd.housingCapacity;
                    // Taxed people times the per-person rate for the tax level (which takes the
                    // user's card data) times the world's gold income rate.
                    double totalIncome = pplTaxed * CommonTypes.VillageBuildingsData.getTaxIncomeLevel(vsd.setTaxLevel, GameEngine.Instance.cardsManager.UserCardData) * GameEngine.Instance.LocalWorldData.goldIncomeRate;

                    // Maps the ration level to a label: 6 or more is x4, 5 is x3, 4 is x2, 3 is
                    // x1, 2 is 1/2, 1 is 1/4, and anything lower, including negatives, is 0.
                    string foodRation;
                    if (vsd.currentRationsLevel >= 6)
                        foodRation = "x4";
                    else if (vsd.currentRationsLevel >= 5)
                        foodRation = "x3";
                    else if (vsd.currentRationsLevel >= 4)
                        foodRation = "x2";
                    else if (vsd.currentRationsLevel >= 3)
                        foodRation = "x1";
                    else if (vsd.currentRationsLevel >= 2)
                        foodRation = "1/2";
                    else if (vsd.currentRationsLevel >= 1)
                        foodRation = "1/4";
                    else
                        foodRation = "0";

                    // Ale levels map more directly: 4 or more is x4, then 3, 2 and 1 give x3, x2
                    // and x1, and anything lower is 0.
                    string aleRation;
                    if (vsd.currentAleLevel >= 4)
                        aleRation = "x4";
                    else if (vsd.currentAleLevel >= 3)
                        aleRation = "x3";
                    else if (vsd.currentAleLevel >= 2)
                        aleRation = "x2";
                    else if (vsd.currentAleLevel >= 1)
                        aleRation = "x1";
                    else
                        aleRation = "0";


                    
                    // Peasants, archers, pikemen and swordsmen add four sources: attacking, local,
                    // placed and reinforcing. Catapults and captains have no placed term.
                    // TotalTroopsComparer sums exactly the same terms so that sort order matches
                    // this column.
                    villageTotalPeasants[i] = vsd.numAttackingPeasants + vsd.numLocalPeasants + vsd.numPlacedPeasants + vsd.numReinforcingPeasants;
                    villageTotalArchers[i] = vsd.numAttackingArchers + vsd.numLocalArchers + vsd.numPlacedArchers + vsd.numReinforcingArchers;
                    villageTotalPikemen[i] = vsd.numAttackingPikemen + vsd.numLocalPikemen + vsd.numPlacedPikemen + vsd.numReinforcingPikemen;
                    villageTotalSwordsmen[i] = vsd.numAttackingSwordsmen + vsd.numLocalSwordsmen + vsd.numPlacedSwordsmen + vsd.numReinforcingSwordsmen;
                    villageTotalCatapults[i] = vsd.numAttackingCatapults + vsd.numLocalCatapults + vsd.numReinforcingCatapults;
                    villageTotalCaptains[i] = vsd.numAttackingCaptains + vsd.numLocalCaptains + vsd.numReinforcingCaptains;
                    villageTotalTroops[i] = villageTotalPeasants[i] + villageTotalArchers[i] + villageTotalPikemen[i] + villageTotalSwordsmen[i] + villageTotalCatapults[i] + villageTotalCaptains[i];
                    // Scouts count those away with the army plus those local. Merchants count
                    // those at home plus those travelling.
                    villageTotalScouts[i] = vsd.numAttackingScouts + vsd.numLocalScouts;
                    villageTotalMerchants[i] = vsd.numMerchantsAtHome + vsd.numTravellingMerchants;
                    villageTotalMonks[i] = vsd.numMonks;
                    villagePopularity[i] = vsd.popularityLevel;
                    villageTotalBuildings[i] = vsd.numBuildings;
                    // The column shows an icon rather than a number: icon 10 when the keep is
                    // enclosed, icon 11 otherwise.
                    villageCastleEnclosed[i] = vsd.enclosedKeep ? GFXLibrary.villageOverviewIcons[10] : GFXLibrary.villageOverviewIcons[11];
                    // The income is truncated to an integer before being formatted with the game's
                    // number format.
                    villageTaxIncome[i] = ((int)totalIncome).ToString("N", GameEngine.NFI);
                    villageFoodRations[i] = foodRation;
                    villageAleRations[i] = aleRation;
                    // Shown as people over capacity, for example "120 / 100".
                    villageHousingCapacity[i] = vsd.totalPeople + " / " + vsd.housingCapacity;
                    villageSparePeople[i] = vsd.sparePeople;
                }

                ++i;
            }
        }
    }



    /// <summary>
    /// Base for all column sort orders. The public isAscending flag is toggled by setComparer after
    /// each sort.
    /// </summary>
    internal abstract class VillageSummaryDataComparer : IComparer<CommonTypes.VillageSummaryData>
    {
        public bool isAscending;
        public abstract int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y);
    }

    internal class VillageNameComparer : VillageSummaryDataComparer
    {
        public VillageNameComparer()
        {
        }

        /// <summary>
        /// Sorts by village name, ignoring case through ToLowerInvariant, with the string
        /// comparison using the current culture. Equal names fall back to village ID, so two
        /// villages named "Oak" always appear in ID order. The whole result is negated when
        /// descending.
        /// </summary>
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            // Nulls compare lower than any entry whatever the direction, so they stay at the top
            // in both sort orders. The other comparers repeat this rule.
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;


            string xName = GameEngine.Instance.World.getVillageName(x.villageID).ToLowerInvariant();
            string yName = GameEngine.Instance.World.getVillageName(y.villageID).ToLowerInvariant();
            int result = xName.CompareTo(yName);
            if (result == 0)
            {
                if (x.villageID < y.villageID)
                    result = -1;
                else if (x.villageID > y.villageID)
                    result = 1;
                else
                    result = 0;
            }

            if (isAscending)
                return result;
            else
                return -result;
        }
    }

    internal class TotalTroopsComparer : VillageSummaryDataComparer
    {
        public TotalTroopsComparer()
        {
        }

        /// <summary>
        /// Adds the same six troop groups as the displayed total column for each side, then
        /// compares in the chosen direction. There is no tie-break, so villages with equal totals
        /// can swap places between sorts because List.Sort is not stable.
        /// </summary>
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;


            int xTroops = x.numAttackingPeasants + x.numLocalPeasants + x.numPlacedPeasants + x.numReinforcingPeasants;
            xTroops += x.numAttackingArchers + x.numLocalArchers + x.numPlacedArchers + x.numReinforcingArchers;
            xTroops += x.numAttackingPikemen + x.numLocalPikemen + x.numPlacedPikemen + x.numReinforcingPikemen;
            xTroops += x.numAttackingSwordsmen + x.numLocalSwordsmen + x.numPlacedSwordsmen + x.numReinforcingSwordsmen;
            xTroops += x.numAttackingCatapults + x.numLocalCatapults + x.numReinforcingCatapults;
            xTroops += x.numAttackingCaptains + x.numLocalCaptains + x.numReinforcingCaptains;

            int yTroops = y.numAttackingPeasants + y.numLocalPeasants + y.numPlacedPeasants + y.numReinforcingPeasants;
            yTroops += y.numAttackingArchers + y.numLocalArchers + y.numPlacedArchers + y.numReinforcingArchers;
            yTroops += y.numAttackingPikemen + y.numLocalPikemen + y.numPlacedPikemen + y.numReinforcingPikemen;
            yTroops += y.numAttackingSwordsmen + y.numLocalSwordsmen + y.numPlacedSwordsmen + y.numReinforcingSwordsmen;
            yTroops += y.numAttackingCatapults + y.numLocalCatapults + y.numReinforcingCatapults;
            yTroops += y.numAttackingCaptains + y.numLocalCaptains + y.numReinforcingCaptains;

            if (isAscending)
                return xTroops.CompareTo(yTroops);
            else
                return yTroops.CompareTo(xTroops);
        }
    }

    internal class TotalScoutsComparer : VillageSummaryDataComparer
    {
        public TotalScoutsComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;


            // Scouts are local plus attacking, matching the scouts column.
            int xScouts = x.numLocalScouts + x.numAttackingScouts;
            int yScouts = y.numLocalScouts + y.numAttackingScouts;

            if (isAscending)
                return xScouts.CompareTo(yScouts);
            else
                return yScouts.CompareTo(xScouts);
        }

    }

    internal class TotalMerchantsComparer : VillageSummaryDataComparer
    {
        public TotalMerchantsComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;


            // Merchants are at home plus travelling, matching the merchants column.
            int xMerchants = x.numMerchantsAtHome + x.numTravellingMerchants;
            int yMerchants = y.numMerchantsAtHome + y.numTravellingMerchants;

            if (isAscending)
                return xMerchants.CompareTo(yMerchants);
            else
                return yMerchants.CompareTo(xMerchants);
        }
    }

    internal class TotalMonksComparer : VillageSummaryDataComparer
    {
        public TotalMonksComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            // Compares the stored monk count, which updateVillageOverviewData refreshes before
            // display.
            if (isAscending)
                return x.numMonks.CompareTo(y.numMonks);
            else
                return y.numMonks.CompareTo(x.numMonks);
        }
    }

    internal class TotalPopularityComparer : VillageSummaryDataComparer
    {
        public TotalPopularityComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            // Compares the raw popularity level that is also shown in the column.
            if (isAscending)
                return x.popularityLevel.CompareTo(y.popularityLevel);
            else
                return y.popularityLevel.CompareTo(x.popularityLevel);
        }
    }

    internal class TotalBuildingsComparer : VillageSummaryDataComparer
    {
        public TotalBuildingsComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            // Compares the stored building count directly.
            if (isAscending)
                return x.numBuildings.CompareTo(y.numBuildings);
            else
                return y.numBuildings.CompareTo(x.numBuildings);
        }
    }

    internal class KeepEnclosedComparer : VillageSummaryDataComparer
    {
        public KeepEnclosedComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            // Boolean order puts false before true, so ascending lists villages without an
            // enclosed keep first.
            if (isAscending)
                return x.enclosedKeep.CompareTo(y.enclosedKeep);
            else
                return y.enclosedKeep.CompareTo(x.enclosedKeep);
        }
    }

    internal class TotalPeasantsComparer : VillageSummaryDataComparer
    {
        public TotalPeasantsComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            // Sums the same four peasant sources as the peasants column.
            int xTotalPeasants = x.numAttackingPeasants + x.numLocalPeasants + x.numPlacedPeasants + x.numReinforcingPeasants;
            int yTotalPeasants = y.numAttackingPeasants + y.numLocalPeasants + y.numPlacedPeasants + y.numReinforcingPeasants;

            if (isAscending)
                return xTotalPeasants.CompareTo(yTotalPeasants);
            else
                return yTotalPeasants.CompareTo(xTotalPeasants);
        }
    }

    internal class TotalArchersComparer : VillageSummaryDataComparer
    {
        public TotalArchersComparer()
        {
        }

        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            if (y == null)
                return 1;

            // Sums the same four archer sources as the archers column.
            int xTotalArchers = x.numAttackingArchers + x.numLocalArchers + x.numPlacedArchers + x.numReinforcingArchers;
            int yTotalArchers = y.numAttackingArchers + y.numLocalArchers + y.numPlacedArchers + y.numReinforcingArchers;

            if (isAscending)
                return xTotalArchers.CompareTo(yTotalArchers);
            else
                return yTotalArchers.CompareTo(xTotalArchers);
        }
    }
}
