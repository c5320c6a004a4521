/*
 * Shows a popover over another player's village with a grid of action buttons, and adds the
 * owner's avatar and shield once the owner's details arrive. The owner's user ID is looked up at
 * construction. PerFrameUpdate asks for the details every frame until they are cached, and until
 * then the Relation button does nothing. The other buttons hand the player's selected village and
 * this village to the screen for that action.
 */
using System;
using System.Drawing;
using Kingdoms;
using CommonTypes;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	/// <summary>
	/// Map popover for another player's village: Attack, Scout unless the player's own selected
	/// village is a capital, Monks, Vassal and Relation (diplomacy), beside the owner's avatar
	/// and shield once the owner's details have loaded.
	/// </summary>
	class ScreenState_SelectOtherPlayerVillage : ScreenState
	{
		private int villageID;
		private int userID;
		/// <summary>
		/// Null until retrieveUserData gives back details; after that it is kept and not asked for
		/// again.
		/// </summary>
		private CachedUserInfo userInfo;
		private OtherPlayerPopoverLayout layout;

		public ScreenState_SelectOtherPlayerVillage(int villageid)
		{
			villageID = villageid;
			userID = GameEngine.Instance.World.getVillageUserID(villageID);
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			// Cleared on each entry, so re-entering the state fetches the owner's details again.
			userInfo = null;
			// Two rows of three. Cell [1,2] is never filled, and [0,1] stays empty when Scout is
			// left out.
			TouchSmallButton[,] grid = new TouchSmallButton[2, 3];
			grid[0, 0] = new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, SK.Text("GENERIC_Attack", "Attack"));
			if (!GameEngine.Instance.World.isCapital(InterfaceMgr.Instance.OwnSelectedVillage))
			{
				grid[0, 1] = new TouchSmallButton(GFXLibrary.VillageTabBar_6_Normal, btnScout_Click, SK.Text("GENERIC_Scout", "Scout"));
			}
			grid[0, 2] = new TouchSmallButton(GFXLibrary.TouchScreenMonk, btnMonks_Click, SK.Text("GENERIC_Monks", "Monks"));
			grid[1, 0] = new TouchSmallButton(GFXLibrary.TouchVassal, btnVassal_Click, SK.Text("GENERIC_Vassal", "Vassal"));
			grid[1, 1] = new TouchSmallButton(GFXLibrary.TouchDiplomacy, btnDiplomacy_Click, SK.Text("GENERIC_Relation", "Relation"));

			layout = new OtherPlayerPopoverLayout(GameEngine.Instance.World.getVillageNameOrType(villageID), grid);
			layout.SetVillageInfo(villageID);
			// The popover is placed from the village's draw rectangle on the map.
			Popover popOver = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(GameEngine.Instance.World.getVillageDrawRectangle(villageID), true);
			popOver.AttachLayout(layout);
		}

		/// <summary>
		/// Asks for the owner's details until they are cached, then shows the avatar and shield.
		/// </summary>
		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			if (userInfo == null)
			{
				VillageRolloverInfo villageInfo = null;
				CachedUserInfo info = null;
				// Needs both a true result and a non-null info. If either is missing, userInfo
				// stays null and the request repeats on the next frame.
				if (GameEngine.Instance.World.retrieveUserData(-1, userID, ref villageInfo, ref info, true, true) && info != null)
				{
					userInfo = info;
					layout.setAvatar(userInfo);
				}
			}
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
		}

		private void btnAttack_Click()
		{
			// The transition state is set before preAttackSetup. The player's selected village is
			// passed for both of the first two arguments, with this village as the target.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());
			GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.OwnSelectedVillage, villageID);
		}

		private void btnScout_Click()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendScout(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}

		private void btnMonks_Click()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendMonk(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}

		private void btnVassal_Click()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SendVassalInvite(InterfaceMgr.Instance.OwnSelectedVillage, villageID));
		}

		/// <summary>
		/// The relationship is set with the owner, so it waits for the owner's details.
		/// </summary>
		private void btnDiplomacy_Click()
		{
			if (userInfo != null)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SetDiplomacyPopup(userInfo));
			}
		}
	}
}
