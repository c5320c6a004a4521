/*
 * Comparers that order VillageSummaryData by one value each. Every Compare puts nulls first,
 * treats two nulls as equal, then compares a key and swaps the operands when the inherited
 * isAscending is false. Tax income is derived from the capped population, the village's tax level
 * and the world gold rate. The peace, excommunication and interdiction comparers reduce an end
 * time to whether it is still in the future at current server time.
 */
using System;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class PopularityComparer : VillageSummaryDataComparer
    {
        public PopularityComparer() { }
        // Sort by popularity
        public override int Compare(VillageSummaryData x, VillageSummaryData y)
        {
            // Null handling shared by all comparers here: null sorts before any village regardless
            // of isAscending.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            // Descending order swaps the operands instead of negating the result.
            if (isAscending)
            {
                return x.popularityLevel.CompareTo(y.popularityLevel);
            }
            else
            {
                return y.popularityLevel.CompareTo(x.popularityLevel);
            }
        }
    }
    class TaxIncomeComparer : VillageSummaryDataComparer
    {
        public TaxIncomeComparer() { }
        // Sort by Tax Income
        public override int Compare(VillageSummaryData x, VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            // Only housed people count, so the figure is the smaller of total people and housing
            // capacity. For example, 120 people with capacity 100 counts 100.
            int taxAmt1 = x.totalPeople;
            if (x.housingCapacity < x.totalPeople) taxAmt1 = x.housingCapacity;
            // Counted people times the per-person rate for the set tax level, which also takes the
            // user's card data, times the world's gold income rate.
            double tax1 = taxAmt1 * VillageBuildingsData.getTaxIncomeLevel(x.setTaxLevel, GameEngine.Instance.cardsManager.UserCardData) * GameEngine.Instance.LocalWorldData.goldIncomeRate;

            int taxAmt2 = y.totalPeople;
            if (y.housingCapacity < y.totalPeople) taxAmt2 = y.housingCapacity;
            double tax2 = taxAmt2 * VillageBuildingsData.getTaxIncomeLevel(y.setTaxLevel, GameEngine.Instance.cardsManager.UserCardData) * GameEngine.Instance.LocalWorldData.goldIncomeRate;

            // The two derived doubles are compared directly, with operand order again deciding the
            // direction.
            if (isAscending)
            {
                return tax1.CompareTo(tax2);
            }
            return tax2.CompareTo(tax1);
        }
    }
    class FoodRationsComparer : VillageSummaryDataComparer
    {
        public FoodRationsComparer() { }
	    //Sort by Food
        public override int Compare(VillageSummaryData x, VillageSummaryData y) {
            if (x == null)
            {
		        if (y == null)
		        {
			        return 0;
		        }
		        return -1;
	        }
	        if (y == null)
	        {
		        return 1;
            }

	        // Ration levels are compared by their underlying integer values, so the order follows
	        // the enum's numbering.
	        int compareValue1 = (int)x.currentRationsLevel;
	        int compareValue2 = (int)y.currentRationsLevel;
	        if (isAscending)
	        {
		        return compareValue1.CompareTo(compareValue2);
	        }
	        return compareValue2.CompareTo(compareValue1);
        }
    }
    class AleRationsComparer : VillageSummaryDataComparer
    {
        public AleRationsComparer() { }
	    //Sort by Ale
        public override int Compare(VillageSummaryData x, VillageSummaryData y) {
            if (x == null)
            {
		        if (y == null)
		        {
			        return 0;
		        }
		        return -1;
	        }
	        if (y == null)
	        {
		        return 1;
            }

	        // Same as the food comparer, but on the ale level.
	        int compareValue1 = (int)x.currentAleLevel;
	        int compareValue2 = (int)y.currentAleLevel;
	        if (isAscending)
	        {
		        return compareValue1.CompareTo(compareValue2);
	        }
	        return compareValue2.CompareTo(compareValue1);
        }
    }
    class HousingCapacityComparer : VillageSummaryDataComparer
    {
        public HousingCapacityComparer() { }
        /// <summary>
        /// Orders by raw housing capacity, with no capping or derivation.
        /// </summary>
        public override int Compare(VillageSummaryData x, VillageSummaryData y) {
        
            if (x == null)
            {
		        if (y == null)
		        {
			        return 0;
		        }
		        return -1;
	        }
	        if (y == null)
	        {
            return 1;
	        }

	        if (isAscending)
	        {
		        return x.housingCapacity.CompareTo(y.housingCapacity);
	        }
	        return y.housingCapacity.CompareTo(x.housingCapacity);
        }
    }

    class PeaceComparer : VillageSummaryDataComparer
    { 
        public PeaceComparer() { }
        public override int Compare(VillageSummaryData x, VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
		
		    // Bool comparison puts false before true, so ascending lists villages without active
		    // peace first. Server time is read for each side on every call, so results can shift
		    // between calls as end times pass.
		    bool peace1 = x.peaceTimeEndTime > VillageMap.getCurrentServerTime();
            bool peace2 = y.peaceTimeEndTime > VillageMap.getCurrentServerTime();
            if (isAscending)
            {
                return peace1.CompareTo(peace2);
            }
            return peace2.CompareTo(peace1);
        }    
    }
    
    class ExcommunicationComparer : VillageSummaryDataComparer
    { 
        public ExcommunicationComparer()
        {
        }
        public override int Compare(VillageSummaryData x, VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
		
		    // A village is active when its end time is later than current server time; ascending
		    // puts villages that are not excommunicated first.
		    bool excommunication1 = x.excommunicationEndTime > VillageMap.getCurrentServerTime();
            bool excommunication2 = y.excommunicationEndTime > VillageMap.getCurrentServerTime();
            if (isAscending)
            {
                return excommunication1.CompareTo(excommunication2);
            }
            return excommunication2.CompareTo(excommunication1);
        }    
    }
    class InterdictionComparer : VillageSummaryDataComparer
    { 
        public InterdictionComparer()
        {
        }
        public override int Compare(VillageSummaryData x, VillageSummaryData y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
		
		    // Same pattern for interdiction protection: ascending lists villages without active
		    // protection first.
		    bool interdiction1 = x.interdictProtectionEndTime > VillageMap.getCurrentServerTime();
            bool interdiction2 = y.interdictProtectionEndTime > VillageMap.getCurrentServerTime();
            if (isAscending)
            {
                return interdiction1.CompareTo(interdiction2);
            }
            return interdiction2.CompareTo(interdiction1);
        }    
    }
}
