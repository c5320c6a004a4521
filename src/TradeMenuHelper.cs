/*
 * Static helpers for the trade screens: a mapping from each tradable resource to the building id
 * that indexes exchange levels and carry levels, a journey time estimate between two villages, and
 * lookups of price and stock in a cache of StockExchangeInfo keyed by village id. The three
 * lookups all call GetBuildingFromResource first and return -1 when the cached exchange is
 * missing, the resource has no building id, or the resource is NONE.
 */
using Kingdoms;
using CommonTypes;
using static Kingdoms.StockExchangePanel;

static class TradeMenuHelper
{
    /// <summary>
    /// Any resource not listed, NONE included, gets -99, and the lookups below treat any negative
    /// id as unmapped.
    /// </summary>
    public static int GetBuildingFromResource(GameResource resource)
    {
        switch (resource)
        {
            case GameResource.WOOD:
                return 6;
            case GameResource.STONE:
                return 7;
            case GameResource.IRON:
                return 8;
            case GameResource.PITCH:
                return 9;
            case GameResource.APPLES:
                return 13;
            case GameResource.BREAD:
                return 14;
            case GameResource.CHEESE:
                return 17;
            case GameResource.VEGETABLES:
                return 15;
            case GameResource.FISH:
                return 18;
            case GameResource.MEAT:
                return 16;
            case GameResource.ALE:
                return 12;
            case GameResource.BOWS:
                return 29;
            case GameResource.PIKES:
                return 28;
            case GameResource.ARMOUR:
                return 31;
            case GameResource.SWORDS:
                return 30;
            case GameResource.CATAPULTS:
                return 32;
            case GameResource.VENISON:
                return 22;
            case GameResource.FURNITURE:
                return 21;
            case GameResource.METALWARE:
                return 26;
            case GameResource.CLOTHING:
                return 19;
            case GameResource.WINE:
                return 33;
            case GameResource.SALT:
                return 23;
            case GameResource.SPICES:
                return 24;
            case GameResource.SILK:
                return 25;
            default:
                return -99;
        }
    }

    /// <summary>
    /// Starts from a fixed time when both villages share a region, otherwise from distance times
    /// trader move speed and game speed. Each later step takes the previous result: the research
    /// adjustment, a card multiplier, a card adjustment for contracts when the trip is not a
    /// transfer and the target is a capital or for deliveries otherwise, and last the island travel
    /// adjustment.
    /// </summary>
    public static double GetJourneyTime(int sourceVillageID, int targetVillageID, bool isTransfer)
    {
        WorldData worldData = GameEngine.Instance.LocalWorldData;

        double journeyTime;
        double distance = GameEngine.Instance.World.getDistance(sourceVillageID, targetVillageID);

        int sourceRegionId = GameEngine.Instance.World.getVillageRegion(sourceVillageID);
        int targetRegionId = GameEngine.Instance.World.getVillageRegion(targetVillageID);
        if (sourceRegionId == targetRegionId)
        {
            // Within one region the distance is not used.
            journeyTime = worldData.traderStockExchangeSameRegionTime;
        }
        else
        {
            // Global trade time formulae...
            journeyTime = distance * worldData.traderMoveSpeed * worldData.gamePlaySpeed;
        }

        journeyTime = GameEngine.Instance.World.UserResearchData.adjustTradeTimes(journeyTime);


        journeyTime *= CardTypes.cards_adjustTradeTimes(GameEngine.Instance.cardsManager.UserCardData);

        if (!isTransfer && GameEngine.Instance.World.isCapital(targetVillageID))
        {
            journeyTime = CardTypes.cards_adjustTradeTimesCompleteContract(GameEngine.Instance.cardsManager.UserCardData, journeyTime);
        }
        else
        {
            journeyTime = CardTypes.cards_adjustTradeTimesCompleteDelivery(GameEngine.Instance.cardsManager.UserCardData, journeyTime);
        }

        journeyTime = GameEngine.Instance.World.adjustIfIslandTravel(journeyTime, sourceVillageID, targetVillageID);

        return journeyTime;
    }

    /// <summary>
    /// Prices from the cached exchange's getFakeLevel, while TradeContainer prices its orders from
    /// getLevel.
    /// </summary>
    public static int GetResourceSellPriceExchange(int targetVillageID, SparseArray cachedExchanges, GameResource resource)
    {
        int resourceBuildingId = GetBuildingFromResource(resource);
        StockExchangeInfo exchange = (StockExchangeInfo)cachedExchanges[targetVillageID];
        if (exchange == null
            || resourceBuildingId < 0
            || resource == GameResource.NONE)
        {
            return -1;
        }

        return CommonTypes.TradingCalcs.calcSellCost(GameEngine.Instance.LocalWorldData, exchange.getFakeLevel(resourceBuildingId), resourceBuildingId);
    }

    /// <summary>
    /// Returns -1 when there is no cached exchange for the target or the resource has no building.
    /// Otherwise it gives the buy price at the exchange's fake level.
    /// </summary>
    public static int GetResourceBuyPriceExchange(int targetVillageID, SparseArray cachedExchanges, GameResource resource)
    {
        int resourceBuildingId = GetBuildingFromResource(resource);
        StockExchangeInfo exchange = (StockExchangeInfo)cachedExchanges[targetVillageID];
        if (exchange == null
            || resourceBuildingId < 0
            || resource == GameResource.NONE)
        {
            return -1;
        }

        // Called with only the level, not the before-and-after pair of levels that TradeContainer
        // passes when pricing an order.
        return CommonTypes.TradingCalcs.calcGoldCost(GameEngine.Instance.LocalWorldData, exchange.getFakeLevel(resourceBuildingId), resourceBuildingId);
    }

    public static int GetResourceAmountAtTarget(int targetVillageID, SparseArray cachedExchanges, GameResource resource)
    {
        int resourceBuildingId = GetBuildingFromResource(resource);

        StockExchangeInfo exchange = (StockExchangeInfo)cachedExchanges[targetVillageID];
        // Only capitals and the user's own villages report stock; for any other target the cached
        // exchange is ignored and -1 is returned.
        if ((!GameEngine.Instance.World.isCapital(targetVillageID))
            && (!GameEngine.Instance.World.isUserVillage(targetVillageID)))
        {
            exchange = null;
        }

        if (exchange == null
            || resourceBuildingId < 0
            || resource == GameResource.NONE)
        {
            return -1;
        }

        return exchange.getFakeLevel(resourceBuildingId);
    }
}
