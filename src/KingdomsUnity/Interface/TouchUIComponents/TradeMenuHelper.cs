/*
 * Static helpers for the trade menu. They map a resource to the building type used in stock
 * exchange pricing, estimate a trader's journey time between two villages, and read the buy price,
 * sell price and stock level for a resource from a cached exchange. The three exchange readers
 * share one pattern: resource to building type, then a cached exchange lookup, then a calculation
 * on that building's level.
 */
using CommonTypes;
using Kingdoms;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents {
  static class TradeMenuHelper {
    /// <summary>
    /// Any resource not listed returns -99, which the exchange readers below pass on unchanged.
    /// </summary>
    public static int getBuildingFromResource(GameResource resource) {
      switch (resource) {

        case GameResource.WOOD: return 6;
        case GameResource.STONE: return 7;
        case GameResource.IRON: return 8;
        case GameResource.PITCH: return 9;

        case GameResource.APPLES: return 13;
        case GameResource.BREAD: return 14;
        case GameResource.CHEESE: return 17;
        case GameResource.VEGETABLES: return 15;
        case GameResource.FISH: return 18;
        case GameResource.MEAT: return 16;
        case GameResource.ALE: return 12;

        case GameResource.BOWS: return 29;
        case GameResource.PIKES: return 28;
        case GameResource.ARMOUR: return 31;
        case GameResource.SWORDS: return 30;
        case GameResource.CATAPULTS: return 32;

        case GameResource.VENISON: return 22;
        case GameResource.FURNITURE: return 21;
        case GameResource.METALWARE: return 26;
        case GameResource.CLOTHING: return 19;
        case GameResource.WINE: return 33;

        case GameResource.SALT: return 23;
        case GameResource.SPICES: return 24;
        case GameResource.SILK: return 25;
      }
      return -99;
    }

    /// <summary>
    /// A journey within one region takes the fixed same-region time, whatever the distance.
    /// Otherwise the time is distance times move speed times game speed; for example, distance 10,
    /// speed 2 and game speed 1.5 give 30. Research, a card multiplier, the contract card and
    /// island travel then adjust the time, in that order.
    /// </summary>
    public static double getJourneyTime(int sourceVillageID, int targetVillageID) {
      WorldData worldData = GameEngine.Instance.LocalWorldData;
      double tripTime;
      double tripDistance = GameEngine.Instance.World.getDistance(sourceVillageID, targetVillageID);
      int sourceRegion = GameEngine.Instance.World.getVillageRegion(sourceVillageID);
      int targetRegion = GameEngine.Instance.World.getVillageRegion(targetVillageID);
      if (sourceRegion == targetRegion) {
        tripTime = worldData.traderStockExchangeSameRegionTime;
      } else {
        tripTime = tripDistance * worldData.traderMoveSpeed * worldData.gamePlaySpeed;
      }
      tripTime = GameEngine.Instance.World.UserResearchData.adjustTradeTimes(tripTime);
      tripTime *= CommonTypes.CardTypes.cards_adjustTradeTimes(GameEngine.Instance.cardsManager.UserCardData);
      tripTime = CommonTypes.CardTypes.cards_adjustTradeTimesCompleteContract(GameEngine.Instance.cardsManager.UserCardData, tripTime);
      tripTime = GameEngine.Instance.World.adjustIfIslandTravel(tripTime, sourceVillageID, targetVillageID);
      return tripTime;
    }

    public static int getResourceSellPriceExchange(int targetVillageID, System.Collections.SparseArray cachedExchanges, GameResource resource) {
      int buildingType = TradeMenuHelper.getBuildingFromResource(resource);
      // The cast result is used directly, so the target village's exchange must already be in the
      // cache.
      StockExchangePanel.StockExchangeInfo targetInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
      // The sell price is computed from the exchange's level for that building type. The buy
      // reader below differs only in calling calcGoldCost.
      return TradingCalcs.calcSellCost(GameEngine.Instance.LocalWorldData, targetInfo.getFakeLevel(buildingType), buildingType);
    }

    public static int getResourceBuyPriceExchange(int targetVillageID, System.Collections.SparseArray cachedExchanges, GameResource resource) {
      int buildingType = TradeMenuHelper.getBuildingFromResource(resource);
      StockExchangePanel.StockExchangeInfo targetInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
      return TradingCalcs.calcGoldCost(GameEngine.Instance.LocalWorldData, targetInfo.getFakeLevel(buildingType), buildingType);
    }

    public static int getResourceAmountAtTarget(int targetVillageID, System.Collections.SparseArray cachedExchanges, GameResource resource) {
      int buildingType = TradeMenuHelper.getBuildingFromResource(resource);
      StockExchangePanel.StockExchangeInfo targetInfo = (StockExchangePanel.StockExchangeInfo)cachedExchanges[targetVillageID];
      // Returns the stored level itself, the same value the price calculations take as input.
      return targetInfo.getFakeLevel(buildingType);
    }
  }
}
