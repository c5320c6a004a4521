/*
 * Fills a side menu with the player's vassals, followed by the vassal requests received and those
 * sent. Each row is wired to a delegate passed in by the caller. populateMenu reads the liege
 * lord, the vassals and both request lists from vassalsManager, then builds the title and rows.
 * loading and Clear empty the menu, with loading also showing a wait title for the time before
 * data arrives.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class VassalList : TouchSideMenu
    {
        /// <summary>
        /// Set in populateMenu before any row is built, so addVassal can pass it to each
        /// VassalListItem.
        /// </summary>
        int m_villageID;

        public VassalList() : base() { }

        public void Clear()
        {
            ClearOptions();
            ClearContent();
        }

        public void populateMenu(int villageID, CSDControl.CSD_ClickDelegate onSelect,
                CSDControl.CSD_ClickDelegate viewRequestYouSent, CSDControl.CSD_ClickDelegate viewRequestYouReceived,
                CSDControl.CSD_ClickDelegate leftClick, CSDControl.CSD_ClickDelegate rightClick)
        {
            ClearOptions();
            ClearContent();

            m_villageID = villageID;

            CommonTypes.VassalInfo liegeLord = GameEngine.Instance.vassalsManager.GetLiegeLord();
            CommonTypes.VassalInfo[] vassals = GameEngine.Instance.vassalsManager.GetVassals();
            CommonTypes.VassalRequestInfo[] requestsSentToYou = GameEngine.Instance.vassalsManager.GetRequestsSentToYou();
            CommonTypes.VassalRequestInfo[] requestsSentByYou = GameEngine.Instance.vassalsManager.GetRequestsSentByYou();

            //title
            if (liegeLord != null && villageID > 0)
            {
                SetTitle(CommonTypes.SK.Text("TOUCH_Z_VillageVassals", "Vassals of Village") + ": " + GameEngine.Instance.World.getVillageName(villageID));
                addOption(GFXLibrary.TouchArrowRight, rightClick);
                addOption(GFXLibrary.TouchArrowLeft, leftClick);
            }
            else
                SetTitle(CommonTypes.SK.Text("TOUCH_X_AllVassals","All Vassals"));

            //vassal list

            if (vassals != null && vassals.Length > 0)
            {
                foreach (VassalInfo o in vassals)
                {
                    VassalListItem vli = addVassal(o, o.villageID, false, onSelect);
                    // Overrides whatever icon the VassalListItem chose for itself.
                    vli.Icon = GFXLibrary.TouchLiegeLord;
                }
            }
            else
            {
                addNavItem(GFXLibrary.TouchPlayer, CommonTypes.SK.Text("TOUCH_X_NoVassals", "No Vassals"), null);
            }
            
            if (requestsSentToYou != null)
            {
                foreach (VassalRequestInfo o in requestsSentToYou)
                {
                    // Every received-request row shares one delegate. The request itself is stored
                    // in the row's dataObject.
                    addNavItem(GFXLibrary.TouchMailIcon, CommonTypes.SK.Text("TOUCH_X_VassalRequestFrom", "Request from") + ": " + o.requesterUserName, viewRequestYouReceived).dataObject = o;
                }
            }

            if (requestsSentByYou != null)
            {
                foreach (VassalRequestInfo o in requestsSentByYou)
                {
                    addNavItem(GFXLibrary.TouchMailIcon, CommonTypes.SK.Text("TOUCH_X_VassalRequestTo", "Request to") + ": " + o.vassalUserName, viewRequestYouSent).dataObject = o;
                }
            }
        }

        /// <summary>
        /// The only call, in populateMenu, passes false for liegeLord. Each row is as wide as the
        /// menu and one minimum button high, and it carries the target village ID in Data.
        /// </summary>
        VassalListItem addVassal(VassalInfo info, int targetVillage, bool liegeLord, CSDControl.CSD_ClickDelegate callback)
        {
            VassalListItem vinfo = new VassalListItem(info, targetVillage, liegeLord, m_villageID);
            vinfo.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
            vinfo.Data = targetVillage;
            vinfo.setClickDelegate(callback);

            addItem(vinfo, false);
            return vinfo;
        }

        /// <summary>
        /// Empties the menu and shows a please-wait title.
        /// </summary>
        public void loading()
        {
            ClearContent();
            ClearOptions();
            SetTitle(CommonTypes.SK.Text("LoggingOutPopup_Please_Wait", "Please wait...."));
        }
    }
}
