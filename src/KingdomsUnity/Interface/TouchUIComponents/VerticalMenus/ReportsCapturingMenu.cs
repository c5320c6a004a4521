/*
 * A touch side menu with one row per report category that lets the player switch capture of each
 * category on or off. Each row's Data holds an integer id from 0 to 17, and two switch statements
 * map that id to the matching boolean on RemoteServices.Instance.ReportFilters, one to read it and
 * one to write it. A row shows a highlight and a tick when its category is captured, and a cross
 * when it is not. Tapping a row flips the stored value, redraws that row and sets
 * CapturingChanged.
 */
using System.Drawing;
using UnityEngine;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class ReportsCapturingMenu : TouchSideMenu
    {
        /// <summary>
        /// Set to true by any tap on a category and never cleared by this class, so it records that
        /// at least one filter changed since it was last false.
        /// </summary>
        public bool CapturingChanged = false;

        public ReportsCapturingMenu() : base()
        {
        }

        /// <summary>
        /// Rows appear in call order, and each id must have a case in both getCaptureState and
        /// setCaptureState, or the row would always show as off and its taps would not be stored.
        /// </summary>
        public void populateMenu()
        {
            SetTitle(SK.Text("Report_Capturing", "Report Capturing"));
            // Both clears run before any rows are added, so calling populateMenu again replaces
            // the list instead of appending a duplicate set.
            ClearOptions();
            ClearContent();
            addCategory(SK.Text("ReportFilter_Attacks", "Attacks"), 0);
            addCategory(SK.Text("ReportFilter_Defense", "Defense"), 1);
            addCategory(SK.Text("ReportFilter_Enemy_Attacks", "Enemy Attacks"), 2);
            addCategory(SK.Text("ReportFilter_Reinforcements", "Reinforcements"), 3);
            addCategory(SK.Text("ReportFilter_Scouting", "Scouting"), 4);
            addCategory(SK.Text("ReportFilter_Foraging", "Foraging"), 5);
            addCategory(SK.Text("ReportFilter_Trade", "Trade"), 6);
            addCategory(SK.Text("ReportFilter_Vassals", "Vassals"), 7);
            addCategory(SK.Text("ReportFilter_Religion", "Religion"), 8);
            addCategory(SK.Text("ReportFilter_Research", "Research"), 9);
            addCategory(SK.Text("ReportFilter_Elections", "Elections"), 10);
            addCategory(SK.Text("ReportFilter_Factions", "Factions"), 11);
            addCategory(SK.Text("ReportFilter_Cards", "Cards"), 12);
            addCategory(SK.Text("GENERIC_Achievements", "Achievements"), 13);
            addCategory(SK.Text("ReportFilter_Village_Charter", "Village Charter"), 14);
            addCategory(SK.Text("GENERIC_Quests", "Quests"), 15);
            addCategory(SK.Text("GENERIC_Wheel_Spins", "Wheel Spins"), 16);
            addCategory(SK.Text("ReportFilter_House", "House"), 17);
        }

        private void addCategory(string name, int id)
        {
            SideMenuItem category = new SideMenuItem();
            category.Text = name;
            // Spans the menu's full width at the interface's minimum button height, so each row is
            // a full-width touch target.
            category.Size = new Size(Width, Kingdoms.InterfaceMgr.minButtonSize.Height);
            // The id stored here is the only link from a tapped row back to its ReportFilters
            // field; onClickCategory reads it back from the clicked control.
            category.Data = id;
            category.setClickDelegate(this.onClickCategory);
            category.IsHighlighted = getCaptureState(id);
            // Highlight and icon come from the same stored value, so a newly built row starts in a
            // consistent on or off look.
            category.Icon = getCaptureState(id) ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross;
            addItem(category, false);
        }

        /// <summary>
        /// Toggles the tapped category. The null check skips the case where no clicked control is
        /// recorded.
        /// </summary>
        private void onClickCategory()
        {
            Kingdoms.CustomSelfDrawPanel.CSDControl clicked = Kingdoms.CustomSelfDrawPanel.StaticClickedControl;
            if (clicked != null)
            {
                int id = clicked.Data;
                // The current state is read from ReportFilters, not from the row's look, so the
                // stored value always decides the flip. For example, id 6 with trade true turns
                // the row unhighlighted with a cross, sets trade to false and sets
                // CapturingChanged.
                bool currentCapturingState = getCaptureState(id);
                ((SideMenuItem)clicked).IsHighlighted = !currentCapturingState;
                ((SideMenuItem)clicked).Icon = !currentCapturingState ? Kingdoms.GFXLibrary.TouchTick : Kingdoms.GFXLibrary.TouchCross;
                // Written after the row is redrawn; both steps use the same negated value, so the
                // row and the stored filter end up matching.
                setCaptureState(id, !currentCapturingState);

                CapturingChanged = true;
            }
        }

        /// <summary>
        /// Maps a row id to its ReportFilters flag; any id outside 0 to 17 reads as false, which
        /// shows as not captured.
        /// </summary>
        private bool getCaptureState(int id)
        {
            switch(id)
            {
                case 0:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.attacks;
                case 1:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.defense;
                case 2:
                    // Id 2, shown as Enemy Attacks, is backed by the enemyWarnings field.
                    return Kingdoms.RemoteServices.Instance.ReportFilters.enemyWarnings;
                case 3:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.reinforcements;
                case 4:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.scouting;
                case 5:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.foraging;
                case 6:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.trade;
                case 7:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.vassals;
                case 8:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.religion;
                case 9:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.research;
                case 10:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.elections;
                case 11:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.factions;
                case 12:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.cards;
                case 13:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.achievements;
                case 14:
                    // Id 14, shown as Village Charter, is backed by the buyVillages field.
                    return Kingdoms.RemoteServices.Instance.ReportFilters.buyVillages;
                case 15:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.quests;
                case 16:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.spins;
                case 17:
                    return Kingdoms.RemoteServices.Instance.ReportFilters.house;
            }

            return false;
        }

        /// <summary>
        /// Mirror of getCaptureState with the same id-to-field mapping; an id with no case is
        /// ignored and nothing is stored.
        /// </summary>
        private void setCaptureState(int id, bool value)
        {
            switch(id)
            {
                case 0:
                    Kingdoms.RemoteServices.Instance.ReportFilters.attacks = value;
                    break;
                case 1:
                    Kingdoms.RemoteServices.Instance.ReportFilters.defense = value;
                    break;
                case 2:
                    Kingdoms.RemoteServices.Instance.ReportFilters.enemyWarnings = value;
                    break;
                case 3:
                    Kingdoms.RemoteServices.Instance.ReportFilters.reinforcements = value;
                    break;
                case 4:
                    Kingdoms.RemoteServices.Instance.ReportFilters.scouting = value;
                    break;
                case 5:
                    Kingdoms.RemoteServices.Instance.ReportFilters.foraging = value;
                    break;
                case 6:
                    Kingdoms.RemoteServices.Instance.ReportFilters.trade = value;
                    break;
                case 7:
                    Kingdoms.RemoteServices.Instance.ReportFilters.vassals = value;
                    break;
                case 8:
                    Kingdoms.RemoteServices.Instance.ReportFilters.religion = value;
                    break;
                case 9:
                    Kingdoms.RemoteServices.Instance.ReportFilters.research = value;
                    break;
                case 10:
                    Kingdoms.RemoteServices.Instance.ReportFilters.elections = value;
                    break;
                case 11:
                    Kingdoms.RemoteServices.Instance.ReportFilters.factions = value;
                    break;
                case 12:
                    Kingdoms.RemoteServices.Instance.ReportFilters.cards = value;
                    break;
                case 13:
                    Kingdoms.RemoteServices.Instance.ReportFilters.achievements = value;
                    break;
                case 14:
                    Kingdoms.RemoteServices.Instance.ReportFilters.buyVillages = value;
                    break;
                case 15:
                    Kingdoms.RemoteServices.Instance.ReportFilters.quests = value;
                    break;
                case 16:
                    Kingdoms.RemoteServices.Instance.ReportFilters.spins = value;
                    break;
                case 17:
                    Kingdoms.RemoteServices.Instance.ReportFilters.house = value;
                    break;
            }
        }
    }
}
