/*
 * Builds the horizontal tile menu shown while placing oil pots on a castle map. populateMenu
 * stores the castle and clears the menu's content and top row. When a village exists, it then adds
 * an optional back button, an undo button and a smelter capacity display. Update refreshes that
 * display, and undo deletes through the stored castle, so populateMenu must run before either is
 * used.
 */
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
    class PlaceOilPotsMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Assigned first in populateMenu, even when the method returns early, and used by the undo
        /// button.
        /// </summary>
        CastleMap castleMap;
        TouchResourceDisplay capacity;

        public PlaceOilPotsMenu() {
            shorten(0);
        }


        public void populateMenu(CastleMap castle, CSDControl.CSD_ClickDelegate closeMenuDelegate) {
            castleMap = castle;

            MenuContent.clearControls();
            clearTopRow();

            VillageMap villageMap = GameEngine.Instance.Village;

            // Without a village the menu stays cleared. capacity keeps whatever display an earlier
            // call created.
            if (villageMap == null)
                return;

            // A back button is added only when a close delegate is given.
            if (closeMenuDelegate != null) {
                TouchSmallButton closeButton = new TouchSmallButton();
                closeButton.ImageNorm = GFXLibrary.TouchArrowDown;
                closeButton.Size = InterfaceMgr.minButtonSize;
                closeButton.addLabel(SK.Text("FORUMS_Back", "Back"));
                closeButton.setClickDelegate(closeMenuDelegate);
                addResource(closeButton);
            }
            addDeleteButton(deleteSelected);
            // A new display is created on each populated call. Update polls it.
            capacity = new TouchResourceDisplay(new GameResource[] { GameResource.SMELTER_CAPACITY });
            addResource(capacity);
        }

        private void addDeleteButton(CSDControl.CSD_ClickDelegate deleteDelegate) {
            TouchSmallButton button = new TouchSmallButton();
            button.setClickDelegate(deleteDelegate);
            button.ImageNorm = GFXLibrary.TouchEraser;
            button.SetFlatIconColors(ARGBColors.White, AssetLoader.styleManager.ButtonCancelColor());
            button.Size = InterfaceMgr.minButtonSize;
            button.addLabel(SK.Text("Touch_Undo", "Undo"));
            addOption(button);
        }

        public void Update() {
            // Update does nothing until populateMenu has created the display. After each refresh
            // the resource spacing is recomputed.
            if (capacity != null) {
                capacity.ShowResources();
                adjustResourceSpacing();
            }
        }

        private void deleteSelected() {
            castleMap.deleteRegiment();
        }
    }
}
