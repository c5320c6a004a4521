/*
 * Side menu listing the player's enemies or allies, switched by two option buttons and rebuilt
 * from the world's user relations on every switch. setOption is the single entry point: it clears
 * the content, highlights one button, remembers the choice and fills the list. Each listed player
 * opens their profile when tapped. A cross button on each row resets that relationship to neutral
 * locally and on the server, then rebuilds the list.
 */
using System;
using System.Linq;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class ManageDiplomacyMenu : TouchSideMenu
    {
        private enum DiplomacyType
        {
            Enemies = 0,
            Allies
        }

        private TouchSmallButton enemiesOption;
        private TouchSmallButton alliesOption;

        /// <summary>
        /// Starts on Enemies and persists between openings, so Initialise reopens on the last tab
        /// viewed.
        /// </summary>
        private DiplomacyType selectedOption = DiplomacyType.Enemies;

        public ManageDiplomacyMenu() : base()
        {
            enemiesOption = addOption(GFXLibrary.TouchAttacks, () => setOption(DiplomacyType.Enemies));
            alliesOption = addOption(GFXLibrary.overview_peace, () => setOption(DiplomacyType.Allies));
        }

        public void Initialise()
        {
            setOption(selectedOption);
        }

        private void setOption(DiplomacyType option)
        {

            // Content is cleared first so switching tabs never mixes rows from both lists.
            ClearContent();

            switch (option)
            {
                case DiplomacyType.Enemies:
                    enemiesOption.Highlighted = true;
                    alliesOption.Highlighted = false;
                    selectedOption = DiplomacyType.Enemies;
                    showEnemies();
                    break;
                case DiplomacyType.Allies:
                    enemiesOption.Highlighted = false;
                    alliesOption.Highlighted = true;
                    selectedOption = DiplomacyType.Allies;
                    showAllies();
                    break;
            }

        }

        /// <summary>
        /// Rebuilds the current tab so that changes to UserRelations show up.
        /// </summary>
        private void refreshMenu()
        {
            setOption(selectedOption);
        }

        private void showAllies()
        {
            SetTitle(SK.Text("FactionDiplomacy_Allies", "Allies"));
            // Relations with friendly set count as allies. Every other relation appears under
            // enemies, so each relation lands in exactly one tab.
            var allies = GameEngine.Instance.World.UserRelations.Where(X => X.friendly);
            if (allies.Count() != 0)
            {
                foreach (var relationship in allies)
                {
                    addDiplomacyTile(relationship);
                }
            }
            else
            {
                // A null action leaves the placeholder row without a click handler.
                addMenuItem(GFXLibrary.TouchCross, SK.Text("TOUCH_Z_NoAllies", "You have no allies"), null);
            }
        }

        private void showEnemies()
        {
            SetTitle(SK.Text("FactionDiplomacy_Enemies", "Enemies"));
            var enemies = GameEngine.Instance.World.UserRelations.Where(X => !X.friendly);
            if (enemies.Count() != 0)
            {
                foreach (var relationship in enemies)
                {
                    addDiplomacyTile(relationship);
                }
            }
            else
            {
                addMenuItem(GFXLibrary.TouchCross, SK.Text("TOUCH_Z_NoEnemies", "You have no enemies"), null);
            }
        }

        /// <summary>
        /// Each captured relationship feeds both the row tap, which opens that user's info screen,
        /// and its cross button.
        /// </summary>
        private void addDiplomacyTile(UserRelationship relationship)
        {
            var item = addMenuItem(GFXLibrary.TouchPlayer, relationship.userName, () =>  InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_UserInfo(relationship.userID)));

            var clearButton = new CSDImage();
            clearButton.Image = GFXLibrary.TouchCross;
            clearButton.setClickDelegate(() => setAsNeutral(relationship));
            item.addControl(clearButton);
            // Positioned after being added to the row so it sits at the row's right edge, inset by
            // padding.
            clearButton.centerVertically(item.Rectangle.Right - clearButton.Width - InterfaceMgr.padding);
        }

        private void setAsNeutral(UserRelationship relationship)
        {
            // Writes relationship value 0 to the local world state first, so the refreshed list
            // reflects the change without waiting for the server.
            GameEngine.Instance.World.setUserRelationship(relationship.userID, 0, relationship.userName);
            // The server request is sent with a null callback, so no response handler runs for it.
            RemoteServices.Instance.set_CreateUserRelationship_UserCallBack(null);
            RemoteServices.Instance.CreateUserRelationship(relationship.userID, 0);
            refreshMenu();
        }

    }
}
