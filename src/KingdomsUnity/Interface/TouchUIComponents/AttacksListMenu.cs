/*
 * Builds a touch side menu that lists armies, scouts, reinforcements, monks and merchants
 * travelling to or from the user's villages. PopulateMenu creates the four filter buttons, each
 * wired to a Populate method, and then fills the list for the requested filter. Each Populate
 * method clears the content, sets a title and lists incoming entries before outgoing ones; the
 * four button-backed ones also move the highlight to their own button. The get methods copy a
 * world SparseArray into a List, sort it with a shared comparer and split it by direction using
 * isUserVillage checks. Each row stores an id in DataL, which the click callbacks read back from
 * the clicked control to open a map or dismissal screen.
 */
using System;
using System.Collections.Generic;
using CSD = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList;
using KingdomsUnity.Interface.Screens.ScreenStates.World;
using KingdomsUnity.Interface.Screens;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    class AttacksListMenu : TouchSideMenu
    {
        /// <summary>
        /// These buttons are created by PopulateMenu. Every Populate method except PopulateAttacks
        /// sets their Highlighted flag, so PopulateMenu must run before any of those is called
        /// directly.
        /// </summary>
        TouchSmallButton scoutButton;
        TouchSmallButton monkButton;
        TouchSmallButton merchantButton;
        TouchSmallButton reinforcementButton;
        /// <summary>
        /// The comparers are fields, so every query reuses one instance; armyComparer orders
        /// armies, scouts and reinforcements alike.
        /// </summary>
        VillageReinforcementsPanel2.ArmyComparer armyComparer = new VillageReinforcementsPanel2.ArmyComparer();
        AllArmiesPanel2.MonkComparer monkComparer = new AllArmiesPanel2.MonkComparer();
        AllArmiesPanel2.MerchantComparer merchantComparer = new AllArmiesPanel2.MerchantComparer();

        /// <summary>
        /// Chooses which half of a query a get method returns. Each Populate method queries
        /// INCOMING first and OUTGOING second, so incoming rows appear at the top.
        /// </summary>
        private enum DirectionFilter
        {
            INCOMING,
            OUTGOING
        }

        /// <summary>
        /// This is the starting list for PopulateMenu. ARMIES has no case of its own and, like ALL,
        /// falls to the default branch, which shows PopulateAttacks.
        /// </summary>
        public enum UnitsFilter
        {
            ALL,
            SCOUTS,
            ARMIES,
            REINFORCEMENTS,
            MERCHANTS,
            MONKS
        }

        public AttacksListMenu()
        {
         
        }

        #region Data Retrieval
        /// <summary>
        /// Returns non-scout armies, in comparer order, that match the direction. An army whose
        /// start or home village belongs to the user counts only as outgoing, because the incoming
        /// test sits in the else branch. Example: home is a user village and target is another user
        /// village, so the army is listed for OUTGOING and never for INCOMING.
        /// </summary>
        private List<WorldMap.LocalArmyData> getArmies(DirectionFilter direction)
        {
            List<WorldMap.LocalArmyData> openArmies = new List<WorldMap.LocalArmyData>();
            // The entries are copied into a List so List.Sort can order them. The list is rebuilt
            // on every call, so each query reflects the world state at the moment of the call.
            SparseArray armyArray = GameEngine.Instance.World.getArmyArray();
            foreach (WorldMap.LocalArmyData armyObj in armyArray)
            {
                openArmies.Add(armyObj);
            }

            openArmies.Sort(armyComparer);

            List<WorldMap.LocalArmyData> sortedList = new List<WorldMap.LocalArmyData>();
            foreach (var army in openArmies)
            {
                if (!army.isScouts())
                {
                    // An army with attackType 21 whose server end time has already passed is
                    // dropped from both directions.
                    if (army.attackType == 21 && army.serverEndTime < VillageMap.getCurrentServerTime()) { continue; }
                    //Other army is travelling to or from our village
                    if (GameEngine.Instance.World.isUserVillage(army.travelFromVillageID) || GameEngine.Instance.World.isUserVillage(army.homeVillageID))
                    {
                        if (direction == DirectionFilter.OUTGOING)
                        {
                            sortedList.Add(army);
                        }
                        //Other army is attacking our village
                    }
                    else if (GameEngine.Instance.World.isUserVillage(army.targetVillageID) && direction == DirectionFilter.INCOMING)
                    {
                        sortedList.Add(army);
                    }
                }
            }
            return sortedList;
        }

        /// <summary>
        /// Uses the same direction split as getArmies but keeps only scouts and has no expiry
        /// check. An incoming scout is listed only when its lootType is negative.
        /// </summary>
        private List<WorldMap.LocalArmyData> getScouts(DirectionFilter direction)
        {
            List<WorldMap.LocalArmyData> openArmies = new List<WorldMap.LocalArmyData>();
            SparseArray armyArray = GameEngine.Instance.World.getArmyArray();
            foreach (WorldMap.LocalArmyData armyObj in armyArray)
            {
                openArmies.Add(armyObj);
            }

            openArmies.Sort(armyComparer);

            List<WorldMap.LocalArmyData> sortedList = new List<WorldMap.LocalArmyData>();
            foreach (var army in openArmies)
            {
                if (army.isScouts())
                {
                    //Other army is travelling to or from our village
                    if (GameEngine.Instance.World.isUserVillage(army.travelFromVillageID) || GameEngine.Instance.World.isUserVillage(army.homeVillageID))
                    {
                        if (direction == DirectionFilter.OUTGOING)
                        {
                            sortedList.Add(army);
                        }
                        //Other army is attacking our village
                    }
                    else if (GameEngine.Instance.World.isUserVillage(army.targetVillageID) && army.lootType < 0 && direction == DirectionFilter.INCOMING)
                    {
                        sortedList.Add(army);
                    }
                }
            }
            return sortedList;
        }

        /// <summary>
        /// Reads the separate reinforcements array and applies getArmies' rules without the scout
        /// filter, including dropping expired attackType 21 entries.
        /// </summary>
        private List<WorldMap.LocalArmyData> getReinforcements(DirectionFilter direction)
        {
            List<WorldMap.LocalArmyData> openArmies = new List<WorldMap.LocalArmyData>();
            SparseArray armyArray = GameEngine.Instance.World.getReinforcementsArray();
            foreach (WorldMap.LocalArmyData armyObj in armyArray)
            {
                openArmies.Add(armyObj);
            }

            openArmies.Sort(armyComparer);

            List<WorldMap.LocalArmyData> sortedList = new List<WorldMap.LocalArmyData>();
            foreach (var army in openArmies)
            {
                if (army.attackType == 21 && army.serverEndTime < VillageMap.getCurrentServerTime()) { continue; }
                //Other army is travelling to or from our village
                if (GameEngine.Instance.World.isUserVillage(army.travelFromVillageID) || GameEngine.Instance.World.isUserVillage(army.homeVillageID))
                {
                    if (direction == DirectionFilter.OUTGOING)
                    {
                        sortedList.Add(army);
                    }
                    //Other army is attacking our village
                }
                else if (GameEngine.Instance.World.isUserVillage(army.targetVillageID) && direction == DirectionFilter.INCOMING)
                {
                    sortedList.Add(army);
                }
            }
            return sortedList;
        }

        /// <summary>
        /// Keeps people with personType 4, a positive state and parentPerson below zero, then
        /// splits them by direction. Outgoing needs a user home village. Incoming needs a user
        /// target village that is not a capital. Both need more than one second left on the server
        /// clock.
        /// </summary>
        private List<WorldMap.LocalPerson> getMonks(DirectionFilter direction)
        {
            List<WorldMap.LocalPerson> openPeople = new List<WorldMap.LocalPerson>();
            SparseArray peopleArray = GameEngine.Instance.World.getPeopleArray();
            foreach (WorldMap.LocalPerson personObj in peopleArray)
            {
                openPeople.Add(personObj);
            }

            openPeople.Sort(monkComparer);

            List<WorldMap.LocalPerson> sortedList2 = new List<WorldMap.LocalPerson>();
            foreach (var p in openPeople)
            {
                if (p.person.personType != 4 || p.person.state <= 0 || p.parentPerson >= 0)
                {
                    continue;
                }

                if (GameEngine.Instance.World.isUserVillage(p.person.homeVillageID))
                {
                    // TotalSeconds > 1 leaves out a monk arriving within the next second or
                    // already arrived. Example: serverEndTime 0.5 s after now gives a difference
                    // of 0.5, so the monk is skipped.
                    if ((p.serverEndTime - VillageMap.getCurrentServerTime()).TotalSeconds > 1 && direction == DirectionFilter.OUTGOING)
                    {
                        sortedList2.Add(p);
                    }
                }
                else if (GameEngine.Instance.World.isUserVillage(p.person.targetVillageID) && !GameEngine.Instance.World.isCapital(p.person.targetVillageID))
                {
                    if ((p.serverEndTime - VillageMap.getCurrentServerTime()).TotalSeconds > 1 && direction == DirectionFilter.INCOMING)
                    {
                        sortedList2.Add(p);
                    }
                }
            }
            return sortedList2;
        }

        /// <summary>
        /// Traders in state 0 are skipped. Outgoing traders need a user home village. Incoming
        /// traders need a user target village that is not a capital and a traderState of 1, 3 or 5.
        /// </summary>
        private List<WorldMap.LocalTrader> getMerchants(DirectionFilter direction)
        {
            List<WorldMap.LocalTrader> openTraders = new List<WorldMap.LocalTrader>();
            SparseArray traderArray = GameEngine.Instance.World.getTraderArray();

            openTraders.Clear();
            foreach (WorldMap.LocalTrader traderObj in traderArray)
            {
                openTraders.Add(traderObj);
            }
            openTraders.Sort(merchantComparer);

            List<WorldMap.LocalTrader> sortedList3 = new List<WorldMap.LocalTrader>();

            foreach (var trader in openTraders)
            {
                if (trader.trader.traderState == 0) { continue; }
                if (GameEngine.Instance.World.isUserVillage(trader.trader.homeVillageID))
                {
                    if (direction == DirectionFilter.OUTGOING)
                    {
                        sortedList3.Add(trader);
                    }
                }
                else if (GameEngine.Instance.World.isUserVillage(trader.trader.targetVillageID) && !GameEngine.Instance.World.isCapital(trader.trader.targetVillageID))
                {
                    // A trader heading to a user village in any other state, such as 2 or 4, lands
                    // in neither direction.
                    if (trader.trader.traderState == 0 ||
                        trader.trader.traderState == 1 ||
                        trader.trader.traderState == 3 ||
                        trader.trader.traderState == 5)
                    {
                        if (direction == DirectionFilter.INCOMING)
                        {
                            sortedList3.Add(trader);
                        }
                    }
                }
            }

            return sortedList3;
        }
        #endregion

        /// <summary>
        /// Each call recreates the four filter buttons and then fills the list for filter. With no
        /// argument, the scouts list is shown.
        /// </summary>
        public void PopulateMenu(UnitsFilter filter = UnitsFilter.SCOUTS)
        {
            ClearOptions();
            scoutButton = addOption(GFXLibrary.VillageTabBar_6_Normal, PopulateScouts);
            monkButton = addOption(GFXLibrary.MonkIcon, PopulateMonks);
            merchantButton = addOption(GFXLibrary.MerchantIcon, PopulateMerchants);
            reinforcementButton = addOption(GFXLibrary.TouchCardCategory_Army, PopulateReinforcements);

            switch (filter)
            {
                case UnitsFilter.SCOUTS:
                    PopulateScouts();
                    break;
                case UnitsFilter.MERCHANTS:
                    PopulateMerchants();
                    break;
                case UnitsFilter.MONKS:
                    PopulateMonks();
                    break;
                case UnitsFilter.REINFORCEMENTS:
                    PopulateReinforcements();
                    break;
                case UnitsFilter.ALL:
                default:
                    PopulateAttacks();
                    break;
            }
        }

        /// <summary>
        /// Lists all non-scout armies under the Attacks title, incoming first and then outgoing. It
        /// leaves the button highlights unchanged and no button is wired to it. It is reached only
        /// through PopulateMenu with ALL, ARMIES or an unlisted filter value.
        /// </summary>
        public void PopulateAttacks()
        {
            ClearContent();
            SetTitle(SK.Text("AllArmiesPanel_Attacks", "Attacks"));

            List<WorldMap.LocalArmyData> armies = getArmies(DirectionFilter.INCOMING);
            foreach (var armyData in armies)
            {
                addArmy(armyData);
            }

            armies = getArmies(DirectionFilter.OUTGOING);
            foreach (var armyData in armies)
            {
                addArmy(armyData);
            }
        }

        public void PopulateScouts()
        {
            ClearContent();
            // After each button-backed Populate call, exactly one filter button is highlighted and
            // the other three are turned off.
            scoutButton.Highlighted = true;
            monkButton.Highlighted = false;
            merchantButton.Highlighted = false;
            reinforcementButton.Highlighted = false;
            SetTitle(SK.Text("AllArmiesPanel_Scouts", "Scouts"));

            List<WorldMap.LocalArmyData> scouts = getScouts(DirectionFilter.INCOMING);
            foreach (var scoutData in scouts)
            {
                addScout(scoutData);
            }

            scouts = getScouts(DirectionFilter.OUTGOING);
            foreach (var scoutData in scouts)
            {
                addScout(scoutData);
            }
        }

        public void PopulateReinforcements()
        {
            ClearContent();
            scoutButton.Highlighted = false;
            monkButton.Highlighted = false;
            merchantButton.Highlighted = false;
            reinforcementButton.Highlighted = true;
            SetTitle(SK.Text("AllArmiesPanel_Reinforcements", "Reinforcements"));

            List<WorldMap.LocalArmyData> reinforcements = getReinforcements(DirectionFilter.INCOMING);
            foreach (var reinforcementData in reinforcements)
            {
                addReinforcements(reinforcementData);
            }

            reinforcements = getReinforcements(DirectionFilter.OUTGOING);
            foreach (var reinforcementData in reinforcements)
            {
                addReinforcements(reinforcementData);
            }
        }

        public void PopulateMonks()
        {
            ClearContent();
            scoutButton.Highlighted = false;
            monkButton.Highlighted = true;
            merchantButton.Highlighted = false;
            reinforcementButton.Highlighted = false;
            SetTitle(SK.Text("AllArmiesPanel_Monks", "Monks"));

            List<WorldMap.LocalPerson> monks = getMonks(DirectionFilter.INCOMING);
            foreach (var monkData in monks)
            {
                addMonk(monkData);
            }

            monks = getMonks(DirectionFilter.OUTGOING);
            foreach (var monkData in monks)
            {
                addMonk(monkData);
            }
        }

        public void PopulateMerchants()
        {
            ClearContent();
            scoutButton.Highlighted = false;
            monkButton.Highlighted = false;
            merchantButton.Highlighted = true;
            reinforcementButton.Highlighted = false;
            SetTitle(SK.Text("AllArmiesPanel_Merchants", "Merchants"));

            List<WorldMap.LocalTrader> merchants = getMerchants(DirectionFilter.INCOMING);
            foreach (var merchantData in merchants)
            {
                addMerchant(merchantData);
            }

            merchants = getMerchants(DirectionFilter.OUTGOING);
            foreach (var merchantData in merchants)
            {
                addMerchant(merchantData);
            }
        }

        #region Items
        void addArmy(WorldMap.LocalArmyData armyData)
        {
            addAttack(armyData, clickArmy);
        }

        void addScout(WorldMap.LocalArmyData armyData)
        {
            addAttack(armyData, clickArmy);
        }

        void addReinforcements(WorldMap.LocalArmyData armyData)
        {
            // Expiry is judged on the local clock: DXTimer milliseconds are converted to seconds
            // and subtracted from localEndTime. Example: localEndTime 100.0 with the timer at
            // 112,000 ms gives -12 s, so the row opens the dismiss screen. At 40,000 ms, 60 s
            // remain and the row opens the map.
            double currentTime = DXGraphics.DXTimer.GetCurrentMilliseconds() / 1000.0;
            double timeRemainingSec = armyData.localEndTime - currentTime;
            if (timeRemainingSec <= 0)
            {
                addAttack(armyData, clickExpired);
            }
            else
            {
                addAttack(armyData, clickReinforcement);
            }
        }

        void addMonk(WorldMap.LocalPerson monkData)
        {
            addMonk(monkData, clickArmy);
        }

        void addMerchant(WorldMap.LocalTrader merchantData)
        {
            addMerchant(merchantData, clickArmy);
        }

        #region Callbacks

        /// <summary>
        /// Opens the find-on-map screen with the ARMY target type. The id comes from the clicked
        /// row's DataL, which the add methods set, and a click with no recorded control does
        /// nothing.
        /// </summary>
        void clickArmy()
        {
            CSD control = CustomSelfDrawPanel.StaticClickedControl; //This represents the item.
            if (null == control) { return; }
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindArmyOnMap(control.DataL, ScreenState_FindArmyOnMap.targetType.ARMY));
        }

        /// <summary>
        /// Works like clickArmy but passes true as the extra constructor argument. It is attached
        /// only to reinforcement rows whose local time has not run out.
        /// </summary>
        void clickReinforcement()
        {
            CSD control = CustomSelfDrawPanel.StaticClickedControl; //This represents the item.
            if (null == control) { return; }
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindArmyOnMap(control.DataL, ScreenState_FindArmyOnMap.targetType.ARMY, true));
        }

        /// <summary>
        /// Attached to reinforcement rows whose local end time has passed. It opens the dismiss
        /// screen through ChangeStateNested instead of ChangeState.
        /// </summary>
        void clickExpired()
        {
            CSD control = CustomSelfDrawPanel.StaticClickedControl; //This represents the item.
            if (null == control) { return; }
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_DismissReinforcements(control.DataL));
        }

        #endregion

        /// <summary>
        /// Builds one row as wide as the menu and as tall as the minimum touch button. It stores
        /// armyID in DataL for the click callbacks and adds the row with false as addItem's second
        /// argument. addArmy, addScout and addReinforcements all go through here and differ only in
        /// the callback.
        /// </summary>
        void addAttack(WorldMap.LocalArmyData army, CSD.CSD_ClickDelegate callback)
        {
            AttackListItem item = new AttackListItem(army);
            item.Size = new System.Drawing.Size(Width, InterfaceMgr.minButtonSize.Height);
            item.DataL = army.armyID;
            item.setClickDelegate(callback);
            addItem(item, false);
        }

        /// <summary>
        /// Uses the same row setup as addAttack for a monk, storing personID in DataL.
        /// </summary>
        void addMonk(WorldMap.LocalPerson monk, CSD.CSD_ClickDelegate callback)
        {
            MonkListItem item = new MonkListItem(monk);
            item.Size = new System.Drawing.Size(Width, InterfaceMgr.minButtonSize.Height);
            item.DataL = monk.personID;
            item.setClickDelegate(callback);
            addItem(item, false);
        }

        /// <summary>
        /// Uses the same row setup as addAttack for a trader, storing traderID in DataL.
        /// </summary>
        void addMerchant(WorldMap.LocalTrader trader, CSD.CSD_ClickDelegate callback)
        {
            MerchantListItem item = new MerchantListItem(trader);
            item.Size = new System.Drawing.Size(Width, InterfaceMgr.minButtonSize.Height);
            item.DataL = trader.traderID;
            item.setClickDelegate(callback);
            addItem(item, false);
        }
        #endregion
    }
}
