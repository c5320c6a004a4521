/*
 * Builds a village-settings side menu with three actions: rename, convert and abandon. Each action
 * opens its own screen state, nested on the touch interface. populateMenu clears earlier content
 * first, so calling it again does not duplicate the items.
 */
using System;

using UnityEngine;
using KingdomsUnity.Interface;

using Kingdoms;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using CommonTypes;


using AssetLoading;

using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class VillageSettingsMenu : TouchSideMenu
    {

        public VillageSettingsMenu()
            : base()
        {
        }


        public void populateMenu( )
		{
            SetTitle(SK.Text("TOUCH_X_VillageSettings", "Village Settings"));
			ClearContent();

			// Each nav item gets a handler from this class, and that handler only switches screen
			// state; the real work happens in the state it opens.
			addNavItem(GFXLibrary.TouchEdit, SK.Text("Preset_Rename", "Rename"), renameVillage );
			addNavItem(GFXLibrary.TouchCircleArrow, SK.Text("TOUCH_Z_Convert", "Convert"), convertVillage );
			addNavItem(GFXLibrary.TouchDelete, SK.Text("TOUCH_X_AbandonQuest", "Abandon"), abandonVillage );
		
		}

		 
		void abandonVillage()
		{
			// Show confirmation
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested( new ScreenState_AbandonVillagePopup() );

		}

		void convertVillage()
		{ 
			// Show conversion options
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested( new ScreenState_ConvertVillageMenu() );
		}


		void renameVillage()
		{			
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested( new ScreenState_RenameVillage() );
		}
    }
}
