/*
 * Sends merchants carrying one resource from a source village to a target village. EnterState only
 * requests stock exchange data for the target. The data callback caches the returned levels by
 * village ID, sets a starting merchant count and then builds the popup. The popup's increase and
 * decrease callbacks move numToSend within the free trader count and refresh the layout. Go sends
 * the carried amount, plays a resource sound and returns to the world view. update, increase and
 * decrease read the target's cached entry, which is why showPopup runs only after the callback has
 * filled the cache.
 */
using System;

using UnityEngine;

using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.TouchUIComponents;
using static Kingdoms.StockExchangePanel;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_SendMerchantTransfer : ScreenState
	{
		/// <summary>
		/// Merchants chosen in the popup, kept between 0 and the free trader count by increase and
		/// decrease.
		/// </summary>
		private int numToSend;
		/// <summary>
		/// Set only in the data callback, from the stock on hand and the total trader count.
		/// </summary>
		private int maxMerchants;
		private int from, to;
		/// <summary>
		/// Resource being sent; starts as wood and selects both the carry capacity and the sound.
		/// </summary>
		private int currentResource = Kingdoms.ResourceTypes.WOOD;
		/// <summary>
		/// Amount one merchant carries: 50 until update replaces it with the world's level for the
		/// resource, adjusted by the player's cards.
		/// </summary>
		private int carryCapacity = 50;
		private MerchantPopupLayout layout;
		private CSDButton goButton;
		/// <summary>
		/// Starts at MinValue, so the first Go tap always passes the three-second throttle.
		/// </summary>
		private DateTime lastTradeTime = DateTime.MinValue;
		/// <summary>
		/// Holds a StockExchangeInfo per village ID, filled by getStockExchangeDataCallback;
		/// readers cast the entry for the target village.
		/// </summary>
		private SparseArray cachedExchanges = new SparseArray();

		public ScreenState_SendMerchantTransfer(int sourceVillageID, int targetVillageID)
		{
			from = sourceVillageID;
			to = targetVillageID;
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = true;
			ignoreDXInput = true;
			// Set before the request, so the response reaches getStockExchangeDataCallback, which
			// builds the popup.
			Kingdoms.RemoteServices.Instance.set_GetStockExchangeData_UserCallBack(getStockExchangeDataCallback);
			Kingdoms.RemoteServices.Instance.GetStockExchangeData(to, true);
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			ignoreDXInput = false;
			panel.popupBgd.Visible = false;
		}

		private void showPopup()
		{
			// The layout gets decrease and increase as its stepper callbacks; goButton is stored
			// so they can enable it.
			layout = new MerchantPopupLayout(from, to, decrease, increase, currentResource, TradeMode.TRANSFER);
			TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, true);
			goButton = popup.AddButton(sendMerchants, SK.Text("ScoutPopup_Go", "Go"));
			update();
		}
		
		private void update()
		{
			// Guards the index into traderCarryingLevels against a negative resource type.
			if (currentResource >= 0)
            {
                carryCapacity = GameEngine.Instance.LocalWorldData.traderCarryingLevels[currentResource];
                carryCapacity = CommonTypes.CardTypes.adjustTraderCarryLevels(GameEngine.Instance.cardsManager.UserCardData, carryCapacity);
            }
			int amountPosessed = getCarryingAmount();

			StockExchangeInfo destData = (StockExchangeInfo)cachedExchanges[to];
			layout.updateValues(TradeMode.TRANSFER, from, to, numToSend, currentResource, amountPosessed, destData);
		}

		private bool isMerchantPartiallyFull()
		{
			int amountHere = getAmountHere();
			// True when the merchants' total capacity exceeds the stock here, e.g. 3 × 50 = 150
			// against 120 in stock.
			return (numToSend * carryCapacity) > amountHere;
		}

		private int getAmountAtDestination()
		{
			StockExchangeInfo data = (StockExchangeInfo)cachedExchanges[to];
			return data.getFakeLevel(currentResource);
		}

		private int getAmountHere()
		{
			GameResource res = Kingdoms.VillageMap.getResourceProducedByBuildingType(currentResource);

			ResourceTracker tracker = ResourceTracker.Create(res);
			tracker.Update();

			// The cast truncates the tracker's value to a whole number.
			int currentQuantity = (int)tracker.GetValue();

			return currentQuantity;
		}

		private int getCarryingAmount()
		{
			int amountHere = getAmountHere();
			// Never more than is stored: 3 merchants of 50 with 120 in stock carry 120, and with
			// 200 in stock they carry 150.
			int capacity = System.Math.Min(numToSend * carryCapacity, amountHere);
			return capacity;
		}
		
		public void increase()
		{
			// Adds one, capped by the village's free traders.
			numToSend = Math.Min(numToSend += 1, Kingdoms.GameEngine.Instance.Village.numFreeTraders());

			// For a capital target the count steps back when the merchants would not be filled:
			// with 120 in stock and 50 per merchant, going from 2 to 3 returns to 2.
			if (isMerchantPartiallyFull() && Kingdoms.GameEngine.Instance.World.isCapital(to))
				numToSend--;
			
			StockExchangeInfo destData = (StockExchangeInfo)cachedExchanges[to];
			layout.updateValues(TradeMode.TRANSFER, from, to, numToSend, currentResource, getCarryingAmount(), destData);
			// Go stays enabled only while at least one merchant is chosen.
			goButton.Enabled = (numToSend > 0);
		}
		
		public void decrease()
		{
			// Floors the count at zero.
			numToSend = Math.Max(numToSend -= 1, 0);
			StockExchangeInfo destData = (StockExchangeInfo)cachedExchanges[to];
			layout.updateValues(TradeMode.TRANSFER, from, to, numToSend, currentResource, getCarryingAmount(), destData);

			goButton.Enabled = (numToSend > 0);
		}
		
		private void sendMerchants()
		{
			sendClick();
		}
		
		private void sendClick()
		{
			DateTime now = DateTime.Now;
			// Ignores taps within three seconds of the last accepted one, so a double tap does not
			// send twice.
			if ((now - lastTradeTime).TotalSeconds < 3)
				return;
			
			lastTradeTime = now;

			VillageMap village = GameEngine.Instance.Village;
			if (village != null)
			{
				// Sends the capped carrying amount, not merchants × capacity.
				village.sendResources(to, currentResource, getCarryingAmount());
				
				string sfx = string.Empty;
				// Picks the sound name that goes with the resource type.
				switch (currentResource)
				{
					case Kingdoms.ResourceTypes.WOOD   : sfx = "MarketResource_Wood";      break;
					case Kingdoms.ResourceTypes.STONE  : sfx = "MarketResource_Stone";     break;
					case Kingdoms.ResourceTypes.IRON   : sfx = "MarketResource_Iron";      break;
					case Kingdoms.ResourceTypes.PITCH  : sfx = "MarketResource_Pitch";     break;
					case Kingdoms.ResourceTypes.APPLES : sfx = "MarketResource_Apples";    break;
					case Kingdoms.ResourceTypes.BREAD  : sfx = "MarketResource_Bread";     break;
					case Kingdoms.ResourceTypes.MEAT   : sfx = "MarketResource_Meat";      break;
					case Kingdoms.ResourceTypes.CHEESE : sfx = "MarketResource_Cheese";    break;
					case Kingdoms.ResourceTypes.VEG    : sfx = "MarketResource_Veg";       break;
					case Kingdoms.ResourceTypes.FISH   : sfx = "MarketResource_Fish";      break;
	                case Kingdoms.ResourceTypes.ALE    : sfx = "MarketResource_Ale";       break;
					case Kingdoms.ResourceTypes.BOWS   : sfx = "MarketResource_Bows";      break;
					case Kingdoms.ResourceTypes.PIKES  : sfx = "MarketResource_Pikes";     break;
					case Kingdoms.ResourceTypes.SWORDS : sfx = "MarketResource_Swords";    break;
					case Kingdoms.ResourceTypes.ARMOUR : sfx = "MarketResource_Armour";    break;
					case Kingdoms.ResourceTypes.CATAPULTS : sfx = "MarketResource_Catapults";   break;
					case Kingdoms.ResourceTypes.VENISON : sfx = "MarketResource_Venison";   break;
					case Kingdoms.ResourceTypes.FURNITURE : sfx = "MarketResource_Furniture";   break;
					case Kingdoms.ResourceTypes.METALWARE : sfx = "MarketResource_Metalware";   break;
					case Kingdoms.ResourceTypes.CLOTHES : sfx = "MarketResource_Clothes";   break;
					case Kingdoms.ResourceTypes.WINE : sfx = "MarketResource_Wine";   break;
					case Kingdoms.ResourceTypes.SALT : sfx = "MarketResource_Salt";   break;
					case Kingdoms.ResourceTypes.SPICES : sfx = "MarketResource_Spices";   break;
					case Kingdoms.ResourceTypes.SILK : sfx = "MarketResource_Salt";   break;
				}

				Kingdoms.Sound.playDelayedInterfaceSound(sfx, 100);
			}

			InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_MerchantsDispatched", "Merchants dispatched"));
			// Returns to the normal world view after the alert.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}
		
		public void getStockExchangeDataCallback(CommonTypes.GetStockExchangeData_ReturnType returnData)
        {
            if (returnData.Success)
            {
				// Entry for the village the response describes, stamped with the current time.
				StockExchangeInfo ourVillageData = new StockExchangeInfo();
				ourVillageData.lastTime					= DateTime.Now;
				ourVillageData.villageID 				= returnData.villageID;
				ourVillageData.woodLevel 				= returnData.woodLevel;
				ourVillageData.stoneLevel 				= returnData.stoneLevel;
				ourVillageData.ironLevel 				= returnData.ironLevel;
				ourVillageData.pitchLevel 				= returnData.pitchLevel;
				ourVillageData.aleLevel 				= returnData.aleLevel;
				ourVillageData.applesLevel 				= returnData.applesLevel;
				ourVillageData.breadLevel 				= returnData.breadLevel;
				ourVillageData.meatLevel 				= returnData.meatLevel;
				ourVillageData.cheeseLevel 				= returnData.cheeseLevel;
				ourVillageData.vegLevel 				= returnData.vegLevel;
				ourVillageData.fishLevel 				= returnData.fishLevel;
				ourVillageData.bowsLevel 				= returnData.bowsLevel;
				ourVillageData.pikesLevel 				= returnData.pikesLevel;
				ourVillageData.swordsLevel 				= returnData.swordsLevel;
				ourVillageData.armourLevel 				= returnData.armourLevel;
				ourVillageData.catapultsLevel 			= returnData.catapultsLevel;
				ourVillageData.furnitureLevel 			= returnData.furnitureLevel;
				ourVillageData.clothesLevel 			= returnData.clothesLevel;
				ourVillageData.saltLevel 				= returnData.saltLevel;
				ourVillageData.venisonLevel 			= returnData.venisonLevel;
				ourVillageData.silkLevel 				= returnData.silkLevel;
				ourVillageData.spicesLevel 				= returnData.spicesLevel;
				ourVillageData.metalwareLevel 			= returnData.metalwareLevel;
				ourVillageData.wineLevel 				= returnData.wineLevel;

				// Stored under the returned village ID, replacing any earlier entry.
				cachedExchanges[returnData.villageID] = ourVillageData;

                // Other villages in the response are cached as well, with lastTime set one minute
                // ahead of now.
                if (returnData.otherVillages != null)
				{
					foreach (CommonTypes.GetStockExchangeData_ReturnType otherData in returnData.otherVillages)
					{
						StockExchangeInfo info = new StockExchangeInfo();
						info.lastTime				= DateTime.Now.AddMinutes(1);
						info.villageID 				= otherData.villageID;
						info.woodLevel 				= otherData.woodLevel;
						info.stoneLevel 			= otherData.stoneLevel;
						info.ironLevel 				= otherData.ironLevel;
						info.pitchLevel 			= otherData.pitchLevel;
						info.aleLevel 				= otherData.aleLevel;
						info.applesLevel 			= otherData.applesLevel;
						info.breadLevel 			= otherData.breadLevel;
						info.meatLevel 				= otherData.meatLevel;
						info.cheeseLevel 			= otherData.cheeseLevel;
						info.vegLevel 				= otherData.vegLevel;
						info.fishLevel 				= otherData.fishLevel;
						info.bowsLevel 				= otherData.bowsLevel;
						info.pikesLevel 			= otherData.pikesLevel;
						info.swordsLevel 			= otherData.swordsLevel;
						info.armourLevel 			= otherData.armourLevel;
						info.catapultsLevel 		= otherData.catapultsLevel;
						info.furnitureLevel 		= otherData.furnitureLevel;
						info.clothesLevel 			= otherData.clothesLevel;
						info.saltLevel 				= otherData.saltLevel;
						info.venisonLevel 			= otherData.venisonLevel;
						info.silkLevel 				= otherData.silkLevel;
						info.spicesLevel 			= otherData.spicesLevel;
						info.metalwareLevel 		= otherData.metalwareLevel;
						info.wineLevel 				= otherData.wineLevel;

						cachedExchanges[otherData.villageID] = info;
					}
				}
                
				// The starting counts need the local village's stock and traders; without it the
				// player is told to wait and sent back to the world view.
				if (GameEngine.Instance.Village != null)
				{
					int amountHere = getAmountHere();
					// Integer division using carryCapacity before update refreshes it, so 50 on
					// first entry: 120 in stock gives 2 merchants' worth.
					int inventoryMerchantsCanCarry = (amountHere / carryCapacity);
					maxMerchants = System.Math.Min(inventoryMerchantsCanCarry, GameEngine.Instance.Village.numTraders());
					// Starts at one merchant, or zero when none are free.
					numToSend = System.Math.Min(1, GameEngine.Instance.Village.numFreeTraders());
					// E.g. with 30 in stock, 30 / 50 = 0 merchants' worth, so a starting count of
					// 1 exceeds the maximum and the village's trader numbers are refreshed.
					if(numToSend > maxMerchants)
					{
						GameEngine.Instance.Village.refreshTraderNumbers();
					}
					showPopup();
				}
				else
				{
					InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VillageStillLoading","Still loading village, please wait..."));
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
				}
            }
            else
            {
                // On failure the server's error code is appended to the alert and the menu is
                // left.
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorDownloadingExchangeInfo","Error downloading exchange info") + " " + returnData.m_errorCode);
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
		}
	}
}
