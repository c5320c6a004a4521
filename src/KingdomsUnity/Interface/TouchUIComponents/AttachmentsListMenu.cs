/*
 * A side menu that lists a mail's link attachments, each with an icon chosen by link type, and
 * opens the matching screen when one is tapped. PopulateMenu stores each MailLink on its nav item,
 * and openAttachment reads it back from the clicked control. A player link without an ID is first
 * resolved by name through a remote call.
 */
using System.Collections.Generic;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class AttachmentsListMenu : TouchSideMenu
    {
        public AttachmentsListMenu()
        {

        }

        public void PopulateMenu(List<MailLink> attachments)
        {
            // Clears the earlier content and options so that repopulating does not add to the old
            // list.
            ClearContent();
            ClearOptions();

            SetTitle(SK.Text("MailScreen_Attachments", "Targets"));

            foreach (MailLink attachment in attachments)
            {
                // Link types not matched below keep the map-target icon and the link's own object
                // name.
                AssetLoading.BaseImage icon = GFXLibrary.TouchMapTarget;
                string name = attachment.objectName;

                switch (attachment.linkType)
	            {
		            case 1:
                        icon = GFXLibrary.TouchPlayer;
                        break;
                    case 3:
                        icon = GFXLibrary.TitleIcon_Steward;
                        break;
                    case 2:
                        icon = GFXLibrary.VillageIcon;
                        break;
                    case 4:
                        icon = GFXLibrary.TouchPreview;
                        name = SK.Text("TOUCH_Z_BattleReplay", "Battle Replay");
                        break;
	            }

                VerticalMenus.SideNavItem item = addNavItem(icon, name, openAttachment);
                // Stored here so openAttachment can recover the tapped link from
                // StaticClickedControl.
                item.dataObject = attachment;
            }
        }

        void openAttachment()
        {
            MailLink attachment = (MailLink)StaticClickedControl.dataObject;

            switch (attachment.linkType)
	        {
                case 1:
                     // A negative object ID means only the name is known. The callback is
                     // registered before the request, and it opens the user screen once the ID
                     // arrives.
                     if (attachment.objectID > -1)
                     {
                        InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_UserInfo(attachment.objectID));
                    }
                    else
                    {
                        RemoteServices.Instance.set_GetUserIDFromName_UserCallBack(getUserIDFromNameCallback);
                        RemoteServices.Instance.GetUserIDFromName(attachment.objectName);
                    }
                    break;
                case 2:
                case 3:
                    // Types 2 and 3 open the map search for the object ID, replacing the current
                    // state instead of nesting it.
                    KingdomsUnity.Interface.Screens.ScreenStates.World.ScreenState_FindOnMap findScreenState = new KingdomsUnity.Interface.Screens.ScreenStates.World.ScreenState_FindOnMap(attachment.objectID);
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(findScreenState);
                    break;
                case 4:
                    // Battle replay links do nothing when tapped.
                    break;
	        }
        }

         void getUserIDFromNameCallback(GetUserIDFromName_ReturnType returnData)
        {
            // A failed lookup, or a name that resolves to ID -1, returns without any feedback.
            if (!returnData.Success || returnData.userID == -1)
            {
                return;
            }

            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenState_UserInfo(returnData.userID));
        }
    }
}
