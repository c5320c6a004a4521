/*
 * Builds a player's profile body from the world's stored info for that user. The avatar sits at
 * the top left at a fixed size scaled by UIScale, and the layout's height is the avatar's plus a
 * border above and below. The name goes to the right of the avatar, and a multi-line details label
 * below the name fills the rest of the width and height.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Popup body of a player's profile: the avatar on the left and, beside it, the name, rank,
	/// points, villages, faction and achievements from the world's stored user info.
	/// </summary>
	class UserInfoLayout : CSDControl
	{
		public UserInfoLayout(int userID)
		{
			WorldMap.CachedUserInfo userInfo = GameEngine.Instance.World.getStoredUserInfo(userID);
			// For example, UIScale 2 gives a 130 by 428 avatar and a layout 428 plus two borders
			// high.
			int avatarWidth = 65 * InterfaceMgr.UIScale;
			int avatarHeight = 214 * InterfaceMgr.UIScale;
			Size = new Size(InterfaceMgr.minButtonSize.Width * 6, avatarHeight + InterfaceMgr.border * 2);

			AvatarImage avatar = new AvatarImage();
			avatar.ChangeSize(new Size(avatarWidth, avatarHeight));
			avatar.MoveAvatar(new Point(InterfaceMgr.border, InterfaceMgr.border));
			avatar.SetUp(userInfo.avatarData);
			addControl(avatar);

			CSDLabel name = CSDLabel.HeaderText();
			name.Color = AssetLoader.styleManager.DarkTextColor();
			name.Alignment = CSD_Text_Alignment.TOP_LEFT;
			name.Text = userInfo.userName;
			name.Position = new Point(avatar.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
			name.Size = new Size(Width - name.X, name.TextSize.Height);
			addControl(name);

			// With no avatar data, the male rank name is used.
			bool male = userInfo.avatarData == null || userInfo.avatarData.male;
			// The rank is stored counted from 0 and shown plus one, so rank 4 reads "(5)" after
			// its name.
			string details = SK.Text("UserInfoScreen_Rank", "Rank") + ": " + Rankings.getRankingName(userInfo.rank, male) + " (" + (userInfo.rank + 1) + ")"
				+ "\n" + SK.Text("UserInfoScreen_Points", "Points") + ": " + userInfo.points.ToString("N0", GameEngine.NFI)
				+ "\n" + SK.Text("UserInfoScreen_Villages", "Villages") + ": " + userInfo.numVillages;
			// A factionID of 0 or less skips the lookup, and the faction line appears only when a
			// faction is found.
			FactionData faction = userInfo.factionID > 0 ? GameEngine.Instance.World.getFaction(userInfo.factionID) : null;
			if (faction != null)
			{
				details += "\n" + SK.Text("UserInfoScreen_Faction", "Faction") + ": " + faction.factionName;
			}
			// The achievements line appears only when the list exists and shows its count, not its
			// entries.
			if (userInfo.achievements != null)
			{
				details += "\n" + SK.Text("GENERIC_Achievements", "Achievements") + ": " + userInfo.achievements.Count;
			}

			CSDLabel info = CSDLabel.BodyText();
			info.Color = AssetLoader.styleManager.DarkTextColor();
			info.Alignment = CSD_Text_Alignment.TOP_LEFT;
			info.Text = details;
			info.Position = new Point(name.X, name.Rectangle.Bottom + InterfaceMgr.border);
			info.Size = new Size(Width - info.X, Height - info.Y);
			addControl(info);
		}
	}
}
