/*
 * Fills a side menu titled "Completed Quests" with one icon and localized name for each quest ID
 * in the user's completed list.
 */
namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    using AssetLoading;
    using CommonTypes;
    using static CommonTypes.NewQuests;
    using Kingdoms;
    using static Kingdoms.WorldMap;
    using System;
    using Point = System.Drawing.Point;

    internal class UserQuestsCompleted : TouchSideMenu
    {
        public UserQuestsCompleted()
        {
        }

        public void populateMenu(CachedUserInfo userInfo)
        {
            ClearContent();
            SetTitle(SK.Text("TOUCH_Z_CompletedQuests", "Completed Quests"));
            for (int i = 0; i < userInfo.completedQuests.Count; i++)
            {
                int questTypeInt = userInfo.completedQuests[i];

                NewQuestDefinition quest = NewQuests.getNewQuestDef(questTypeInt);
                // IDs without a quest definition are skipped.
                if (quest == null)
                {
                    continue;
                }

                // Quest types past the end of the icon table use its last icon. With 10 icons,
                // type 12 uses index 9.
                BaseImage icon = GFXLibrary.quest_icons[Math.Min(quest.questType, GFXLibrary.quest_icons.Length - 1)];
                // The localization key is built from the tag. A tag "T" gives the key
                // "Z_QUESTS_T".
                string name = SK.NoStoreText("Z_QUESTS_" + quest.tagString);

                // Passes no click handler.
                addMenuItem(icon, name, null);
            }
        }
    }
}
