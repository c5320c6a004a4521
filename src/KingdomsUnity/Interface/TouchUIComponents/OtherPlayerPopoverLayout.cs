/*
 * Builds the touch popover for another player. An avatar panel fills the first grid column, a
 * column of identity buttons sits beside it, and the caller's buttons go further right, with the
 * player's name and village protection status below. The constructor lays out the fixed parts and
 * the caller's buttons and fixes the panel's size. setAvatar must then be called with the cached
 * user info to fill the avatar, add the shield, faction and house buttons in column 1, and add the
 * account-name line; SetVillageInfo fills the status text. Tapping the avatar or shield opens the
 * user info screen once setAvatar has stored the user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using Kingdoms.Unity.Helper;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.UnityHelpers;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class OtherPlayerPopoverLayout : CSDControl
    {
        WorldMap.CachedUserInfo m_userInfo;
        CSDLabel name = CSDLabel.ButtonText();
        AvatarImage avatarImage = new AvatarImage();
        CSDExtendingPanel avatarMount = new CSDExtendingPanel();
        CSDLabel status = CSDLabel.BodyText();

        public OtherPlayerPopoverLayout(string text, TouchSmallButton[,] buttonArray)
        {
            Point farthestPoint = Point.Empty;
            // These are avatar dimensions scaled by UIScale. setAvatar repeats the same values
            // when it resizes the image after loading the avatar data.
            int avatarHeight = 214 * InterfaceMgr.UIScale;
            int avatarWidth = 65 * InterfaceMgr.UIScale;

            // The mount covers grid column 0, rows 0 to 2, of the small grid.
            Rectangle avatarMountRectangle = InterfaceMgr.getButtonGridRectangle(InterfaceMgr.Corner.TOPLEFT, new Rectangle(0, 0, 1, 3), InterfaceMgr.smallGridSize);
            avatarMount.Position = avatarMountRectangle.Location;
            avatarMount.Size = avatarMountRectangle.Size;
            avatarMount.CreateRounded();
            avatarMount.tint = AssetLoader.styleManager.DarkTextColor();
            avatarMount.Visible = true;
            avatarMount.setClickDelegate(showUserInfo);
            addControl(avatarMount);

            avatarImage.ChangeSize(new Size(avatarWidth, avatarHeight));
            // The image is centred horizontally in the mount and placed one border down from its
            // top.
            avatarImage.MoveAvatar(new Point(avatarMount.Width / 2 - avatarWidth / 2, InterfaceMgr.border));
            avatarImage.setClickDelegate(showUserInfo);
            avatarMount.addControl(avatarImage);


            for (int x = 0; x < buttonArray.GetLength(0); x++)
            {
                for (int y = 0; y < buttonArray.GetLength(1); y++)
                {
                    if (buttonArray[x, y] != null)
                    {
                        // Caller buttons are shifted two columns right, because column 0 holds the
                        // avatar and column 1 is kept for the shield, faction and house buttons
                        // added in setAvatar.
                        buttonArray[x, y].Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, x + 2, y);
                        addControl(buttonArray[x, y]);
                        if (buttonArray[x, y].Rectangle.Right > farthestPoint.X)
                            farthestPoint.X = buttonArray[x, y].Rectangle.Right;
                        if (buttonArray[x, y].Rectangle.Bottom > farthestPoint.Y)
                            farthestPoint.Y = buttonArray[x, y].Rectangle.Bottom;
                    }
                }
            }
            // The avatar column can be taller than the button rows, so the caption goes below
            // whichever of the two reaches lower.
            if (avatarMount.Rectangle.Bottom > farthestPoint.Y)
                farthestPoint.Y = avatarMount.Rectangle.Bottom;

            Size = new Size(farthestPoint.X, farthestPoint.Y);
            name.Size = new Size(Width, 100 * InterfaceMgr.UIScale);
            name.Color = AssetLoader.styleManager.DarkTextColor();
            name.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            name.Text = text;
            name.Position = new Point(0, farthestPoint.Y + InterfaceMgr.border);
            name.Height = name.TextSize.Height;
            addControl(name);


            addControl(status);
            status.Alignment = CSD_Text_Alignment.TOP_CENTER;
            status.Size = new Size(Width, 50 * InterfaceMgr.UIScale);
            status.centerHorizontally(name.Rectangle.Bottom + InterfaceMgr.border);
            // The panel ends at the bottom of the status area, whose height is fixed here before
            // any status text is set.
            Height = status.Rectangle.Bottom;

        }

        public void setAvatar(WorldMap.CachedUserInfo userInfo)
        {
            m_userInfo = userInfo;
            avatarImage.SetUp(userInfo.avatarData);
            
            int avatarHeight = 214 * InterfaceMgr.UIScale;
            int avatarWidth = 65 * InterfaceMgr.UIScale;

            avatarImage.ChangeSize(new Size(avatarWidth, avatarHeight));
            avatarImage.Visible = true;
            
            
            // A shield is marked as the player's own when its user ID equals the logged-in user's
            // ID. A missing texture is only logged, and the button is still added below.
            ShieldImage shield = GameEngine.Instance.World.getWorldShieldOrBlank(userInfo.userID, 47, 54);
            if (shield != null)
            {
                if (userInfo.userID == RemoteServices.Instance.UserID)
                    shield.isPlayer = true;
                if (shield.UnityTexture2D == null)
                    LogHelper.Log(LogHelper.LogLevel.ERROR, "Shield texture is null " + userInfo.userID);
            }

            if (shield != null)
            {
                TouchShieldButton shieldButton = new TouchShieldButton(shield);
                shieldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 0, Size);
                shieldButton.setClickDelegate(showUserInfo);
                addControl(shieldButton);
            }

            if (userInfo.factionID > 0)
            {
                TouchFactionButton factionButton = new TouchFactionButton(userInfo.factionID);
                factionButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 1, Size);
                addControl(factionButton);

                FactionData faction = GameEngine.Instance.World.getFaction(userInfo.factionID);
                int houseID = 0;
                if (faction != null)
                    houseID = faction.houseID;
                // The house button appears only when the player has a faction, that faction is
                // found, and its houseID is above 0.
                if (houseID > 0)
                {
                    TouchHouseButton houseButton = new TouchHouseButton(houseID);
                    houseButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 2, Size);
                    addControl(houseButton);

                }
            }

            // Render account name
            CSDLabel label = CSDLabel.ButtonText();
            label.Size = new Size(Width, 50 * InterfaceMgr.UIScale);
            label.Alignment = CSD_Text_Alignment.TOP_CENTER;
            label.Text = "(" + m_userInfo.userName + ")";
            addControl(label);
            // The label is placed relative to the panel's current Height, ending 3 scaled units
            // above the bottom, so it overlaps the status area set up by the constructor.
            label.centerHorizontally(Height - label.TextSize.Height - (3 * InterfaceMgr.UIScale));
            
        }

        public void SetVillageInfo(int villageID)
        {
            DateTime dt = VillageMap.getCurrentServerTime();
            List<ProtectionEffects> protectionEffects = GameEngine.Instance.World.GetProtectionEffects(villageID);

            status.Text = "";
            // Entries are joined with a \n\r sequence only between items, so two effects produce
            // one separator. An empty list leaves the status blank.
            foreach (ProtectionEffects pe in protectionEffects)
            {
                if (status.Text.Length > 0)
                    status.Text += "\n\r";
                status.Text += pe.ToString();
            }
        }

        void showUserInfo()
        {
            // Does nothing until setAvatar has stored the user info; after that, the user screen
            // is pushed as a nested state.
            if (m_userInfo != null)
            {
                ScreenState_UserInfo state = new ScreenState_UserInfo(m_userInfo.userID);
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(state);
            }
        }
    }
}
