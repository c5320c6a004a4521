/*
 * Builds the scouting popup: a title, a description picked by whether the target is a resource
 * stash and whether that stash has a resource, a journey indicator, and a centred row made of a
 * minus button, a scout count circle, an optional stash resource circle and a plus button. The
 * constructor lays the controls out once. The caller's decrease and increase delegates run on the
 * buttons, and the caller must then call updateValues so the travel time, the scout count and the
 * amount to take are recomputed for the new number of scouts.
 */
using System;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.World;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class ScoutingPopupLayout : CSDControl
	{
		private CSDLabel title;
		private CSDLabel label;
		private CSDLabel debugtext;
		private TouchResourceCircle count;
	    private CSDButton resources = new CSDButton();
        private JourneyIndicator journey;

		/// <summary>
		/// Controls are stacked top to bottom, each placed at the previous control's
		/// Rectangle.Bottom plus padding, so the order of these blocks sets the layout. Each
		/// label's Text is set before its Height is read from TextSize.
		/// </summary>
		public ScoutingPopupLayout (int from, int to, CSD_ClickDelegate decrease, CSD_ClickDelegate increase){
			title = CSDLabel.ButtonText();
			title.Color = AssetLoader.styleManager.DarkTextColor();
			title.Alignment = CSD_Text_Alignment.TOP_LEFT;
			title.Width = InterfaceMgr.minButtonSize.Width * 7;
			title.Text = SK.Text("GENERIC_Scouts", "Scouts");
			title.Height = title.TextSize.Height;
			this.addControl(title);
			
			label = CSDLabel.LabelText();
			label.Color = AssetLoader.styleManager.DarkTextColor();
			label.Alignment = CSD_Text_Alignment.TOP_LEFT;
			label.Width = InterfaceMgr.minButtonSize.Width * 7;
			label.Text = getDescription(to);
			label.Height = label.TextSize.Height;
			label.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
			this.addControl(label);
 
            // the distance calculator
            journey = new JourneyIndicator(from, to, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6);
			journey.Position = new Point(0, label.Rectangle.Bottom + InterfaceMgr.padding);
			this.addControl(journey);

            // scoutcount indicator
            var counterBlob = new CSDControl();

            var minusButton = new TouchSmallButton(GFXLibrary.TouchMinus, SK.Text("GENERIC_Remove", "Remove"));
            minusButton.setClickDelegate(decrease);
            minusButton.Position = new Point(0, 0);
            counterBlob.addControl(minusButton);
            // counterBlob's Width grows after each child is added, and the next child goes at that
            // width plus padding. For example, a minus button ending at 40 puts the count circle
            // at 40 + padding.
            counterBlob.Width = minusButton.Rectangle.Right;

			count = new TouchResourceCircle(GameResource.IDLE_SCOUTS);
			// updateValues later replaces this text with the number of scouts to send.
			count.ShowCustom("xx", AssetLoader.styleManager.DarkTextColor());
            count.Position = new Point(counterBlob.Width + InterfaceMgr.padding, 0);
            counterBlob.addControl(count);
            counterBlob.Width = count.Rectangle.Right;

            // amount available to take
		    var stash = getResourceInStash(to);
            // The resource circle is added to the row only when the stash yields a resource.
            // Otherwise the resources field holds a button that is never added.
            if (stash != GameResource.NONE)
            {
                resources.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width*3, GFXLibrary.GameResourceImage(stash));
                resources.Position = new Point(counterBlob.Width + InterfaceMgr.padding, 0);
                counterBlob.addControl(resources);
                counterBlob.Width = resources.Rectangle.Right;
            }

			var plusButton = new TouchSmallButton(GFXLibrary.TouchPlus, SK.Text("MailScreen_Add", "Add"));
			plusButton.setClickDelegate(increase);
            plusButton.Position = new Point(counterBlob.Width + InterfaceMgr.padding, 0);
			counterBlob.addControl(plusButton);
            counterBlob.Width = plusButton.Rectangle.Right;

		    counterBlob.Height = plusButton.Rectangle.Bottom;
		    
            // Centred under the journey: with a journey width of 300 and a row width of 200, x =
            // 150 - 100 = 50. There is a double padding gap below the journey.
            counterBlob.Position = new Point(journey.Width/2 - counterBlob.Width/2, journey.Rectangle.Bottom + InterfaceMgr.padding + InterfaceMgr.padding);
		    this.addControl(counterBlob);

            debugtext = CSDLabel.BodyText();
			debugtext.Width = journey.Width;
			debugtext.Position = new Point(0, count.Rectangle.Bottom + InterfaceMgr.padding);
			debugtext.Height = debugtext.TextSize.Height;
			// The popup spans the journey's width and ends at the bottom of the counter row.
			this.Size = new Size(journey.Rectangle.Right, counterBlob.Rectangle.Bottom);
		}

		/// <summary>
		/// Picks one of three texts: a target that is not a stash gets the scouting text, a stash
		/// whose resource is NONE gets the unexplored text, and any other stash gets the gather
		/// text.
		/// </summary>
		private string getDescription(int to) {

			string returnMe = string.Empty;
            int special = GameEngine.Instance.World.getSpecial(to);
			if (SpecialVillageTypes.IS_RESOURCE_STASH(special)) {
			    GameResource grs = getResourceInStash(to);
			    if (grs == GameResource.NONE)  { returnMe += SK.Text("Touch_UnopenedStashInfo", "This stash has not yet been explored. If you are the first to reach it, you will receive an honour bonus, as well as the resources it contains."); }
                else { returnMe += SK.Text("Touch_OpenedStashInfo", "Gather resources from this stash and return them to your village."); }
			}
			else {
				returnMe += SK.Text("Touch_ScoutCastleInfo", "Reveals the defences at this location.");
			}

			return returnMe;
		}

		/// <summary>
		/// Travel time is distance × ScoutsMoveSpeed × gamePlaySpeed × the ScoutTimes factor at the
		/// user's horsemanship level. It is then passed through the island adjustment and
		/// multiplied by the card scout speed. For example, 10 × 2 × 1 × 0.5 = 10, and a card
		/// factor of 0.9 gives 9.
		/// </summary>
		public void updateValues (int from, int to, int numToSend) {
			 double distance = GameEngine.Instance.World.getDistance(from, to);
			
			// make the usual calculations
            var worldData = GameEngine.Instance.LocalWorldData;
            double travelTimeFloat = distance * worldData.ScoutsMoveSpeed * worldData.gamePlaySpeed * ResearchData.ScoutTimes[GameEngine.Instance.World.UserResearchData.Research_Horsemanship];
			travelTimeFloat = GameEngine.Instance.World.adjustIfIslandTravel(travelTimeFloat, from, to);
			travelTimeFloat *= CardTypes.getScoutSpeed(GameEngine.Instance.cardsManager.UserCardData);
			
			journey.SetTime(travelTimeFloat);
			// The time is truncated to whole units for the display string.
			string timeString = VillageMap.createBuildTimeString((int)travelTimeFloat);
			
			this.debugtext.Text = from +" => "+ to+"\n\r";
			this.debugtext.Text += "distance: "+ (int)distance +" time: "+ timeString+"\n\r";

		    var totalToTake = getAmountInStash(to);
		    var buildingCarryCapacity = getCarryAmount(to);

            // The take amount is capped by what the stash holds. For example, a carry of 50 with 3
            // scouts gives 150, so a stash of 120 shows "120/120".
            var toTake = Math.Min((buildingCarryCapacity * numToSend), totalToTake);
			this.debugtext.Text += "Taking: "+toTake+"/"+totalToTake;
			
			count.ShowCustom(numToSend.ToString(), AssetLoader.styleManager.DarkTextColor());
            if (resources != null)
                resources.Text.Text = toTake + "/" + totalToTake;
		}

	    /// <summary>
	    /// Returns 0 when the world has no special village data for this id.
	    /// </summary>
	    private int getAmountInStash(int villageID) {
	        int returnMe = 0;
	        var vData = GameEngine.Instance.World.getSpecialVillageData(villageID, false);
	        if (vData != null) {
	            returnMe = vData.resourceLevel;
	        }

	        return returnMe;
	    }

	    /// <summary>
	    /// The special type minus 100 is treated as a building type and mapped to the resource that
	    /// building produces. NONE means the target gives no resource.
	    /// </summary>
	    private GameResource getResourceInStash(int villageID) {
	        var type = GameEngine.Instance.World.getSpecial(villageID);
	        var bType = type - 100;

            return VillageMap.getResourceProducedByBuildingType(bType);
	    }
	    
	    /// <summary>
	    /// Starts from the world's ScoutResourceCarryLevel and applies the card foraging
	    /// adjustment. It then multiplies by the foraging research table entry at the user's level
	    /// and halves the result with integer division. For example, 20 × 3 / 2 = 30, and for the
	    /// listed building values a further division by 10 gives 3.
	    /// </summary>
	    private int getCarryAmount(int villageID) {
	        var type = GameEngine.Instance.World.getSpecial(villageID);
	        int carryLevel = GameEngine.Instance.LocalWorldData.ScoutResourceCarryLevel;

	        int currentForagingLevel = GameEngine.Instance.World.UserResearchData.Research_Foraging;
            carryLevel = CardTypes.adjustForagingLevel(GameEngine.Instance.cardsManager.UserCardData, carryLevel);
	        carryLevel = (carryLevel * ResearchData.foragingResearch[currentForagingLevel]) / 2;

	        // Same 100 offset as getResourceInStash, so both methods switch on the same building
	        // value.
	        var bLevel = type - 100;
	        switch (bLevel) {
	            case 19:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 28:
                case 29:
                case 30:
	            case 31:
	            case 32:
	            case 33:
	                carryLevel /= 10;	// nasty hack to make it compatible with historical data
	                break;
	        }

	        return carryLevel;
	    }

	}
}
