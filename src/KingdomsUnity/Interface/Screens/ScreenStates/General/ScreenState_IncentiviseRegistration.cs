/*
 * Shows a popup that encourages the player to name their avatar and verify their email, and opens
 * the account-setup screen on Confirm. While the state is active it sets ignoreDXInput and
 * ignoreEscape and shows the popup background; on exit it restores both flags and hides the
 * background and the popup. If the constructor flag was set, exit also resets the stored login
 * count to zero and writes it to PlayerPrefs. The popup stacks a header, a banner image with three
 * step captions and a mask laid over it, and a description.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using UnityEngine;
using AssetLoading;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    public class ScreenState_IncentiviseRegistration : ScreenState
    {
        /// <summary>
        /// This flag is set only by the constructor and decides whether ExitState clears the login
        /// count.
        /// </summary>
        bool m_resetLoginCount;

        public ScreenState_IncentiviseRegistration(bool resetLoginCount = false)
        {
            m_resetLoginCount = resetLoginCount;
        }

        public override void EnterState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            ignoreEscape = true;
            showPopup();
        }

        public override void ExitState (TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
            ignoreEscape = false;

            if (m_resetLoginCount)
            {
                // The count is reset in memory and also saved under the PlayerPrefs key, so the
                // zero persists. This happens on every run of ExitState, whichever button led
                // there.
                Program.mySettings.LoginCount = 0;
                PlayerPrefs.SetInt("MYSETTINGS_LoginCount", Program.mySettings.LoginCount);
            }
            
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }
        
        void showPopup()
        {
            CSDControl mainControl = new CSDControl();
            mainControl.Width = 600 * InterfaceMgr.UIScale;

            CSDLabel desc = CSDLabel.HeaderText();
            desc.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            desc.SetColor(AssetLoader.styleManager.LightTextColor());
            desc.Font = FontManager.GetFont ("Arial", AssetLoader.styleManager.HeaderTextSize());
            desc.Text = SK.Text("TOUCH_Z_IncentiviseTitle", "Get 5 Free Card Packs");
            desc.Size = new Size(mainControl.Width, desc.TextSize.Height);
            mainControl.addControl(desc);

            // The banner is scaled to the popup width while keeping its aspect ratio. A 1200×600
            // image has aspect 2, so at width 600 it is drawn 600×300.
            BaseImage img = GFXLibrary.IncentiviseRegistration;
            float aspect = (float)img.Width / (float)img.Height;
            float width = mainControl.Width;

            CSDImage incentiviseImg = new CSDImage();
            incentiviseImg.Image = (UnityImage)img;
            incentiviseImg.Size = new Size((int)width, (int)(width / aspect));
            mainControl.addControl(incentiviseImg);
            // centerHorizontally is called after addControl, with the Y just below the header plus
            // padding.
            incentiviseImg.centerHorizontally(desc.Rectangle.Bottom + InterfaceMgr.padding);

            // The banner width, minus a border on each outer edge, is split into three equal
            // blocks, and each block then loses a border on both sides. With width 600 and border
            // 5: (600 − 10) / 3 = 196 by integer division, minus 10 gives 186.
            int textBlockWidth = (incentiviseImg.Width - InterfaceMgr.border*2) / 3 - InterfaceMgr.border*2;
            // The captions take 15% of the banner height, which is 45 for a 300-tall banner.
            int textBlockHeight = (int)(incentiviseImg.Height * 0.15f);

            CSDLabel topLabel = CSDLabel.ButtonText();
            topLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            topLabel.Font = FontManager.GetFont ("Arial", AssetLoader.styleManager.ButtonTextSize());
            topLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            topLabel.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            topLabel.Text = SK.Text("TOUCH_Z_Incentivise1", "1. Name Your Lord");
            topLabel.Size = new Size(textBlockWidth, textBlockHeight);
            topLabel.FitTextOnRow();
            topLabel.Position = new Point(InterfaceMgr.border, InterfaceMgr.padding);
            // The captions are children of the image, so their positions are relative to the
            // banner. The first sits one border in from the left, the second is centred, and the
            // third ends one border from the right edge.
            incentiviseImg.addControl(topLabel);

            CSDLabel topLabel2 = CSDLabel.ButtonText();
            topLabel2.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            topLabel2.Font = FontManager.GetFont ("Arial", AssetLoader.styleManager.ButtonTextSize());
            topLabel2.SetColor(AssetLoader.styleManager.LightTextColor());
            topLabel2.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            topLabel2.Text = SK.Text("TOUCH_Z_Incentivise2", "2. Verify Your Email");
            topLabel2.Size = new Size(textBlockWidth, textBlockHeight);
            topLabel2.FitTextOnRow();
            topLabel2.Position = new Point(incentiviseImg.Width/2 - topLabel2.Width/2, InterfaceMgr.padding);
            incentiviseImg.addControl(topLabel2);

            CSDLabel topLabel3 = CSDLabel.ButtonText();
            topLabel3.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            topLabel3.Font = FontManager.GetFont ("Arial", AssetLoader.styleManager.ButtonTextSize());
            topLabel3.SetColor(AssetLoader.styleManager.LightTextColor());
            topLabel3.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            topLabel3.Text = SK.Text("TOUCH_Z_Incentivise3", "3. Get FREE Cards!");
            topLabel3.Size = new Size(textBlockWidth, textBlockHeight);
            topLabel3.FitTextOnRow();
            topLabel3.Position = new Point(incentiviseImg.Width - topLabel3.Width - InterfaceMgr.border, InterfaceMgr.padding);
            incentiviseImg.addControl(topLabel3);

            CSDExtendingPanel mask = new CSDExtendingPanel();
            mask.Size = incentiviseImg.Size;
            mask.CreateInverseWhite();
            mask.SetColor(AssetLoader.styleManager.DarkTextColor());
            // The mask covers the whole banner and is added after the three captions.
            incentiviseImg.addControl(mask);

            CSDLabel label = CSDLabel.LabelText();
            label.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            label.SetColor(AssetLoader.styleManager.LightTextColor());
            label.Text = SK.Text("TOUCH_Z_IncentiviseText", "Name your avatar and verify your email in return for 25 powerful strategy cards! Get five unique card packs designed to fill your stockpile, boost agriculture, fortify defences and crush your enemies.");
            label.Width = mainControl.Width;
            label.Height = label.TextSize.Height;
            mainControl.addControl(label);
            label.centerHorizontally(incentiviseImg.Rectangle.Bottom + InterfaceMgr.padding);

            // Unlike the stats popup, this one keeps padding below the description.
            mainControl.Height = label.Rectangle.Bottom + InterfaceMgr.padding;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(mainControl, true);
            popup.SetColor(AssetLoader.styleManager.DarkTextColor());
            popup.AddButtonAlt(closePopup, SK.Text("GENERIC_Close", "Close"));
            // Close goes through TapOutOfMenu, while Confirm switches to the account-setup state.
            popup.AddButton(openSetupAccount, SK.Text("CastleMapPanel_Confirm", "Confirm"));
            popup.hideCloseButton();
        }

        void openSetupAccount()
        {
            // The change is made reversible, so the touch interface can step back from the setup
            // screen.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_SetUsernameAndEmail());
        }

        void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
