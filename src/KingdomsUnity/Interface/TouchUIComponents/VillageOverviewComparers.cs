/*
 * Each comparer orders VillageSummaryData by one summed total. A null sorts before any non-null
 * value and two nulls are equal. The inherited isAscending flag reverses the order by swapping
 * which total is compared to which. The null checks come before that flag, so nulls stay first
 * even in descending order.
 */
namespace KingdomsUnity.Interface.TouchUIComponents
{
    // Column sorters of the village overview's troop and village tabs, beside those in
    // VillageOverviewTileMenu.cs. Each sums the same fields as its column.

    internal class TotalPikemenComparer : VillageSummaryDataComparer
    {
        /// <summary>
        /// Pikemen add attacking, local, placed and reinforcing counts. For example, 10, 5, 0 and 5
        /// total 20; against a total of 12, ascending returns positive so x sorts after y, and
        /// descending returns negative.
        /// </summary>
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
                return (y == null) ? 0 : -1;
            if (y == null)
                return 1;

            int xValue = x.numAttackingPikemen + x.numLocalPikemen + x.numPlacedPikemen + x.numReinforcingPikemen;
            int yValue = y.numAttackingPikemen + y.numLocalPikemen + y.numPlacedPikemen + y.numReinforcingPikemen;

            if (isAscending)
                return xValue.CompareTo(yValue);
            else
                return yValue.CompareTo(xValue);
        }
    }

    /// <summary>
    /// Swordsmen add the same four kinds of count as pikemen.
    /// </summary>
    internal class TotalSwordsmenComparer : VillageSummaryDataComparer
    {
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
                return (y == null) ? 0 : -1;
            if (y == null)
                return 1;

            int xValue = x.numAttackingSwordsmen + x.numLocalSwordsmen + x.numPlacedSwordsmen + x.numReinforcingSwordsmen;
            int yValue = y.numAttackingSwordsmen + y.numLocalSwordsmen + y.numPlacedSwordsmen + y.numReinforcingSwordsmen;

            if (isAscending)
                return xValue.CompareTo(yValue);
            else
                return yValue.CompareTo(xValue);
        }
    }

    /// <summary>
    /// Catapults add only attacking, local and reinforcing counts; no placed count enters the
    /// total.
    /// </summary>
    internal class TotalCatapultsComparer : VillageSummaryDataComparer
    {
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
                return (y == null) ? 0 : -1;
            if (y == null)
                return 1;

            int xValue = x.numAttackingCatapults + x.numLocalCatapults + x.numReinforcingCatapults;
            int yValue = y.numAttackingCatapults + y.numLocalCatapults + y.numReinforcingCatapults;

            if (isAscending)
                return xValue.CompareTo(yValue);
            else
                return yValue.CompareTo(xValue);
        }
    }

    /// <summary>
    /// Captains add the same three kinds of count as catapults, with no placed count.
    /// </summary>
    internal class TotalCaptainsComparer : VillageSummaryDataComparer
    {
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
                return (y == null) ? 0 : -1;
            if (y == null)
                return 1;

            int xValue = x.numAttackingCaptains + x.numLocalCaptains + x.numReinforcingCaptains;
            int yValue = y.numAttackingCaptains + y.numLocalCaptains + y.numReinforcingCaptains;

            if (isAscending)
                return xValue.CompareTo(yValue);
            else
                return yValue.CompareTo(xValue);
        }
    }

    /// <summary>
    /// Spare people are a single field, so the comparison uses no sum.
    /// </summary>
    internal class TotalSparePeopleComparer : VillageSummaryDataComparer
    {
        public override int Compare(CommonTypes.VillageSummaryData x, CommonTypes.VillageSummaryData y)
        {
            if (x == null)
                return (y == null) ? 0 : -1;
            if (y == null)
                return 1;

            int xValue = x.sparePeople;
            int yValue = y.sparePeople;

            if (isAscending)
                return xValue.CompareTo(yValue);
            else
                return yValue.CompareTo(xValue);
        }
    }
}
