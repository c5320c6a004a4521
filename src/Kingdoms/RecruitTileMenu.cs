/*
 * Fills the recruitment menu with one RecruitButton per troop or unit type, plus a header of
 * resource displays. populateMenu exits with an alert when the village or castle is missing, then
 * shares one initialised Barracks across every button. A capital village gets the five troop types
 * and a gold and army capacity display. Any other village also gets captain, scout, merchant and
 * monk buttons, plus unit space, idle villagers and weapon stocks. updateResources later redraws
 * the displays and respaces the header without rebuilding tiles.
 */
namespace Kingdoms
{
    using AssetLoading;
    using CommonTypes;
    using static Kingdoms.CustomSelfDrawPanel;
    using KingdomsUnity.Interface;
    using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
    using System.Collections.Generic;

    internal class RecruitTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Created only for non-capital villages; a later population for a capital does not clear
        /// it.
        /// </summary>
        private TouchResourceDisplay weapons;
        private TouchResourceDisplay otherStuff;

        private List<MenuTile> recruitButtons;

        public RecruitTileMenu()
        {
        }

        public void populateMenu(bool revealEffect, CSDControl.CSD_ClickDelegate recruitUnitDelegate, CSDControl.CSD_ClickDelegate recruitTroopDelegate, CSDControl.CSD_ClickDelegate disbandDelegate)
        {
            this.clearTopRow();

            if (GameEngine.Instance.Village == null || GameEngine.Instance.Castle == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("Touch_VillageLoadError", "Error: Village has not finished loading"));
                return;
            }

            // One Barracks, initialised once, is shared by every RecruitButton built below.
            Barracks barracks = new Barracks();
            barracks.init();

            base.MenuContent.clearControls();

            this.clearTopRow();
            this.recruitButtons = new List<MenuTile>();
            
            TroopCount maxRecruitableTroops;
            if(InterfaceMgr.Instance.isSelectedVillageACapital())
            {
                maxRecruitableTroops = VillageMap.GetMaxRecruitableCapitalTroops();
                otherStuff = new TouchResourceDisplay(new GameResource[] { GameResource.GOLD, GameResource.ARMY_CAPACITY });
                this.addResource(otherStuff);
                otherStuff.ExtendOffScreen();
            }
            else
            {
                maxRecruitableTroops = VillageMap.GetMaxRecruitableTroops();
                otherStuff = new TouchResourceDisplay(new GameResource[] { GameResource.GOLD, GameResource.ARMY_CAPACITY, GameResource.UNIT_SPACE, GameResource.IDLE_VILLAGERS });
                this.addResource(otherStuff);
                otherStuff.ExtendOffScreen();
                weapons = new TouchResourceDisplay(new GameResource[] { GameResource.BOWS, GameResource.PIKES, GameResource.ARMOUR, GameResource.SWORDS, GameResource.CATAPULTS });
                this.addResource(weapons);
            }

            // The five troop types are added for every village in this order, which is the order
            // passed to layoutTiles.
            this.addRecruitButton((int)TroopType.WALK, barracks, GFXLibrary.UnitIllustration_Peasant, recruitTroopDelegate, disbandDelegate);
            this.addRecruitButton((int)TroopType.ARCHERS, barracks, GFXLibrary.UnitIllustration_Archer, recruitTroopDelegate, disbandDelegate);
            this.addRecruitButton((int)TroopType.SPEARS, barracks, GFXLibrary.UnitIllustration_Pikeman, recruitTroopDelegate, disbandDelegate);
            this.addRecruitButton((int)TroopType.SWORDSMEN, barracks, GFXLibrary.UnitIllustration_Swordsman, recruitTroopDelegate, disbandDelegate);
            this.addRecruitButton((int)TroopType.CATAPULT, barracks, GFXLibrary.UnitIllustration_Catapult, recruitTroopDelegate, disbandDelegate);
            if (!InterfaceMgr.Instance.isSelectedVillageACapital())
            {
                // The captain uses recruitTroopDelegate like the troops, while scout, merchant and
                // monk use recruitUnitDelegate.
                this.addRecruitButton((int)UnitType.CAPTAIN, barracks, GFXLibrary.UnitIllustration_Captain, recruitTroopDelegate, disbandDelegate);
                this.addRecruitButton((int)UnitType.SCOUT, barracks, GFXLibrary.UnitIllustration_Scout, recruitUnitDelegate, disbandDelegate);
                this.addRecruitButton((int)UnitType.MERCHANT, barracks, GFXLibrary.UnitIllustration_Merchant, recruitUnitDelegate, disbandDelegate);
                this.addRecruitButton((int)UnitType.MONK, barracks, GFXLibrary.UnitIllustration_Monk, recruitUnitDelegate, disbandDelegate);
            }

            this.layoutTiles(this.recruitButtons);
            if (revealEffect)
                this.revealTiles(this.recruitButtons, true);

            if (weapons != null)
            {
                weapons.ShowResources();
            }
            if (otherStuff != null)
            {
                otherStuff.ShowResources();
            }


            // adjustResourceSpacing runs last, after every resource display and the card button
            // have been added.
            AddCardButton(131076);
            this.adjustResourceSpacing();
        }

        /// <summary>
        /// Relies on recruitButtons having been created by populateMenu; every button gets the same
        /// barracks.
        /// </summary>
        private void addRecruitButton(int unit_id, Barracks barracks, BaseImage sprite, CSDControl.CSD_ClickDelegate recruitDelegate, CSDControl.CSD_ClickDelegate disbandDelegate)
        {
            RecruitButton recruitButton = new RecruitButton(unit_id, barracks, sprite, recruitDelegate, disbandDelegate);
            this.recruitButtons.Add(recruitButton);
        }

        /// <summary>
        /// The null checks cover a menu whose populateMenu returned early, and capital villages,
        /// which never create a weapons display.
        /// </summary>
        public void updateResources()
        {
            if (weapons != null)
            {
                weapons.ShowResources();
            }
            if (otherStuff != null)
            {
                otherStuff.ShowResources();
            }

            this.adjustResourceSpacing();
        }
    }
}
