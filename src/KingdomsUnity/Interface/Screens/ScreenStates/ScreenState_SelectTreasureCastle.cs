/*
 * Shows a popover over a treasure castle on the map with a single column of buttons. When the
 * player's selected village is not a capital, it offers Attack, Scout and Info. When it is a
 * capital, it offers only Info. The name is looked up once in the constructor, and EnterState
 * rebuilds the list, lays it out as a grid and attaches it to a popover over the castle's draw
 * rectangle. Attack moves to the transition screen and then calls attack setup. Scout and Info
 * open reversible screens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using Kingdoms;
using CommonTypes;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	class ScreenState_SelectTreasureCastle : ScreenState
	{
		/// <summary>
		/// Cleared on every EnterState, so the buttons are rebuilt fresh each time the state is
		/// entered.
		/// </summary>
		private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();
		private int villageID;
		private string name = String.Empty;
		
		public ScreenState_SelectTreasureCastle(int villageid)
		{
			villageID = villageid;
			name = GameEngine.Instance.World.getVillageNameOrType(villageID);
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			mapIconButtons.Clear();

			bool isCapital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);

			// Both Attack and Scout depend on this check, so from a capital the grid holds just
			// the Info button in a single row.
			if (!isCapital)
			{
				mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, SK.Text("GENERIC_Attack", "Attack")));
				mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, SK.Text("GENERIC_Scout", "Scout")));
			}

			mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, SK.Text("GENERIC_Info", "Info")));

			Rectangle villageDrawRegion = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
			Popover popOver = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(villageDrawRegion, true);
			
			int columns = 1;
			// Ceiling of count divided by columns. With one column, 3 buttons give 3 rows and 1
			// button gives 1 row.
			int rows = mapIconButtons.Count / columns;
			
			if ((mapIconButtons.Count % columns) != 0)
			{
				rows = rows + 1;
			}
			
			TouchSmallButton[,] grid = new TouchSmallButton[rows, columns];
			
			UniversalDebugLog.Log("grid = c" + grid.GetLength(0) + ", r" + grid.GetLength(1));
			
			for (int i = 0; i < mapIconButtons.Count; i++)
			{
				// Button i goes to row i / columns, column i % columns, which fills the grid row
				// by row.
				grid[i/columns, i%columns] = mapIconButtons[i];
			}
			
			GenericGridPopoverLayout layout = new GenericGridPopoverLayout(name, grid);
			popOver.AttachLayout(layout);
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}

		private void btnAttack_Click()
		{
			// Set up ScreenStateTransition and Attack.

			//transition panel.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());

			// Attacks this castle from the player's selected village, which is passed as both of
			// the first two arguments.
			GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
		}
		
		private void btnScout_Click()
		{
			// A reversible change, so backing out of the scout screen returns to the map this popover was opened from.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}

		private void info_Click()
		{
			// The help text is fetched by its key. The second argument is the text used when no
			// localised entry exists.
			string infoString = SK.Text("TOUCH_X_TreasureCastlesInfo", "This Treasure Castle has appeared in this Parish, full of valuable prizes! Carefully place your attackers so that they walk over Treasure Chests to claim a prize. You may attack a Treasure Castle once every 24 hours.");
			
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_HelpPopup(infoString));
		}
	}
}
