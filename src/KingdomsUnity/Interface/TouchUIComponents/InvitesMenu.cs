/*
 * Shows a side menu titled Invites that holds a single Faction Invites navigation entry. Choosing
 * the entry calls factionInvites, which moves the touch interface to the faction invites screen.
 */
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.World;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList;
using AssetLoading;
using CommonTypes;
using DXGraphics;
using CSD = Kingdoms.CustomSelfDrawPanel.CSDControl;

using System.Windows.Forms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class InvitesMenu : TouchSideMenu
    {
        public InvitesMenu()
        {
        }

        public void populateMenu()
        {
            SetTitle(SK.Text("FactionsPanel_Users", "Invites"));
            ClearContent();
            addNavItem(GFXLibrary.tab_6_normal, SK.Text("FactionInvites_Faction_Invites", "Faction Invites"), factionInvites);
        }

        void openInvite()
        {

        }

        void houseInvites()
        {

        }

        void factionInvites()
        {
            // Called with no arguments from the navigation entry, so it needs no menu state; the
            // switch goes through ChangeStateReversible.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_FactionInvites());
        }
    }
}
