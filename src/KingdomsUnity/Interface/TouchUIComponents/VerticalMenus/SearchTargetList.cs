/*
 * Lets the user choose recipients for the current mail draft from a side menu. populateMenu puts a
 * search bar above the draft's existing targets, all shown highlighted. Search text longer than
 * one character that is not the placeholder is sent to the server as a user search. The reply
 * callback merges the world's parish names with the returned player names, sorts them, and lists
 * those containing the search text, highlighting any already in the draft. Clicking an entry
 * toggles its link in the draft and flips the entry's highlight.
 */
namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AssetLoading;
    using Kingdoms;
    using CommonTypes;
    using KingdomsUnity.Interface.TouchUIComponents;

    class SearchTargetList : TouchSideMenu
    {
        /// <summary>
        /// Every read and toggle of targets goes through this manager's CurrentDraft.
        /// </summary>
        MailManager mailController;
        List<string> foundUsers;

        /// <summary>
        /// The callback filters by whatever this holds when the reply arrives, which is the text
        /// read at the latest search-bar event.
        /// </summary>
        string searchString = String.Empty;
        /// <summary>
        /// Search text equal to this localized placeholder counts as no search.
        /// </summary>
        string defaultString = "Search...";
        /// <summary>
        /// Reused for every reply and cleared at the start of each successful one.
        /// </summary>
        List<SearchResult> results = new List<SearchResult>();
        public SearchTargetList()
        {
            mailController = MailManager.Instance;
            defaultString = SK.Text("TOUCH_X_Search", "Search...");
        }

        /// <summary>
        /// Ordering uses only the name, and null or non-SearchResult objects sort before this one.
        /// A player and a parish with the same name compare equal, so List.Sort may leave them in
        /// either order.
        /// </summary>
        private class SearchResult : IComparable
        {
            public enum ResultType { PLAYER, VILLAGE, PARISH }

            public ResultType type;
            public string name;

            public int CompareTo(object obj)
            {
                if (obj == null) return 1;

                SearchResult other = obj as SearchResult;
                if (other != null)
                {
                    return name.CompareTo(other.name);
                }
                else
                    return 1;
            }
        }

        /// <summary>
        /// Rebuilds both the option area, with the search bar wired to searchForTarget, and the
        /// content list.
        /// </summary>
        public void populateMenu()
        {
            ClearOptions();
            AddSearchBar(searchForTarget);

            ClearContent();

            List<MailLink> targets = mailController.CurrentDraft.GetTargets();

            foreach (MailLink link in targets)
            {
                SideNavItem item;
                // Icons per link type match those used in the search callback: USER gets the
                // player icon, VILLAGE the steward icon and CASTLE the village icon.
                switch (link.linkType)
                {
                    case MailManager.USER:
                        item = addNavItem(GFXLibrary.TouchPlayer, link.objectName, onClickTarget);
                        break;
                    case MailManager.VILLAGE:
                        item = addNavItem(GFXLibrary.TitleIcon_Steward, link.objectName, onClickTarget);
                        break;
                    case MailManager.CASTLE:
                        item = addNavItem(GFXLibrary.VillageIcon, link.objectName, onClickTarget);
                        break;
                    default:
                        item = addNavItem(GFXLibrary.TouchMapTarget, link.objectName, onClickTarget);
                        break;
                }

                // onClickTarget reads the link back from dataObject. Every entry listed here is
                // already a target, so it starts highlighted.
                item.dataObject = link;
                item.IsHighlighted = true;
            }
        }

        void searchForTarget(object o, EventArgs args)
        {
            searchString = GetSearchString();
            // For example, "a" sends nothing, while "ab" sends a request.
            if (searchString.Length > 1 && searchString != defaultString)
            {
                mailController.resetUpdateTimer();

                // The callback is set before the request so the reply reaches this list's handler.
                RemoteServices.Instance.set_GetMailUserSearch_UserCallBack(getMailUserSearchCallback);
                RemoteServices.Instance.GetMailUserSearch((string)searchString);
            }
        }

        private void getMailUserSearchCallback(GetMailUserSearch_ReturnType returnData)
        {
            // On failure the current list is left as it was.
            if (returnData.Success)
            {
                ClearContent();

                results.Clear();

                // Parish names come from the local world map on every reply, not from the server,
                // and are filtered by the same text as the players.
                foreach (string villageName in GameEngine.Instance.World.getParishNameList())
                {
                    SearchResult result = new SearchResult();
                    result.name = villageName;
                    result.type = SearchResult.ResultType.PARISH;
                    results.Add(result);

                }

                foreach (string playerName in returnData.mailUsersSearch)
                {
                    SearchResult result = new SearchResult();
                    result.name = playerName;
                    result.type = SearchResult.ResultType.PLAYER;
                    results.Add(result);
                }

                // The list is sorted before filtering, so matches are shown in name order.
                results.Sort();
                foreach (SearchResult result in results)
                {
                    // The match is a case-insensitive substring test, so "ab" matches both "Abbey"
                    // and "Grabs".
                    if (result.name.ToLower().Contains(searchString.ToLower()))
                    {
                        BaseImage icon = GFXLibrary.TouchPlayer;
                        MailLink link = new MailLink();
                        // Players keep the ID -1. A parish's ID is then looked up from its name.
                        link.objectID = -1;

                        link.objectName = result.name;

                        if (result.type == SearchResult.ResultType.PLAYER)
                        {
                            link.linkType = MailManager.USER;
                        }
                        else if (result.type == SearchResult.ResultType.PARISH)
                        {
                            icon = GFXLibrary.TitleIcon_Steward;

                            link.linkType = MailManager.VILLAGE;
                            link.objectID = GameEngine.Instance.World.getParishIDFromName(link.objectName);
                        }
                        else
                        { //must be a village
                            icon = GFXLibrary.VillageIcon;
                            link.linkType = MailManager.CASTLE;
                        }

                        SideNavItem navItem = addNavItem(icon, result.name, onClickTarget);
                        navItem.dataObject = link;
                        // A target matches on link type and name only. objectID plays no part in
                        // the check.
                        navItem.IsHighlighted = mailController.CurrentDraft.GetTargets().Any(t => t.linkType == link.linkType && t.objectName == link.objectName);
                    }
                }
            }
        }

        void onClickTarget()
        {
            // The clicked control comes from a static field on the panel class, not from a handler
            // argument.
            SideNavItem item = (SideNavItem)(object)CustomSelfDrawPanel.StaticClickedControl;
            if (item != null)
            {
                MailLink link = (MailLink)item.dataObject;
                if (link != null)
                {
                    // The highlight flips together with the draft, so it matches the draft only if
                    // it matched when the entry was built.
                    mailController.CurrentDraft.ToggleTarget(link);
                    item.IsHighlighted = !item.IsHighlighted;
                }
            }
        }
    }
}
