/*
 * Opens the docked shield editor menu and fills it. On exit it lets the editor finish with OnClose
 * before hiding, then frees unreferenced assets and forces a garbage collection.
 */
using System;
using UnityEngine;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ShieldEditor : ScreenState
    {
        public ScreenState_ShieldEditor()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            enableDockedMenu(panel.shieldEditorMenu, false);
            panel.shieldEditorMenu.PopulateMenu();
            panel.shieldEditorMenu.ShowMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // OnClose is called before Hide so the menu can act while it is still open.
            panel.shieldEditorMenu.OnClose(); 

            panel.popupBgd.Visible = false;
            panel.shieldEditorMenu.Hide();

            // Runs after the menu is hidden, so assets the editor no longer references can be
            // unloaded.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
