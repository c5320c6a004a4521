/*
 * Screen state that opens a wheel-spin popup. The default constructor keeps the sentinel -10,
 * which opens the wheel selection popup. Passing a type opens that wheel directly. An empty
 * CSDControl is given the popup's location and size, added to the panel and enabled. On exit both
 * popup kinds are closed and the control is removed.
 */
using System.Drawing;
using Kingdoms;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.Screens;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using AssetLoading;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_Wheelspins : ScreenState
    {
        CSDControl popupSquare = new CSDControl();
        /// <summary>
        /// -10 marks "no wheel type chosen". Any other value is passed to openWheelPopup as the
        /// wheel type.
        /// </summary>
        private int m_wheelType = -10;

        public ScreenState_Wheelspins()
            : base()
        {
        }

        public ScreenState_Wheelspins(int wheelType)
            : base()
        {
            m_wheelType = wheelType;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            if (m_wheelType == -10)
            {
                WheelSelectPopup newPopup = InterfaceMgr.Instance.openWheelSelectPopup();
                // popupSquare copies the opened popup's bounds, so the panel has a control
                // covering the same area.
                popupSquare.Position = newPopup.Location;
                popupSquare.Size = newPopup.Size;
            }
            else
            {
                WheelPopup newPopup = InterfaceMgr.Instance.openWheelPopup(m_wheelType);
                popupSquare.Position = newPopup.Location;
                popupSquare.Size = newPopup.Size;
            }

            panel.addControl(popupSquare);

            this.enableControl(popupSquare);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // Both close calls run whichever popup was opened, so exit does not need to know which
            // branch EnterState took.
            InterfaceMgr.Instance.closeWheelSelectPopup();
            InterfaceMgr.Instance.closeWheelPopup();

            panel.removeControl(popupSquare);
        }
    }
}
