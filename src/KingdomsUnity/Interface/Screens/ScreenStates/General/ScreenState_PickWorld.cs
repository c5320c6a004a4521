/*
 * Shows the world picker and turns a selection into a world login. EnterState fills the docked
 * menu with two callbacks: joinworld for a world tap and logout for leaving. joinworld reads the
 * tapped control's Data as a world ID and looks it up in WorldListProvider.WorldList.
 * ignoreDXInput is set while the state is active, and ExitState hides the popover and the menu.
 */
using System;

using CommonTypes;


using KingdomsUnity.Interface.TouchUIComponents;

using Kingdoms;
using Kingdoms.Unity.Helper;
using static Kingdoms.CustomSelfDrawPanel;

using Stronghold.AuthClient;

using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    internal class ScreenState_PickWorld : ScreenState
    {
        public ScreenState_PickWorld() : base () {}
        
        public override void EnterState(TouchInterfacePanel panel)
        {
            // Fix for not being able to open screentouchpanels
            ignoreDXInput = true;

            panel.pickWorldMenu.populateMenu(joinworld,logout);   

            enableDockedMenu(panel.pickWorldMenu,true);   
                   
        }
        

        private void logout()
        {
            // Only the password is cleared, so the login box reopens with the saved username
            // prefilled and an empty password field.
            Program.mySettings.Password = string.Empty;
            Program.mySettings.Save();

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            
            // See above
            ignoreDXInput = false;

            panel.pickWorldMenu.Hide();
        }

        
        void joinworld()
        {
            CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
            // A null StaticClickedControl leaves the screen unchanged.
            if(clicked != null)
            {
                foreach(WorldInfo worldInfo in WorldListProvider.WorldList)
                {
                    // A matching world is remembered as LastWorldID and joined, with its Playing
                    // flag passed as the second argument.
                    if(worldInfo.KingdomsWorldID == clicked.Data)
                    {
                        Program.mySettings.LastWorldID = worldInfo.KingdomsWorldID;
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(
                            new ScreenState_LogInToWorld(worldInfo.KingdomsWorldID,worldInfo.Playing));
                    }
                }

            }
        }

        /// <summary>
        /// Throws when the world list is empty; otherwise returns the last world whose ID equals
        /// the saved LastWorldID, or null when none does.
        /// </summary>
        WorldInfo getLastPlayedWorld()
        {
            WorldInfo retval = null;

            if(WorldListProvider.WorldList.Count == 0)
            {
                throw new Exception("No worlds in list");
            }

            foreach(WorldInfo worldInfo in WorldListProvider.WorldList)
            {
                if(worldInfo.KingdomsWorldID == Program.mySettings.LastWorldID)
                {
                    retval = worldInfo;
                }
            }
            

            return retval;
        }
    }
}
