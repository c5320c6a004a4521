/*
 * Screen state that shows a popover over a clicked village, letting the player place their first
 * village in that village's county. The constructor resolves the county and its name and decides
 * whether the county is full from the world's AvailableCounties. EnterState puts the map into
 * start-county picking and builds a panel with the county name and a single button: a disabled
 * County Full button, or Place Village, which moves to ScreenState_RequestingVillage. ExitState
 * clears the clicked village, ends picking, restores the map filter and hides the popover.
 */
using System;

using Kingdoms;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;

using System.Drawing;
using UnityEngine;
using AssetLoading;
using KingdomsUnity.Interface.ComponentSections;
using KingdomsUnity.Interface;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CSDLabel = Kingdoms.CustomSelfDrawPanel.CSDLabel;
using CSDButton = Kingdoms.CustomSelfDrawPanel.CSDButton;

namespace KingdomsUnity.Interface.Screens.ScreenStates {
    class ScreenState_SelectStartingCounty : ScreenState {
        private int m_countyID;
        private int m_villageID;
        private TouchUIComponents.GenericGridPopoverLayout genericGridPopover = null;
        string name = string.Empty;
        /// <summary>
        /// Starts as full, so the county counts as open only when the lookup below proves it.
        /// </summary>
        bool full = true;
        public ScreenState_SelectStartingCounty(int villageID) {
            m_villageID = villageID;
            m_countyID = GameEngine.Instance.World.getCountyFromVillageID(m_villageID);
            name = GameEngine.Instance.World.getCountyName(m_countyID);

            // If AvailableCounties was never filled, the county stays full and no alert or log
            // appears.
            if (GameEngine.Instance.World.AvailableCounties != null) {
                if (GameEngine.Instance.World.AvailableCounties.ContainsKey(m_countyID)) {
                    // Any stored available value other than -1000 marks the county as open.
                    if (GameEngine.Instance.World.AvailableCounties[m_countyID].available != -1000) {
                        full = false;
                    }
                } else {
                    // A county missing from the dictionary also stays full, with an alert naming
                    // its ID.
                    InterfaceMgr.Instance.showAlert(m_countyID + " wasn't in available counties");
                }
                // Logs the value of full itself, so true here means the county was treated as
                // full.
                UniversalDebugLog.Log(m_countyID + " in available counties: " + full);
            }
        }

        public override void EnterState(TouchInterfacePanel panel) {
            GameEngine.Instance.World.PickingStartCounty = true;
            GameEngine.Instance.World.worldMapFilter.setFilterMode(WorldMapFilter.MapFilterMode.PICK_START_COUNTY);
            GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages = false;
            Rectangle rect = GameEngine.Instance.World.getVillageDrawRectangle(m_villageID);
            // The popover is anchored to the clicked village's draw rectangle on the map.
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(rect, true);

            CSDControl layoutPanel = new CSDControl();


            CSDLabel nameLabel = CSDLabel.LabelText();
            nameLabel.Text = name;
            nameLabel.Size = new Size(5000, InterfaceMgr.textFieldheight);
            // After the wide first size, the label is shrunk to its measured text size, so its
            // width is the text's width.
            nameLabel.Size = nameLabel.TextSize;
            layoutPanel.addControl(nameLabel);

            CSDButton button;
            if (full) {
                button = CSDButton.StandardButton(SK.Text("TOUCH_X_CountyFull", "County Full"));
                button.Enabled = false;
                button.tint = AssetLoader.styleManager.ButtonNormalColor();
            } else {
                button = CSDButton.StandardButton(SK.Text("TOUCH_X_PlaceVillage", "Place Village"));
                button.setClickDelegate(pickCounty);
                button.tint = AssetLoader.styleManager.ButtonConfirmColor();
            }

            // The button sits one padding gap below the label.
            button.Y = nameLabel.Rectangle.Bottom + InterfaceMgr.padding;
            layoutPanel.addControl(button);
            // Panel width is the wider of the two controls and height ends at the button's bottom
            // edge. For example, a 120-wide label over a 200-wide button gives a 200-wide panel,
            // and the label is then centred within it.
            layoutPanel.Size = new Size(Math.Max(button.Width, nameLabel.Width), button.Rectangle.Bottom);

            nameLabel.centerHorizontally(0);
            button.centerHorizontally(button.Y);

            popover.AttachLayout(layoutPanel);
        }

        private void pickCounty() {
            // The request goes out for the county ID, not the clicked village.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new Login.ScreenState_RequestingVillage(m_countyID));
        }
        public override void ExitState(TouchInterfacePanel panel) {
            // -1 clears the clicked village so no village stays selected after the popover closes.
            GameEngine.Instance.World.LastClickedVillage = -1;
            GameEngine.Instance.World.PickingStartCounty = false;
            // Restores the neutral filter mode, as ScreenState_PickCounty does.
            GameEngine.Instance.World.worldMapFilter.setFilterMode(WorldMapFilter.MapFilterMode.DISPLAY_NEUTRAL);
            GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages = true;
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }
    }
}
