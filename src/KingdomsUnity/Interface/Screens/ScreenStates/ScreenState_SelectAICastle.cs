/*
 * Shows a popover over an AI castle on the map with a single column of action buttons: Attack,
 * Scout and Info, with Scout left out when the player's selected village is a capital. The
 * constructor looks up the castle's name once, and EnterState rebuilds the button list, lays it
 * out in a grid and attaches it to the popover over the castle's draw rectangle. Attack moves to a
 * transition screen and starts attack setup. Scout and Info open reversible screens, so back
 * returns here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	class ScreenState_SelectAICastle : ScreenState
	{
		/// <summary>
		/// Cleared at the start of each EnterState, so re-entering the state doesn't add a second
		/// set of buttons.
		/// </summary>
		private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();
		private int villageID;
		private string name = String.Empty;
		
		public ScreenState_SelectAICastle(int villageid)
		{
			villageID = villageid;
			name = GameEngine.Instance.World.getVillageNameOrType(villageID);
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			mapIconButtons.Clear();

			// The check is made on the player's own selected village, not on the castle being
			// targeted.
			bool isCapital = GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage);
			mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, SK.Text("GENERIC_Attack", "Attack")));

			if (!isCapital)
			{
				mapIconButtons.Add(new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, SK.Text("GENERIC_Scout", "Scout")));
			}

			mapIconButtons.Add(new TouchSmallButton(GFXLibrary.int_button_Q_normal, info_Click, SK.Text("GENERIC_Info", "Info")));



			Rectangle villageDrawRegion = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
			Popover popOver = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(villageDrawRegion, true);
			
			int columns = 1;
			// Rounds up: with 3 buttons and 1 column, rows is 3 and the remainder is 0. With 2
			// columns it would be 1 row plus 1 for the leftover button, making 2.
			int rows = mapIconButtons.Count / columns;
			
			if ((mapIconButtons.Count % columns) != 0)
			{
				rows = rows + 1;
			}
			
			TouchSmallButton[,] grid = new TouchSmallButton[rows, columns];
			
			UniversalDebugLog.Log("grid = c" + grid.GetLength(0) + ", r" + grid.GetLength(1));
			
			for (int i = 0; i < mapIconButtons.Count; i++)
			{
				// Fills the grid row by row. With one column, button i goes to row i, column 0.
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

			GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
		}
		
		private void btnScout_Click()
		{
			// Scouts from the player's selected village to this castle.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}

		private void info_Click()
		{
			string infoString = SK.Text("TOUCH_X_AICastleInfo", "A castle has been established by an evil AI lord. They will continue to pillage and ransack villages in this parish until players are able to destroy it.");
			
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_HelpPopup(infoString));
		}
	}
}
