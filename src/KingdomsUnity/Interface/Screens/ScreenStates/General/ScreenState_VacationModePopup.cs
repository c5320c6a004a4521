/*
 * Runs the vacation-mode flow as a screen state. On entry it checks eligibility. With no vacations
 * left, or without an active premium token, it shows an information popup or a store link.
 * Otherwise it shows a popup with a 3–15 day slider. The slider's change delegate keeps
 * numberOfDays and its label in sync. Yes replaces that popup with a second confirmation, and that
 * confirmation's Yes sends the request through RemoteServices. The callback either forces a logout
 * or shows an error popup. vacationConfirmation must run before startVacation, because it stores
 * the two buttons that startVacation disables.
 */
namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    using System;
    using System.Drawing;
    using System.Linq;
    using CommonTypes;
    using Kingdoms;
    using KingdomsUnity.Interface;
    using KingdomsUnity.Interface.Screens;
    using KingdomsUnity.Interface.TouchUIComponents;
    using static Kingdoms.CustomSelfDrawPanel;
    using Kingdoms.Unity.Game;

    public class ScreenState_VacationModePopup : ScreenState
    {
        /// <summary>
        /// Chosen vacation length in days. It is seeded from the slider's initial value and is what
        /// gets sent to the server.
        /// </summary>
        private int numberOfDays;
        /// <summary>
        /// Label above the slider that shows the current day count. onHandleDragged rewrites it.
        /// </summary>
        private CSDLabel vacationDaysLabel;
        private CSDTrackBar slider;
        /// <summary>
        /// Yes and Cancel buttons of the second confirmation popup. They are assigned in
        /// vacationConfirmation and disabled in startVacation.
        /// </summary>
        private CSDButton yesButton;
        private CSDButton cancelButton;
        private const int MIN_DAYS_VACATION = 3;
        private const int MAX_DAYS_VACATION = 15;

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // Both input flags are raised before checkIfEligible opens any popup. ExitState lowers
            // only ignoreDXInput.
            ignoreDXInput = true;
            ignoreEscape = true;
            this.checkIfEligible();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;

            // Hides whichever popup of this flow is currently shown: the eligibility message, the
            // slider, the confirmation or the error.
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Picks one of three popups. The vacation count is tested before premium status, so an
        /// account with zero vacations sees the "none available" message even if it is premium.
        /// </summary>
        private void checkIfEligible()
        {
            if (GameEngine.Instance.World.NumVacationsAvailable <= 0)
            {
                CSDLabel label = CSDLabel.LabelText();

                label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                // VacationNot30Days only changes the wording of the no-vacations message. In both
                // cases the single OK button leaves the state.
                if (GameEngine.Instance.World.VacationNot30Days)
                {
                    label.Text = SK.Text("VM_None_Available_30Days", "Vacation Mode is not available to you at this time. Your account must be at least 30 days old to be able to access Vacation Mode.");
                }
                else
                {
                    label.Text = SK.Text("VM_None_Available", "You have no Vacations Available at the current time.");
                }
                label.Size = new Size(350 * InterfaceMgr.UIScale, 200 * InterfaceMgr.UIScale);

                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(label, true);
                popup.hideCloseButton();
                // OK goes through closePopup, which taps out of the menu and so ends this screen
                // state.
                popup.AddButton(new CSDControl.CSD_ClickDelegate(this.closePopup), SK.Text("GENERIC_OK", "OK"));
            }
            else if (GameEngine.Instance.World.isAccount730Premium())
            {
                this.showVacationModePopup();
            }
            else
            {
                CSDLabel label = CSDLabel.LabelText();

                label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                label.Text = SK.Text("VM_Not_Premium", "Vacation Mode requires you to have a 7 day or 30 day Premium Token active.");
                label.Size = new Size(325 * InterfaceMgr.UIScale, 150 * InterfaceMgr.UIScale);

                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(label, true);
                popup.hideCloseButton();
                // The non-premium popup's only button opens the store as a reversible state
                // change, passing 0 to the store screen.
                popup.AddButton(new CSDControl.CSD_ClickDelegate(delegate()
                {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Store(0));
                }), SK.Text("Touch_GoToStore", "Go To Store"));
            }
        }

        /// <summary>
        /// Builds the day-selection popup. A container control holds the warning text, the slider
        /// with its min and max labels, the day-count label, and Yes/No buttons placed just below
        /// the container.
        /// </summary>
        private void showVacationModePopup()
        {
            CSDControl control = new CSDControl();
            CSDLabel label = CSDLabel.LabelText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            this.slider = new CSDTrackBar();
            // In a special world the warning gains three extra paragraphs. The container therefore
            // grows from 500x350 to 900x425 (times UIScale), and the slider from 6 to 10 minimum
            // button widths.
            if (GameState.inSpecialWorld)
            {
                label.Text = SK.Text("VM_start_vacation_warning1", "You are about to enter Vacation Mode.") + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning2", "During this time all your villages will be protected from new attacks across all worlds, but you will be unable to cancel this for 3 days and you will have no access to your account during this period.") + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning10", "IMPORTANT: Special World Warning.") + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning11", "You are currently playing in a special world") + " : " + GameState.specialWorldName + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning12", "SPECIAL WORLDS CANNOT BE PROTECTED BY VACATION MODE. If you continue with applying Vacation Mode to your Stronghold Kingdoms account, your villages within the special world will not be protected by Vacation Mode leaving them vulnerable and you will not be able to login to the special world.") + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning3", "Are you sure you wish to start Vacation Mode? ");
                control.Size = new Size(900 * InterfaceMgr.UIScale, 425 * InterfaceMgr.UIScale);
                label.Size = new Size(900 * InterfaceMgr.UIScale, 300 * InterfaceMgr.UIScale);
                this.slider.Create(InterfaceMgr.minButtonSize.Width * 10, InterfaceMgr.minButtonSize.Height);
            }
            else
            {
                label.Text = SK.Text("VM_start_vacation_warning1", "You are about to enter Vacation Mode.") + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning2", "During this time all your villages will be protected from new attacks across all worlds, but you will be unable to cancel this for 3 days and you will have no access to your account during this period.") + System.Environment.NewLine + System.Environment.NewLine +
                        SK.Text("VM_start_vacation_warning3", "Are you sure you wish to start Vacation Mode? ");
                control.Size = new Size(500 * InterfaceMgr.UIScale, 350 * InterfaceMgr.UIScale);
                label.Size = new Size(500 * InterfaceMgr.UIScale, 225 * InterfaceMgr.UIScale);
                this.slider.Create(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.minButtonSize.Height);
            }
            control.addControl(label);
            // Slider range is 3 to 15 days in steps of 1, starting at 3. The literal 3 in the day
            // label and min label and the literal 15 in the max label repeat these values, so
            // change them together.
            this.slider.Min = 3;
            this.slider.StepValue = 1;
            this.slider.Max = 15;
            this.slider.Value = 3;
            this.slider.setValueChangeDelegate(new CSDControl.CSD_ValueChangedDelegate(this.onHandleDragged));
            // Centres the slider horizontally. For example, a 500-wide container and a 200-wide
            // slider give x = 150. Vertically, the slider's centre sits two paddings above the
            // container's bottom edge.
            this.slider.Position = new Point((control.Width / 2) - (this.slider.Width / 2), control.Rectangle.Bottom - (this.slider.Height / 2) - (InterfaceMgr.padding * 2));
            control.addControl(this.slider);
            // Seeding from the slider means that confirming without dragging sends 3 days.
            this.numberOfDays = this.slider.Value;
            this.vacationDaysLabel = CSDLabel.LabelText();
            this.vacationDaysLabel.SetFontStyle(FontStyle.Regular);
            this.vacationDaysLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            this.vacationDaysLabel.Size = new Size(this.slider.Width, this.vacationDaysLabel.TextSize.Height);
            this.vacationDaysLabel.Text = SK.Text("TOUCH_Z_VacationDays", "Vacation days") + ": " + 3;
            // Places the day label one padding above the slider, centred horizontally.
            this.vacationDaysLabel.Position = new Point(control.Width / 2 - this.vacationDaysLabel.Width / 2, this.slider.Rectangle.Top - this.vacationDaysLabel.Height - InterfaceMgr.padding);
            control.addControl(this.vacationDaysLabel);

            CSDLabel labelMin = CSDLabel.LabelText();
            labelMin.SetFontStyle(FontStyle.Regular);
            labelMin.Text = 3.ToString();
            // Places the min label one padding left of the slider, vertically centred on it. The
            // max label mirrors this on the right.
            labelMin.Position = new Point(this.slider.Rectangle.Left - labelMin.Width - InterfaceMgr.padding, this.slider.Rectangle.Top + this.slider.Height / 2 - labelMin.Height / 2);
            control.addControl(labelMin);

            CSDLabel labelMax = CSDLabel.LabelText();
            labelMax.SetFontStyle(FontStyle.Regular);
            labelMax.Text = 15.ToString();
            labelMax.Position = new Point(this.slider.Rectangle.Right + InterfaceMgr.padding, this.slider.Rectangle.Top + this.slider.Height / 2 - labelMax.Height / 2);
            control.addControl(labelMax);

            CSDButton button = CSDButton.StandardButton(SK.Text("GENERIC_Yes", "Yes"));
            // Yes and No sit below the container's bottom edge, each three paddings from the
            // horizontal centre, with Yes on the left.
            button.Position = new Point(control.Width / 2 - button.Width - (InterfaceMgr.padding * 3), control.Rectangle.Bottom + InterfaceMgr.padding);
            button.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.vacationConfirmation));
            control.addControl(button);

            CSDButton button2 = CSDButton.StandardButton(SK.Text("GENERIC_No", "No"));
            button2.Position = new Point(control.Width / 2 + (InterfaceMgr.padding * 3), control.Rectangle.Bottom + InterfaceMgr.padding);
            button2.setClickDelegate(new CSDControl.CSD_ClickDelegate(this.closePopup));
            control.addControl(button2);

            // The close button is hidden, so the only ways out are Yes or No.
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(control, false);
            popup.hideCloseButton();
        }

        /// <summary>
        /// Value-change delegate for the slider. It copies the slider value into numberOfDays and
        /// refreshes the label. For example, dragging to 7 makes the label end with ": 7".
        /// </summary>
        private void onHandleDragged()
        {
            this.numberOfDays = this.slider.Value;
            this.vacationDaysLabel.Text = SK.Text("TOUCH_Z_VacationDays", "Vacation days") + ": " + numberOfDays;
        }

        /// <summary>
        /// Shared exit for the OK, No, Cancel and Close buttons. Tapping out of the menu leaves
        /// this state, which triggers ExitState.
        /// </summary>
        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Hides the slider popup and shows a final confirmation that repeats the chosen
        /// numberOfDays. Its Yes button leads to startVacation.
        /// </summary>
        private void vacationConfirmation()
        {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            CSDLabel label = CSDLabel.LabelText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            label.Text = SK.Text("TOUCH_Z_VacationConfirmation1", "Are you sure you want to go into Vacation Mode?") + System.Environment.NewLine + System.Environment.NewLine +
                 SK.Text("TOUCH_Z_VacationConfirmation2", "You will not be able to log in back into the game for the first 3 days!") + System.Environment.NewLine + System.Environment.NewLine +
                 SK.Text("TOUCH_Z_VacationDays", "Vacation days") + ": " + this.numberOfDays;

            label.Size = new Size(325 * InterfaceMgr.UIScale, 200 * InterfaceMgr.UIScale);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(label, false);
            popup.hideCloseButton();
            // Both buttons are kept in fields so startVacation can disable them once the request
            // is sent.
            cancelButton = popup.AddButtonAlt(new CSDControl.CSD_ClickDelegate(this.closePopup), SK.Text("GENERIC_Cancel", "Cancel"));
            yesButton = popup.AddButtonAlt(new CSDControl.CSD_ClickDelegate(this.startVacation), SK.Text("GENERIC_Yes", "Yes"));
        }

        /// <summary>
        /// Disables both confirmation buttons so the request is sent once. It registers the
        /// callback before calling SetVacationMode, so the reply is routed to
        /// SetVacationMode_callback.
        /// </summary>
        private void startVacation()
        {
            CSDLabel v_loadingLabel = CSDLabel.LabelText();

            yesButton.Enabled = false;
            cancelButton.Enabled = false;

            RemoteServices.Instance.set_SetVacationMode_UserCallBack(new RemoteServices.SetVacationMode_UserCallBack(this.SetVacationMode_callback));
            RemoteServices.Instance.SetVacationMode(this.numberOfDays);
        }

        private void SetVacationMode_callback(CommonTypes.SetVacationMode_ReturnType returnData)
        {
            // On success the game logs out at once. On failure the confirmation popup, whose
            // buttons stay disabled, is replaced by an error popup built from the returned error
            // code and ID.
            if (returnData.Success)
            {
                GameEngine.Instance.forceLogout();
            }
            else
            {
                CSDLabel label = CSDLabel.LabelText();

                label.Text = SK.Text("VM_Error", "Vacation Error") + System.Environment.NewLine + System.Environment.NewLine +
                    CommonTypes.ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID);

                InterfaceMgr.Instance.getTouchOverlay().HidePopup();

                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(label, true);
                popup.hideCloseButton();
                popup.AddButton(new CSDControl.CSD_ClickDelegate(this.closePopup), SK.Text("GENERIC_Close", "Close"));
            }
        }
    }
}
