/*
 * Shows the prize wheel popup in one of two layouts chosen by the constructor argument: the
 * default -10 gives the wheel-selection layout with a Close button, and any other value gives the
 * spin layout for that wheel type. Both layouts go through initPopup, which hides any popup
 * already open, then shows the new one with a gold border and no built-in close button. Input and
 * escape are ignored while the state is active.
 */
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_PrizeWheel : ScreenState
    {
        /// <summary>
        /// The value -10 selects the selection layout; any other value is passed to the spin
        /// layout.
        /// </summary>
        int m_wheelType;

        public ScreenState_PrizeWheel(int wheelType = -10)
        {
            m_wheelType = wheelType;
        }

        public override void EnterState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            ignoreEscape = true;

            if (m_wheelType == -10)
            {
                TouchPopup popup = initPopup(new SelectPrizeWheelLayout(), true);
                popup.AddButtonAlt(closePopup, SK.Text("GENERIC_Close", "Close"));
            }
            else
            {
                // The spin layout gets no Close button and passes false as the tap flag.
                TouchPopup popup = initPopup(new SpinPrizeWheelLayout(m_wheelType), false);
            }
        }

        public override void ExitState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            ignoreEscape = false;
            
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Any open popup is hidden first, so only this one is shown. Existing borders are removed
        /// before the gold one is added, so exactly one border remains.
        /// </summary>
        TouchPopup initPopup(CSDControl layout, bool closeOnTap)
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(layout, closeOnTap);
            popup.hideCloseButton();
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.removeBorders();
            popup.addBorder(ARGBColors.Gold);
            return popup;
        }

        void closePopup ()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
