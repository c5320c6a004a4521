/*
 * Builds the touch menu shown while a castle regiment is selected: a deselect button, a wide
 * button labelled with the regiment's current stance, a Fewer button and a Remove button.
 * populateMenu stores the castle map that the Fewer and Remove handlers later call into, so it has
 * to run before those buttons are used. Tapping the stance button flips aggressive mode for the
 * selected regiment's troop type and then restarts the current touch-interface state.
 */
using CSDButton = Kingdoms.CustomSelfDrawPanel.CSDButton;
using System.Drawing;

namespace Kingdoms
{
    class RegimentMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Set by populateMenu and used by deleteSelected and selectFewer; it stays null until the
        /// menu has been populated once.
        /// </summary>
        CastleMap castleMap;

        public RegimentMenu()
        {
            shorten(0);
        }

        public void populateMenu(CastleMap castle)
        {
            this.castleMap = castle;

            // Both rows are cleared first, so repopulating never stacks duplicate buttons; when
            // there is no village the menu is left empty.
            this.MenuContent.clearControls();
            this.clearTopRow();

            VillageMap village = GameEngine.Instance.Village;
            if (village == null)
                return;

            TouchSmallButton cancelButton = new TouchSmallButton();
            cancelButton.ImageNorm = GFXLibrary.TouchCross;
            cancelButton.Size = InterfaceMgr.minButtonSize;
            cancelButton.addLabel(CommonTypes.SK.Text("Touch_BtnDeselect", "Deselect"));
            cancelButton.setClickDelegate(closeMenu);
            this.addOption(cancelButton);

            CSDButton stanceButton = new CSDButton();
            stanceButton.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            // The heading ends with a line break so the appended stance name sits on its own line;
            // a stance outside the three listed cases leaves only the heading.
            stanceButton.Text.Text = CommonTypes.SK.Text("Touch_TroopStance", "Current Stance") + ":\n\r";
            stanceButton.setClickDelegate(toggleStance);
            TroopRegiment reg = GameEngine.Instance.Castle.SelectedRegiment();
            switch (reg.GetStance())
            {
                case TroopRegiment.Stance.AGGRESSIVE: stanceButton.Text.Text += CommonTypes.SK.Text("Touch_AggressiveStance", "Aggressive"); break;
                case TroopRegiment.Stance.DEFENSIVE: stanceButton.Text.Text += CommonTypes.SK.Text("Touch_DefensiveStance", "Defensive"); break;
                case TroopRegiment.Stance.MIXED: stanceButton.Text.Text += CommonTypes.SK.Text("Touch_MixedStance", "Mixed"); break;
            }
            this.addResource(stanceButton);

            TouchSmallButton fewerButton = new TouchSmallButton(GFXLibrary.TouchMinus, selectFewer, CommonTypes.SK.Text("Touch_Fewer", "Fewer"));
            this.addOption(fewerButton);

            this.addDeleteButton(deleteSelected);
        }

        private void closeMenu()
        {
            CastleInputState.OnDeselectRegiment.Invoke();
        }

        private void addDeleteButton(CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate deleteDelegate)
        {
            TouchSmallButton deleteBuildButton = new TouchSmallButton();
            deleteBuildButton.setClickDelegate(deleteDelegate);
            deleteBuildButton.ImageNorm = GFXLibrary.TouchEraser;
            deleteBuildButton.SetFlatIconColors(global::ARGBColors.White, AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
            deleteBuildButton.Size = InterfaceMgr.minButtonSize;
            deleteBuildButton.addLabel(CommonTypes.SK.Text("GENERIC_Remove", "Remove"));
            this.addOption(deleteBuildButton);
        }

        private void deleteSelected()
        {
            castleMap.deleteRegiment();
        }

        private void selectFewer()
        {
            castleMap.selectFewerTroops();
        }

        private void toggleStance()
        {
            TroopRegiment reg = GameEngine.Instance.Castle.SelectedRegiment();

            if (reg == null || GameEngine.Instance.Castle == null) { global::UniversalDebugLog.Log("null ref in togglestance"); return; }
            
            // Defensive and Mixed both turn aggressive mode on and Aggressive turns it off, so
            // this toggle never sets a regiment back to Mixed; the setting is applied by troop
            // type, not by regiment.
            if (reg.GetStance() == TroopRegiment.Stance.DEFENSIVE || reg.GetStance() == TroopRegiment.Stance.MIXED)
            {
                GameEngine.Instance.Castle.setTroopAggressiveMode(reg.TroopType, true);
            }
            else
            {
                GameEngine.Instance.Castle.setTroopAggressiveMode(reg.TroopType, false);
            }
            
            // The stance label text is only written in populateMenu, so without this restart the
            // button would keep showing the old stance.
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }
    }
}
