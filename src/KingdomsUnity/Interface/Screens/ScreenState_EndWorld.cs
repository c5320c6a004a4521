/*
 * Shows the end-of-world popup: a table of how many Royal Towers each house holds, with buttons to
 * close it, open the Glory Race, find towers or end the world. showPopup reads the tower counts
 * from the world and keeps up to 14 non-empty slots. It sorts them and stacks one TowerLine row
 * per slot under a header and a gold divider, with unclaimed towers first. The End World button is
 * enabled only for the leader of the sole house holding every counted tower, and only while the
 * world has not ended. Pressing it swaps in a confirmation popup, and a successful server reply
 * marks the world ended and moves to the world-end stats screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Kingdoms;
using AssetLoading;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Helper;
using System.Drawing;
using System.Windows.Forms;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_EndWorld : ScreenState
    {
        /// <summary>
        /// Buttons created by showPopup. The End World button starts disabled and is switched on
        /// only when the ownership checks at the end of showPopup pass.
        /// </summary>
        CSDButton m_endWorldButton;
        CSDButton m_findRoyalTowersButton;
        CSDButton m_gloryRaceButton;
        CSDButton m_closeButton;

        public ScreenState_EndWorld() : base()
        {
        }

        /// <summary>
        /// Shows the shared dimmed background and stops DirectX input and the escape key from
        /// reaching other screens while the popup is up. ExitState clears the background and both
        /// flags and hides the overlay popup.
        /// </summary>
        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            this.ignoreDXInput = true;
            this.ignoreEscape = true;

            showPopup();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            this.ignoreDXInput = false;
            this.ignoreEscape = false;

            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        private void showPopup()
        {
            // houseData is indexed by house ID, with slot 0 used for unclaimed towers. yourHouseID
            // stays 0 when the player has no faction, so it never matches a real house row.
            var houseData = GameEngine.Instance.World.HouseInfo;
            FactionData yourData = GameEngine.Instance.World.YourFaction;
            int[] towerCounts = GameEngine.Instance.World.getRoyalTowerCounts();
            // Ends as the highest slot index with towers among those kept, and feeds the End World
            // check.
            int lastHouseID = -1;
            int yourHouseID = 0;
            if (yourData != null)
            {
                yourHouseID = yourData.houseID;
            }

            var houseTowers = new List<TowerSortClass>();
            // Scans slots 0 to 20 and keeps only those with towers, stopping after 14 kept slots.
            // A kept count of 1 afterwards therefore means the scan ran through all 21 slots and
            // found exactly one non-empty slot.
            for (int i = 0; i < 21; i++)
            {
                if (towerCounts[i] > 0)
                {
                    TowerSortClass towerVal = new TowerSortClass();
                    towerVal.houseID = i;
                    towerVal.count = towerCounts[i];
                    houseTowers.Add(towerVal);
                    lastHouseID = i;
                    if (houseTowers.Count == 14)
                    {
                        break;
                    }
                }
            }

            var popup = new CSDControl();
            popup.Width = 650 * InterfaceMgr.UIScale;

            // Column split: the house name sits left of midPoint and the tower count starts at it,
            // both in the header and in every TowerLine.
            int midPoint = (int)(popup.Width * 0.5f);

            CSDLabel lbl = CSDLabel.ButtonText();
            lbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            lbl.Font = FontManager.GetFont("Arial", (float)(20 * InterfaceMgr.UIScale), FontStyle.Regular);
            lbl.SetColor(AssetLoader.styleManager.LightTextColor());
            lbl.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House");
            lbl.Width = midPoint;
            lbl.Height = lbl.TextSize.Height;
            popup.addControl(lbl);

            CSDLabel lbl2 = CSDLabel.ButtonText();
            lbl2.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            lbl2.Font = FontManager.GetFont("Arial", (float)(20 * InterfaceMgr.UIScale), FontStyle.Regular);
            lbl2.SetColor(AssetLoader.styleManager.LightTextColor());
            lbl2.Text = SK.Text("EndOfWorld_TowersOwned", "Royal Towers Owned");
            lbl2.Width = popup.Width - midPoint;
            lbl2.Height = lbl2.TextSize.Height;
            lbl2.X = midPoint;
            popup.addControl(lbl2);

            CSDImage img = new CSDImage();
            img.Image = GFXLibrary.panel_black_mid_mid;
            img.SetColor(ARGBColors.Gold);
            img.Width = popup.Width;
            // The gold divider goes one border below the header row, and the table rows start at
            // its bottom.
            img.Y = lbl2.Rectangle.Bottom + InterfaceMgr.border;
            popup.addControl(img);

            // Orders by tower count descending, then by house ID ascending on ties. For example,
            // houses 3 and 1 with 5 towers each and house 7 with 2 come out as 1, 3, 7.
            houseTowers.Sort((x1, x2) =>
                {
                    int retVal = x2.count.CompareTo(x1.count);
                    if (retVal != 0)
                    {
                        return retVal;
                    }
                    return x1.houseID.CompareTo(x2.houseID);
                });

            Size towerSize = new Size(popup.Width, (int)(InterfaceMgr.minButtonSize.Height * 0.4f));
            TowerLine lastLine = null;
            // Unclaimed towers (slot 0) always get the first row right under the divider, whatever
            // their place in the sort.
            var unclaimedTowers = houseTowers.Where(x => { return (x.houseID == 0); }).ToArray();
            if (unclaimedTowers.Length > 0)
            {
                var unclaimed = unclaimedTowers.ToArray()[0];
                if (unclaimed.count > 0)
                {
                    lastLine = new TowerLine(houseData[0], yourHouseID, unclaimed.count, midPoint, towerSize);
                    lastLine.Y = img.Rectangle.Bottom;
                    popup.addControl(lastLine);
                }
            }
            foreach(var towers in houseTowers)
            {
                if (towers.houseID == 0)
                {
                    continue;
                }
                if (lastLine != null)
                {
                    // Stops adding rows once the previous row's bottom passes three quarters of
                    // the screen height, so rows past that point are simply not shown.
                    if (lastLine.Rectangle.Bottom > UnityEngine.Screen.height * 0.75f)
                    {
                        break;
                    }
                }
                var data = houseData[towers.houseID];

                var towerLine = new TowerLine(data, yourHouseID, towers.count, midPoint, towerSize);
                // The first house row goes under the divider when there was no unclaimed row,
                // otherwise under the previous row.
                if (lastLine == null)
                {
                    towerLine.Y = img.Rectangle.Bottom;
                }
                else
                {
                    towerLine.Y = lastLine.Rectangle.Bottom;
                }
                popup.addControl(towerLine);
                lastLine = towerLine;
            }

            CSDLabel blockFrontLabel = CSDLabel.LabelText();
            blockFrontLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            blockFrontLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
            blockFrontLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            blockFrontLabel.Text = "(" + SK.Text("TOUCH_Z_WorldEndInfo", "Once a House controls all of the Royal Towers, the Marshall of that House may choose to END the World") + ")";

            blockFrontLabel.Width = popup.Width;
            blockFrontLabel.Height = blockFrontLabel.TextSize.Height;
            // Sits under the last row drawn, or under the divider if no slot holds a tower.
            blockFrontLabel.Position = new Point(0, (lastLine != null ? lastLine.Rectangle.Bottom : img.Rectangle.Bottom) + InterfaceMgr.padding);
            popup.addControl(blockFrontLabel);


            popup.Height = blockFrontLabel.Rectangle.Bottom - InterfaceMgr.padding;

            var touchPopup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, false);
            touchPopup.hideCloseButton();
            touchPopup.addBorder(ARGBColors.Gold);
            touchPopup.SetColor(AssetLoader.styleManager.DarkTextColor());

            m_closeButton = touchPopup.AddButtonAlt(closePopup, SK.Text("GENERIC_Close", "Close"));
            m_gloryRaceButton = touchPopup.AddButtonAlt(openGloryRace, SK.Text("TOUCH_Y_GloryRace", "Glory Race"));
            m_findRoyalTowersButton = touchPopup.AddButtonAlt(openFindTowers, SK.Text("TOUCH_Z_FindRoyalTowers", "Find Royal Towers"));

            m_endWorldButton = touchPopup.AddButton(endWorld, SK.Text("EOW_End_World", "End World"));
            m_endWorldButton.Enabled = false;
            // Enabled only if all of these hold: the world has not ended, exactly one slot holds
            // towers, that slot is a real house rather than unclaimed, it is the player's house,
            // and the player is that house's leader.
            if (!GameEngine.Instance.World.WorldEnded)
            {
                //check if this is the player's house:
                if (houseTowers.Count == 1 && lastHouseID > 0 && lastHouseID == yourHouseID)
                {
                    var data = houseData[yourHouseID];

                    if (data != null && data.leaderUserID == RemoteServices.Instance.UserID)
                    {
                        m_endWorldButton.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the Royal Tower finder as a nested state over this one.
        /// </summary>
        private void openFindTowers()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_FindRoyalTowers ());
        }


        private void closePopup()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        private void openGloryRace()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_GloryRace());
        }

        /// <summary>
        /// Replaces the tower popup with a confirmation. Confirming disables both buttons so the
        /// request cannot be sent twice or cancelled mid-flight, registers endWorldCallback and
        /// then sends the request. Cancelling goes through closePopup.
        /// </summary>
        private void endWorld()
        {
            // just double check that the user wants to do this:
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            CSDLabel popup = CSDLabel.ButtonText();
            popup.SetColor(AssetLoader.styleManager.LightTextColor());
            popup.Text = SK.Text("TOUCH_Z_EndWorldConfirmation", "Are you sure you want to END this World?");

            TouchPopup touchPopup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popup, false);
            touchPopup.hideCloseButton();
            touchPopup.SetColor(AssetLoader.styleManager.DarkTextColor());
            touchPopup.addBorder(ARGBColors.Gold);
            CSDButton cancelBtn = touchPopup.AddButtonDelete(closePopup, SK.Text("GENERIC_Cancel", "Cancel"));
            CSDButton confirmEndBtn = touchPopup.AddButton(null, SK.Text("EOW_End_World", "End World"));
            confirmEndBtn.setClickDelegate(() =>
            {
                cancelBtn.Enabled = false;
                confirmEndBtn.Enabled = false;

                // The callback is set before EndWorld is called so the reply reaches
                // endWorldCallback.
                RemoteServices.Instance.set_EndWorld_UserCallBack(new RemoteServices.EndWorld_UserCallBack(endWorldCallback));
                RemoteServices.Instance.EndWorld();
            });
            return;
        }

        /// <summary>
        /// On success this flags the world as ended locally, which also keeps the End World button
        /// disabled on later visits. It then opens the stats popup with the normal world view as
        /// its back state. A failed reply changes nothing here.
        /// </summary>
        private void endWorldCallback(CommonTypes.EndWorld_ReturnType returnData)
        {
            if (returnData.Success)
            {
                GameEngine.Instance.World.WorldEnded = true;

                ScreenState wState = new ScreenState_WorldEndStatsPopup();
                wState.SetBackState(new ScreenState_WorldNormal());
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(wState);
            }
        }

    }
    /// <summary>
    /// Pairs a house slot with its tower count for sorting.
    /// </summary>
    class TowerSortClass
    {
        public int houseID;
        public int count;
    }
    /// <summary>
    /// One row of the table: icon and house name on the left and the tower count from
    /// ownedTowersXPos onward, all vertically centred in the given size.
    /// </summary>
    class TowerLine : CSDControl
    {
        CSDImage m_houseImg;
        CSDLabel m_houseNameLbl;
        CSDLabel m_towersOwnedLbl;

        public TowerLine(CommonTypes.HouseData houseData, int yourHouseID, int royalTowers, int ownedTowersXPos, System.Drawing.Size size)
        {
            this.Size = size;
            // Real houses get a house icon sized to 90% of the row height and centred vertically.
            // The player's own house is shown in the confirm colour with a Your House suffix.
            if (houseData.houseID > 0)
            {
                m_houseImg = new CSDImage();
                m_houseImg.Image = GFXLibrary.TouchHouseIcon(houseData.houseID);
                m_houseImg.Size = new Size((int)(size.Height * 0.9f), (int)(size.Height * 0.9f));
                m_houseImg.Y = size.Height / 2 - m_houseImg.Height / 2;
                addControl(m_houseImg);

                m_houseNameLbl = CSDLabel.LabelText();
                m_houseNameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
                m_houseNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
                m_houseNameLbl.SetColor(AssetLoader.styleManager.LightTextColor());
                m_houseNameLbl.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + houseData.houseID;
                m_houseNameLbl.X = m_houseImg.Rectangle.Right + InterfaceMgr.padding;
                m_houseNameLbl.Width = size.Width - ownedTowersXPos;
                m_houseNameLbl.Height = size.Height;

                addControl(m_houseNameLbl);
                if (yourHouseID == houseData.houseID)
                {
                    m_houseNameLbl.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
                    m_houseNameLbl.Text += " (" + SK.Text("MapFilterPanel_Your_House", "Your House") + ")";
                }
            }
            else // unclaimed towers only
            {
                // The unclaimed row has no icon, but its label starts where it would after an icon
                // so it lines up with the house names below it. It is drawn in yellow.
                m_houseNameLbl = CSDLabel.LabelText();
                m_houseNameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
                m_houseNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
                m_houseNameLbl.SetColor(ARGBColors.Yellow);
                m_houseNameLbl.Text = SK.Text("eow_UnclaimedTowers", "Unclaimed Towers");
                m_houseNameLbl.X = (int)(size.Height*0.9f) + InterfaceMgr.padding;
                m_houseNameLbl.Width = size.Width - m_houseNameLbl.Rectangle.Right - ownedTowersXPos;
                m_houseNameLbl.Height = size.Height;

                addControl(m_houseNameLbl);
            }

            m_towersOwnedLbl = CSDLabel.LabelText();
            m_towersOwnedLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_towersOwnedLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            // The count copies the name label's colour, so highlighted and unclaimed rows tint
            // both columns.
            m_towersOwnedLbl.SetColor(m_houseNameLbl.Color);
            m_towersOwnedLbl.Text = royalTowers.ToString("N", GameEngine.NFI);
            m_towersOwnedLbl.X =  ownedTowersXPos;
            m_towersOwnedLbl.Width = size.Width - ownedTowersXPos;
            m_towersOwnedLbl.Height = size.Height;
            addControl(m_towersOwnedLbl);
        }

    }
    /// <summary>
    /// Docks the Royal Tower finder menu over the dimmed background, fills it on entry and hides it
    /// on exit.
    /// </summary>
    class ScreenState_FindRoyalTowers : ScreenState
    {
        public ScreenState_FindRoyalTowers()
            : base()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            enableDockedMenu(panel.findRoyalTowersMenu, true);
            panel.popupBgd.Visible = true;
            panel.findRoyalTowersMenu.PopulateMenu();
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.findRoyalTowersMenu.Hide();
        }
    }
}
