/*
 * Shows the vassalage popup for one village. The constructor asks the vassals manager to load that
 * village's data. The load callback stores the liege lord and vassal lists and builds the popup,
 * so the popup appears when the data arrives, not in EnterState. The popup either explains that
 * there is no liege lord, or shows the liege lord's name, the honour gained per day and a break
 * button. Breaking goes through a warning popup and then a server request plus a local world
 * update. A successful reply reloads the data, which rebuilds the popup. Two popup buttons open
 * the vassal list for every village or for this one.
 */
using System;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    public class ScreenState_VassalPopup : ScreenState
    {
        private int m_villageID;

        /// <summary>
        /// Set by vassalInfoCallBack and replaced after a successful break; showPopup and the break
        /// handlers read it, so they depend on a load having finished.
        /// </summary>
        private VassalInfo liegeLordInfo;
        private VassalInfo[] vassalsInfo;

        /// <summary>
        /// Buttons of the warning popup, kept so breakLiegeLord can disable both while its request
        /// is pending.
        /// </summary>
        private CSDButton cancelButton;
        private CSDButton breakButton;

        public ScreenState_VassalPopup(int villageID)
        {
            m_villageID = villageID;
            // Loading starts here, and showPopup runs from the load callback.
            loadVassals();
        }

        #region implemented abstract members of ScreenState

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;

            ignoreDXInput = false;
            // Removes whichever popup is showing at exit, whether the main one or the warning.
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        #endregion

        private void showPopup()
        {
            CSDControl control = new CSDControl();
            // Scaled by UIScale; at a scale of 2 the panel is 1000 by 500.
            control.Size = new Size(500 * InterfaceMgr.UIScale, 250 * InterfaceMgr.UIScale);

            CSDLabel title = CSDLabel.ButtonText();
            title.Color = AssetLoader.styleManager.DarkTextColor();
            title.Alignment = CSD_Text_Alignment.TOP_LEFT;
            title.Width = control.Width;
            title.Text = SK.Text("TOUCH_Z_VassalageMenu", "Vassalage");
            title.Height = title.TextSize.Height;
            control.addControl(title);

            CSDLabel info = CSDLabel.LabelText();
            info.Position = new Point(InterfaceMgr.padding, title.Rectangle.Bottom + InterfaceMgr.padding);
            // A villageID of -1 marks no liege lord. The label then fills the panel below the
            // title, centered.
            if (liegeLordInfo.villageID == -1)
            {
                info.Text = SK.Text("TOUCH_Z_NoLiegeLord", "You currently have no Liege Lord.") +
                    Environment.NewLine + Environment.NewLine + Environment.NewLine +
                    SK.Text("TOUCH_Z_NoLiegeLordInfo", "Ask another player to be your Liege Lord in order to gain more Honour.");
                info.Width = control.Width - InterfaceMgr.padding * 2;
                info.Height = control.Height - title.Height * 2;
                info.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                control.addControl(info);
            }
            else
            {
                info.Text = SK.Text("TOUCH_Z_LiegeLordVillage", "The Liege Lord of this Village is") + ": " + liegeLordInfo.liegelordname;
                control.addControl(info);

                TouchResourceCircle hpd = new TouchResourceCircle(GameResource.HONOUR);
                hpd.Position = new Point(control.Rectangle.Right - hpd.Width - InterfaceMgr.padding, info.Rectangle.Bottom + InterfaceMgr.padding);
                // Per-second honour times 86400 gives the daily figure; for example, 0.01 per
                // second shows as 864.
                hpd.ShowCustom((liegeLordInfo.honourPerSecond * 3600f * 24f).ToString(GameEngine.NFI), AssetLoader.styleManager.DarkTextColor());
                control.addControl(hpd);

                CSDLabel hpdLabel = CSDLabel.LabelText();
                hpdLabel.Text = SK.Text("TOUCH_Z_LiegeLordHonour", "Honour gained per day from your Liege Lord");
                hpdLabel.Height = hpdLabel.TextSize.Height;
                hpdLabel.Width = control.Width - hpd.Width - InterfaceMgr.padding;
                // Centres the label vertically against the honour circle to its right.
                hpdLabel.Position = new Point(InterfaceMgr.padding, hpd.Rectangle.Top+hpd.Height/2-hpdLabel.Height/2);
                control.addControl(hpdLabel);

                CSDButton umkb = new CSDButton();
                umkb.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 4, GFXLibrary.TouchLiegeLord);
                umkb.Position = new Point(InterfaceMgr.padding, hpd.Rectangle.Bottom + InterfaceMgr.padding);
                umkb.Text.Text = SK.Text("VassalControlPanel_Break_From_Liege_Lord", "Break From Liege Lord");
                umkb.setClickDelegate(this.clickBreakLiegeLord);
                control.addControl(umkb);
            }

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(control, true);

            // With the close button hidden, the popup is left through its own buttons.
            popup.hideCloseButton();

            popup.AddButton(this.clickVassalOverview, SK.Text("TOUCH_Z_VassalOverview", "Vassal Overview"));
            popup.AddButton(this.clickVillageVassals, SK.Text("TOUCH_Z_CurrentVillageVassals", "Current Village Vassals"));
        }

        private void vassalInfoCallBack()
        {
            liegeLordInfo = GameEngine.Instance.vassalsManager.GetLiegeLord();
            vassalsInfo = GameEngine.Instance.vassalsManager.GetVassals();
            // Runs after every load, including the reload after a successful break, so the popup
            // is rebuilt from fresh data.
            this.showPopup();
        }

        private void breakLiegeLord()
        {
            // Disabling both buttons stops a second request or a return to the main popup while
            // this one is in flight.
            cancelButton.Enabled = false;
            breakButton.Enabled = false;

            int liegevillageID = liegeLordInfo.villageID;
            VillageMap vmap = GameEngine.Instance.Village;

            // The callback is registered before the request is sent so that the reply reaches
            // breakLiegeLordCallback.
            RemoteServices.Instance.set_BreakLiegeLord_UserCallBack(new RemoteServices.BreakLiegeLord_UserCallBack(breakLiegeLordCallback));
            RemoteServices.Instance.BreakLiegeLord(liegevillageID, vmap.VillageID);

            // The world is updated locally at once, without waiting for the server's answer.
            GameEngine.Instance.World.breakVassal(liegevillageID, vmap.VillageID);
        }

        private void breakLiegeLordCallback(BreakLiegeLord_ReturnType returnData)
        {
            // If the reply is not a success, nothing changes: the warning popup stays up with both
            // buttons disabled.
            if (returnData.Success)
            {
                liegeLordInfo = returnData.liegeLordInfo;
                GameEngine.Instance.World.updateUserVassals();
                // The reload ends in vassalInfoCallBack, which builds the main popup again.
                loadVassals();
            }
        }

        private void loadVassals()
        {
            GameEngine.Instance.vassalsManager.LoadVassals(m_villageID, new VassalsManager.VassalsUpdatedCallback(this.vassalInfoCallBack));
        }

        private void clickBreakLiegeLord()
        {
            int liegevillageID = liegeLordInfo.villageID;
            VillageMap vmap = GameEngine.Instance.Village;

            // Without a current village the click does nothing.
            if (vmap != null)
            {
                CSDLabel label = CSDLabel.LabelText();
                label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                label.Text = SK.Text("VassalControlPanel_BreakFromLiegeLord_Warning", "Breaking from your Liege Lord will remove any stationed troops from your village.");

                // The main popup is hidden first so that only the warning is shown.
                InterfaceMgr.Instance.getTouchOverlay().HidePopup();
                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(label, false);
                popup.hideCloseButton();

                // Cancel rebuilds the main popup from the stored data without reloading it.
                cancelButton = popup.AddButton(delegate()
                {
                    InterfaceMgr.Instance.getTouchOverlay().HidePopup();
                    showPopup();
                }, SK.Text("GENERIC_Cancel", "Cancel"));

                breakButton = popup.AddButton(this.breakLiegeLord, SK.Text("VassalControlSentLine_Break_Vassalage", "Break Vassalage"));
            }
        }

        private void clickVassalOverview()
        {
            // Passes -1 in place of this village's ID.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalList(-1));
        }

        private void clickVillageVassals()
        {
            // Opens the list for the village this popup was created for.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalList(m_villageID));
        }

    }
}
