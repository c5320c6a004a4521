/*
 * Lets the player set another user's diplomatic relationship to neutral, ally or enemy from a
 * small touch popup. The constructor reads the current relationship once and maps its sign to a
 * label text. The popup shows the user's name, that text and three buttons, and highlights the
 * button whose value matches exactly. Each button writes the new value into the local world state,
 * sends the same value to the server with no reply callback, and then leaves the menu.
 */
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_SetDiplomacyPopup : ScreenState
    {
        /// <summary>
        /// The target user's ID and name are used for both the local update and the server request.
        /// </summary>
        WorldMap.CachedUserInfo m_userInfo;
        /// <summary>
        /// This is read only in the constructor, so a relationship change made elsewhere while the
        /// popup is open does not update it.
        /// </summary>
        int diplomacyID;
        string diplomacyText;

        public ScreenState_SetDiplomacyPopup(WorldMap.CachedUserInfo userInfo)
        {
            m_userInfo = userInfo;
            diplomacyID = GameEngine.Instance.World.getUserRelationship(m_userInfo.userID);

            // The text follows the sign: 0 gives Neutral, any positive value gives Ally and any
            // negative value gives Enemy.
            if (diplomacyID == 0)
            {
                diplomacyText = SK.Text("GENERIC_Neutral", "Neutral");
            }
            else if (diplomacyID > 0)
            {
                diplomacyText = SK.Text("GENERIC_Ally", "Ally");
            }
            else if (diplomacyID < 0)
            {
                diplomacyText = SK.Text("GENERIC_Enemy", "Enemy");
            }
        }

        public override void EnterState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            showPopup();
        }

        public override void ExitState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        void showPopup()
        {
            CSDControl mainControl = new CSDControl();
            // The width is a fifth of the screen width in pixels, for example 384 on a 1920-wide
            // screen, and is not multiplied by UIScale. The buttons take 90% of it, which is 345.
            mainControl.Width = UnityEngine.Screen.width / 5;

            CSDLabel userNameLbl = CSDLabel.ButtonText();
            userNameLbl.Text = m_userInfo.userName;
            userNameLbl.Size = new Size(mainControl.Width, userNameLbl.TextSize.Height);
            userNameLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            mainControl.addControl(userNameLbl);

            CSDLabel currentDiplomacyLbl = CSDLabel.LabelText();
            currentDiplomacyLbl.Text = SK.Text("GENERIC_Current_Relationship", "Current Relationship");
            currentDiplomacyLbl.Size = new Size(mainControl.Width, currentDiplomacyLbl.TextSize.Height);
            currentDiplomacyLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            currentDiplomacyLbl.Position = new Point(0, userNameLbl.Rectangle.Bottom + InterfaceMgr.border);
            mainControl.addControl(currentDiplomacyLbl);

            CSDLabel diplomacyLbl = CSDLabel.LabelText();
            diplomacyLbl.Text = diplomacyText;
            diplomacyLbl.Size = new Size(mainControl.Width, diplomacyLbl.TextSize.Height);
            diplomacyLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            diplomacyLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize());
            diplomacyLbl.Position = new Point(0, currentDiplomacyLbl.Rectangle.Bottom + InterfaceMgr.border);
            mainControl.addControl(diplomacyLbl);

            CSDButton neutralBtn = new CSDButton();
            neutralBtn.SetAsWideCircle((int)(mainControl.Width * 0.9f));
            neutralBtn.Text.Text = SK.Text("FactionsDiplomacy_Set_as_neutral", "Set As Neutral");
            neutralBtn.setClickDelegate(setAsNeutral);
            mainControl.addControl(neutralBtn);
            neutralBtn.centerHorizontally(diplomacyLbl.Rectangle.Bottom + InterfaceMgr.padding * 2);

            CSDButton allyBtn = new CSDButton();
            allyBtn.SetAsWideCircle((int)(mainControl.Width * 0.9f));
            allyBtn.Text.Text = SK.Text("FactionsDiplomacy_Set_as_ally", "Set As Ally");
            allyBtn.setClickDelegate(setAsAlly);
            mainControl.addControl(allyBtn);
            allyBtn.centerHorizontally(neutralBtn.Rectangle.Bottom + InterfaceMgr.border);

            CSDButton enemyBtn = new CSDButton();
            enemyBtn.SetAsWideCircle((int)(mainControl.Width * 0.9f));
            enemyBtn.Text.Text = SK.Text("FactionsDiplomacy_Set_as_enemy", "Set As Enemy");
            enemyBtn.setClickDelegate(setAsEnemy);
            mainControl.addControl(enemyBtn);
            enemyBtn.centerHorizontally(allyBtn.Rectangle.Bottom + InterfaceMgr.border);

            // Only 0, 1 and -1 highlight a button. Any other value leaves all three buttons in
            // their default colour, while the text above still follows the sign.
            if (diplomacyID == 0)
            {
                neutralBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            }
            else if (diplomacyID == 1)
            {
                allyBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            }
            else if (diplomacyID == -1)
            {
                enemyBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            }

            // The height ends at the enemy button with no padding. The built-in close button is
            // hidden and no Close button is added.
            mainControl.Height = enemyBtn.Rectangle.Bottom;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(mainControl, true);
            popup.hideCloseButton();
        }

        /// <summary>
        /// The local world is updated first, so the interface shows the new relationship at once.
        /// The server callback is set to null, so no handler runs for the reply, and the menu is
        /// then closed.
        /// </summary>
        void setAsNeutral()
        {
            GameEngine.Instance.World.setUserRelationship(m_userInfo.userID, 0, m_userInfo.userName);
            RemoteServices.Instance.set_CreateUserRelationship_UserCallBack(null);
            RemoteServices.Instance.CreateUserRelationship(m_userInfo.userID, 0);
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        void setAsAlly()
        {
            // This follows the same sequence as setAsNeutral, with the value 1.
            GameEngine.Instance.World.setUserRelationship(m_userInfo.userID, 1, m_userInfo.userName);
            RemoteServices.Instance.set_CreateUserRelationship_UserCallBack(null);
            RemoteServices.Instance.CreateUserRelationship(m_userInfo.userID, 1);
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        void setAsEnemy()
        {
            // This follows the same sequence as setAsNeutral, with the value -1.
            GameEngine.Instance.World.setUserRelationship(m_userInfo.userID, -1, m_userInfo.userName);
            RemoteServices.Instance.set_CreateUserRelationship_UserCallBack(null);
            RemoteServices.Instance.CreateUserRelationship(m_userInfo.userID, -1);
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
	}
}
