/*
 * Fills the horizontal popularity menu and keeps its header figures current. populateMenu clears
 * the content and sets up the population and honour circles. It then builds one tile per
 * popularity factor through PopularityTile's factories, followed by one tile per active village
 * event, lays them out and can animate them in. Refresh separately recomputes popularity,
 * population change and honour per day from HappinessTracker objects and writes them into the
 * header controls.
 */
namespace Kingdoms
{
    using CommonTypes;
    using static Kingdoms.CustomSelfDrawPanel;
    using KingdomsUnity.Interface;
    using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
    using System;
    using System.Collections.Generic;
    using KingdomsUnity.GameWorld;
    using System.Globalization;

    internal class PopularityTileMenu : HorizontalTileMenu
    {
        public CircleTextOverlay popularity = new CircleTextOverlay();
        public CSDButton populationChange = new CSDButton();
        public CSDButton honourChange = new CSDButton();
        /// <summary>
        /// Lets callers reach the tax and rations tiles after populateMenu; each successful call
        /// replaces them.
        /// </summary>
        public PopularityTile RationsTile;
        public PopularityTile TaxTile;
        private List<MenuTile> popularityButtons;

        public PopularityTileMenu()
        {
        }

        public void populateMenu(bool revealEffect, CSDControl.CSD_ClickDelegate increaseTax, CSDControl.CSD_ClickDelegate decreaseTax, CSDControl.CSD_ClickDelegate increaseRations, CSDControl.CSD_ClickDelegate decreaseRations, CSDControl.CSD_ClickDelegate increaseAle, CSDControl.CSD_ClickDelegate decreaseAle, CSDControl.CSD_ClickDelegate viewOnMap, CSDControl.CSD_ClickDelegate viewCastle)
        {
            NumberFormatInfo nfi = GameEngine.NFI;

            // Clearing first means a repeat call rebuilds the whole menu instead of adding to it.
            base.MenuContent.clearControls();

            populationChange.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GameResourceImage(GameResource.IDLE_VILLAGERS));
            honourChange.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GameResourceImage(GameResource.HONOUR));
            this.addResource(populationChange);
            this.addResource(popularity);

            this.popularityButtons = new List<MenuTile>();

            VillageMap village = GameEngine.Instance.Village;
            // When the village is missing, the menu shows an alert, closes itself and returns
            // before any tile is built, leaving TaxTile and RationsTile as they were.
            if (village == null)
            {
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("ERRORCODE_VILLAGE_DATA_CACHE_DB_ERROR", "Village Data Cache Data Error"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }

            TaxTile = PopularityTile.TaxButton(increaseTax, decreaseTax);
            popularityButtons.Add(TaxTile);

            RationsTile = PopularityTile.RationsButton(increaseRations, decreaseRations);
            popularityButtons.Add(RationsTile);

            this.popularityButtons.Add(PopularityTile.AleButton(increaseAle, decreaseAle));

            this.popularityButtons.Add(PopularityTile.HousingButton());

            this.popularityButtons.Add(PopularityTile.PopularBuildingsButton());
            this.popularityButtons.Add(PopularityTile.UnpopularBuildingsButton());

            // i is the event's index in m_popEvents and becomes EffectButton's currentEventID,
            // which names help events by position.
            int i = 0;
            foreach (PopEventData popEvent in village.m_popEvents)
            {
              this.popularityButtons.Add(PopularityTile.EffectButton(popEvent, i, VillageMap.getCurrentServerTime(), viewCastle, viewOnMap));
              i++;
            }

            this.layoutTiles(this.popularityButtons);
            if (revealEffect)
                this.revealTiles(this.popularityButtons, true);
        }

        public void Refresh()
        {
            // Does nothing without a village, so the header keeps its previous text.
            if (GameEngine.Instance.Village != null)
            {
              HappinessTracker popularityTracker = new HappinessTracker();
              popularityTracker.Resource = GameResource.POPULARITY;
              popularityTracker.Update();
              popularity.Text = popularityTracker.GetString();
              // Zero counts as positive here and gets the confirm colour, whereas a tile's overlay
              // stays uncoloured at zero.
              if (popularityTracker.GetValue() >= 0f)
              {
                  this.popularity.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
              }
              else
              {
                  this.popularity.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
              }

              HappinessTracker populationChangeTracker = new HappinessTracker();
              populationChangeTracker.Resource = GameResource.POPULATION_CHANGE;
              populationChangeTracker.Update();

              HappinessTracker populationChangeTimeTracker = new HappinessTracker();
              populationChangeTimeTracker.Resource = GameResource.TIME;
              populationChangeTimeTracker.Update();
              populationChange.Text.Text = populationChangeTracker.GetString() + "\n\rin " + populationChangeTimeTracker.GetString();

              HappinessTracker honourMultTracker = new HappinessTracker();
              honourMultTracker.Resource = GameResource.HONOUR_MULTIPLIER;
              honourMultTracker.Update();
              // Honour per day is popularity times the honour multiplier, floored at zero:
              // popularity 20 at x1.5 gives 30, while popularity -10 gives 0.
              double honourToday = Math.Max(0, popularityTracker.GetValue() * honourMultTracker.GetValue());
              honourChange.Text.Text = VillageMap.createShortQuantityString(honourToday) + "\n\r " + CommonTypes.SK.Text("VillageMapPanel_Honour_Per_Day", "Honour per Day")  + " (x" + honourMultTracker.GetValue() + ")";
            }

        }
    }
}
