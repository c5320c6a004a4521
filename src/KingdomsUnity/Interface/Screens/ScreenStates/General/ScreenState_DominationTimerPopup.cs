/*
 * Shows a popup counting down to the end of a domination world. showPopup uses a single label as
 * the whole popup content, adds an OK button, and fills the label once. PerTickUpdate then
 * refreshes the label on every tick from GameEngine's remaining time. Entering shows the popup
 * background and ignores DX input and Escape; exiting clears both flags and hides the overlay
 * popup.
 */
using System;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.TouchUIComponents;


namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_DominationTimerPopup : ScreenState
    {
        /// <summary>
        /// Both the header and the countdown live in this one label; updateTimer rewrites its text
        /// as a whole.
        /// </summary>
        private CSDLabel m_timerLbl;
        
        public ScreenState_DominationTimerPopup()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;            
            ignoreDXInput = true;
            ignoreEscape = true;
            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            ignoreEscape = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void showPopup()
        {
            m_timerLbl = CSDLabel.ButtonText();
            m_timerLbl.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            m_timerLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            // This first text has the header and two line breaks but no time. The height measured
            // on the next lines therefore covers the header plus the blank lines, before
            // updateTimer adds the time.
            m_timerLbl.Text = "<b>" + SK.Text("Domination_Info", "Domination World will end in") + ":</b>\n\n";
            m_timerLbl.Width = 450 * InterfaceMgr.UIScale;
            m_timerLbl.Height = m_timerLbl.TextSize.Height;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(m_timerLbl, true);
            popup.AddButton(closePopup, SK.Text("GENERIC_OK", "OK"));
            popup.hideCloseButton();

            // Filled once here so the time shows before the first tick arrives.
            updateTimer();
        }

        /// <summary>
        /// The base update runs first, then the label is refreshed with the current time left.
        /// </summary>
        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            base.PerTickUpdate(panel);
            updateTimer();
        }

        /// <summary>
        /// Builds the time from its non-zero parts only, each padded to two digits and joined with
        /// " : ". For example, 1 day, 0 hours, 5 minutes and 30 seconds gives "01d : 05m : 30s"
        /// with the default abbreviations; the zero hours are skipped rather than shown as 00h.
        /// When every part is zero, the time string stays empty and only the header shows.
        /// </summary>
        private void updateTimer()
        {
            TimeSpan timeSpan = GameEngine.Instance.getDominationTimeLeft();
            string timerString = string.Empty;
            if (timeSpan.Days > 0)
                timerString += String.Format("{0:D2}", timeSpan.Days) + SK.Text("VillageMap_Day_Abbrev", "d");
            if (timeSpan.Hours > 0)
            {
                // A separator is added only when an earlier part was already written, so the
                // string never starts with " : ".
                if (!String.IsNullOrEmpty(timerString))
                    timerString += " : ";
                timerString += String.Format("{0:D2}", timeSpan.Hours) + SK.Text("VillageMap_Hour_Abbrev", "h");
            }
            if (timeSpan.Minutes > 0)
            {
                if (!String.IsNullOrEmpty(timerString))
                    timerString += " : ";
                timerString += String.Format("{0:D2}", timeSpan.Minutes) + SK.Text("VillageMap_Minute_Abbrev", "m");
            }
            if (timeSpan.Seconds > 0)
            {
                if (!String.IsNullOrEmpty(timerString))
                    timerString += " : ";
                timerString += String.Format("{0:D2}", timeSpan.Seconds) + SK.Text("VillageMap_Second_Abbrev", "s");
            }

            m_timerLbl.Text = "<b>" + SK.Text("Domination_Info", "Domination World will end in") + ":</b>" + "\n\n" + "<i>" + timerString + "</i>";
        }

        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
