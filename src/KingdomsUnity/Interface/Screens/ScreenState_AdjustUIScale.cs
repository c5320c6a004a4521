/*
 * Runs the popup for changing the interface scale, built from a UIScalingPopupLayout whose confirm
 * and cancel handlers end the popup. On exit, if the layout still flags a pending revert, the
 * stored scale is restored and the resolution is reapplied before the popup is hidden.
 */
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.UnityHelpers;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_AdjustUIScale : ScreenState
    {
        private UIScalingPopupLayout layout;

        public ScreenState_AdjustUIScale()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // Keeps other input from reaching the game while the scale is being previewed;
            // ExitState clears it again.
            ignoreDXInput = true;

            layout = new UIScalingPopupLayout();
            layout.populateLayout();

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, false);
            // With the close button gone, Confirm and Cancel are the only ways out, so the
            // layout's handlers decide whether a revert is needed.
            popup.hideCloseButton();
            popup.AddButton(layout.onConfirm, CommonTypes.SK.Text("GENERIC_Confirm", "Confirm"));
            popup.AddButtonDelete(layout.onCancel, CommonTypes.SK.Text("GENERIC_Cancel", "Cancel"));
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            if (layout.RevertNeeded)
            {
                // The flag is cleared before the scale is restored, so a later ExitState on the
                // same layout does not revert a second time.
                layout.RevertNeeded = false;
                InterfaceMgr.UIScale = (UIScalingFactor)UIScalingFactor.StoredValue;
                Program.ChangeResolution();
            }
            
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            ignoreDXInput = false;
            panel.popupBgd.Visible = false;
        }
    }
}
