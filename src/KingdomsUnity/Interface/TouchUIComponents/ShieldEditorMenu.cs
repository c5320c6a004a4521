/*
 * Builds a docked touch menu for editing the player's coat of arms. PopulateMenu lays out a title
 * bar and a loading message. ShowMenu then either asks the profile server which shield elements
 * are unlocked or, once a static flag records that this was done, builds the content. The server
 * callback marks each field, ordinary, subordinary and charge in ShieldFactory as unlocked and
 * editable, then calls ShowMenu again. populateContent fills four tabbed, paged thumbnail grids
 * with the unlocked items, and taps on those thumbnails or on the tabs are passed to an
 * EditableShieldDisplay, which also does the save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using Stronghold.AuthClient;
using Stronghold.ShieldClient;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Full-height side menu that draws its own controls and follows the docked-menu contract
    /// (Show, Hide, isOver, OnClose).
    /// </summary>
    class ShieldEditorMenu : CustomSelfDrawPanel.CSDImage, IDockedTouchMenu
    {
        /// <summary>
        /// Static, so it is shared by every instance: once any menu has loaded the unlocked
        /// elements, later menus skip the server request until ResetUnlockedElements clears it.
        /// </summary>
        private static bool m_hasLoadedElements = false;
        private CustomSelfDrawPanel.CSDExtendingPanel titlePanel;
        private CustomSelfDrawPanel.CSDLabel titleLbl;

        //Loading panel
        private CustomSelfDrawPanel.CSDExtendingPanel loadingMessageBackground;

        /// <summary>
        /// Holds one TouchPagedPanel per category, with IDs 0 to 3, created in populateThumbnails.
        /// </summary>
        private TouchTabbedPanel thumbnailsPanel;

        /// <summary>
        /// Preview and editing surface; created only in populateContent, so OnSave, OnTabChange and
        /// OnThumbnailClicked need content to have been built first.
        /// </summary>
        private EditableShieldDisplay shieldDisplay;

        /// <summary>
        /// Set in populateContent and toggled by OnSave while a save is pending.
        /// </summary>
        CustomSelfDrawPanel.CSDButton m_saveBtn;

        /// <summary>
        /// Set to field whenever content is built, matching the first tab.
        /// </summary>
        public Stronghold.ShieldClient.categories m_CurrentCategory;

        /// <summary>
        /// The menu always spans the full screen height; only the width comes from the caller.
        /// </summary>
        public ShieldEditorMenu(int menuWidth)
        {
            this.Size = new Size(menuWidth, Screen.height);
        }
        /// <summary>
        /// Must run before ShowMenu, because populateContent positions its controls against
        /// titlePanel and hides loadingMessageBackground.
        /// </summary>
        public void PopulateMenu()
        {
            //Clear out
            this.clearControls();

            //Make a title panel
            this.titlePanel = new CustomSelfDrawPanel.CSDExtendingPanel();
            // The title bar is as tall as the minimum button size and spans the whole menu width.
            this.titlePanel.Size = new Size(this.Width, InterfaceMgr.minButtonSize.Height);
            this.titlePanel.CreateRounded();
            this.titlePanel.tint = AssetLoader.styleManager.ButtonNormalColor();
            addControl(this.titlePanel);

            //Add the title
            this.titleLbl = CustomSelfDrawPanel.CSDLabel.TitleText();
            this.titleLbl.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            this.titleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.TitleTextSize(), System.Drawing.FontStyle.Regular);
            this.titleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            // The label is inset by padding on both sides and sits vertically centred in the bar.
            this.titleLbl.Width = this.titlePanel.Width - InterfaceMgr.padding * 2;
            this.titleLbl.Height = this.titlePanel.Height - InterfaceMgr.border * 3;
            this.titleLbl.Position = new Point(InterfaceMgr.padding, this.titlePanel.Height / 2 - this.titleLbl.Height / 2);
            this.titleLbl.Text = SK.Text("TOUCH_X_ShieldEditorTitle", "Coat of Arms Editor");
            this.titlePanel.addControl(this.titleLbl);

            //Add message thingo
            this.loadingMessageBackground = new CustomSelfDrawPanel.CSDExtendingPanel();
            // The loading panel fills everything below the title bar; populateContent hides it
            // once content is ready.
            this.loadingMessageBackground.Size = new Size(titlePanel.Width, Height - titlePanel.Height);
            this.loadingMessageBackground.Position = new Point(titlePanel.X, titlePanel.Rectangle.Bottom);
            this.loadingMessageBackground.CreateRounded();
            this.addControl(loadingMessageBackground);

            //Add message text
            CustomSelfDrawPanel.CSDLabel loadingMessage = CustomSelfDrawPanel.CSDLabel.HeaderText();
            loadingMessage.Size = loadingMessageBackground.Size;
            loadingMessage.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            loadingMessage.Text =   SK.Text("TOUCH_X_LoadingShields","Loading Shield Data");
            loadingMessage.Text += "...";
            this.loadingMessageBackground.addControl(loadingMessage);
        }
        /// <summary>
        /// Disables the save button so a second tap cannot start another save while one is pending.
        /// The button is enabled again only when SaveShield invokes the callback.
        /// </summary>
        public void OnSave()
        {
            m_saveBtn.Enabled = false;
            shieldDisplay.SaveShield(() => { m_saveBtn.Enabled = true; });
        }
        public void OnClose()
        {
        }
        /// <summary>
        /// When the elements are not loaded yet, only the request is sent here. Its callback sets
        /// the flag and calls ShowMenu again, which then takes the populateContent branch.
        /// </summary>
        public void ShowMenu()
        {
            if (!m_hasLoadedElements)
            {
                getUnlockedElements();
            }
            else
            {
                populateContent();
            }
        }
        /// <summary>
        /// Forces the next ShowMenu on any instance to ask the server again.
        /// </summary>
        public static void ResetUnlockedElements()
        {
            m_hasLoadedElements = false;
        }
        private void getUnlockedElements()
        {
            //Ask the server about our shields, if successful we'll call populateContent()
            XmlRpcShieldProvider provider = XmlRpcShieldProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
            // The request carries the profile-site user and session GUIDs from RemoteServices.
            XmlRpcShieldRequest request = new XmlRpcShieldRequest();

            request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
            request.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;

            provider.GetUnlockedElements( request, getUnlockedElementsCallback, null );//fail silently
        }
        /// <summary>
        /// Thumbnails are created and the player's shield is populated before the response is
        /// checked, so they exist even on the banned path.
        /// </summary>
        private void getUnlockedElementsCallback(IShieldProvider sender, IShieldResponse response)
        {
            ShieldFactory.CreateThumbnails();
            if (!ShieldFactory.PlayerShield.IsPopulated)
            {
                ShieldFactory.PlayerShield.populateElements();
            }
            // The cast means this callback expects the XML-RPC response type that the provider
            // above returns.
            XmlRpcShieldResponse xrsr = (XmlRpcShieldResponse)response;
            // A banned player sees the server's popup message or a default text, and the menu is
            // closed. The flag stays false, so the next ShowMenu sends the request again.
            if (xrsr.IsBanned == 1)
            {
                if (!string.IsNullOrEmpty(xrsr.PopupMessage))
                    InterfaceMgr.Instance.showAlert(xrsr.PopupMessage);
                else
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_ShieldEditor_Banned", "You have been banned from the Coat of Arms designer."));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                return;
            }
            // A popup message is still shown for a player who is not banned, and loading carries
            // on.
            if (!string.IsNullOrEmpty(xrsr.PopupMessage))
            {
                InterfaceMgr.Instance.showAlert(xrsr.PopupMessage);
            }
            
            // Fields, ordinaries and subordinaries follow one rule: an element is unlocked and
            // editable only if its name is in the matching server list. Any element not listed has
            // both flags cleared.
            foreach (KeyValuePair<int, Field> pair in ShieldFactory.fieldThumbnails)
            {
                Field f = pair.Value;
                if (xrsr.Fields.Contains(f.name))
                {
                    f.IsUnlocked = true;
                    f.IsEditable = true;
                }
                else
                {
                    f.IsUnlocked = false;
                    f.IsEditable = false;
                }
            }
            foreach (KeyValuePair<int, Ordinary> pair in ShieldFactory.ordinaryThumbnails)
            {
                Ordinary o = pair.Value;
                if (xrsr.Ordinaries.Contains(o.name))
                {
                    o.IsUnlocked = true;
                    o.IsEditable = true;
                }
                else
                {
                    o.IsUnlocked = false;
                    o.IsEditable = false;
                }
            }
            foreach (KeyValuePair<int, Subordinary> pair in ShieldFactory.subordinaryThumbnails)
            {
                Subordinary s = pair.Value;
                if (xrsr.SubOrdinaries.Contains(s.name))
                {
                    s.IsUnlocked = true;
                    s.IsEditable = true;
                }
                else
                {
                    s.IsUnlocked = false;
                    s.IsEditable = false;
                }
            }
            // For charges the two flags are separate. Unlocked follows the Charges list, but a
            // charge named in FixedCharges is not editable even when it is unlocked.
            foreach (KeyValuePair<int, Charge> pair in ShieldFactory.chargeThumbnails)
            {
                Charge c = pair.Value;
                if (xrsr.Charges.Contains(c.name))
                {
                    c.IsUnlocked = true;
                }
                else
                {
                    c.IsUnlocked = false;
                }

                if (xrsr.FixedCharges.Contains(c.name))
                {
                    c.IsEditable = false;
                }
                else
                {
                    c.IsEditable = true;
                }
            }
            // Charges already placed on the player's shield get the same fixed-charge rule. Their
            // unlocked state is left as it is.
            foreach (Charge c in ShieldFactory.PlayerShield.CurrentCharges)
            {
                if (xrsr.FixedCharges.Contains(c.name))
                {
                    c.IsEditable = false;
                }
                else
                {
                    c.IsEditable = true;
                }
            }
            // The flag is set before ShowMenu so the call builds the content instead of sending
            // another request.
            m_hasLoadedElements = true;
            this.ShowMenu();
        }
        private void populateContent()
        {
            //Remove loading indicator
            loadingMessageBackground.Visible = false;
            
            //Add tabbed panel box
            thumbnailsPanel = new TouchTabbedPanel();
            // Thumbnails sit at the left, just below the title bar.
            thumbnailsPanel.Position = new Point(InterfaceMgr.border, titlePanel.Rectangle.Bottom + InterfaceMgr.border);
            addControl(thumbnailsPanel);

            m_CurrentCategory = categories.field;

            // populate each page
            populateThumbnails();
            
            //Add shield preview
            shieldDisplay = new EditableShieldDisplay();
            shieldDisplay.Position = new Point(thumbnailsPanel.Rectangle.Right + InterfaceMgr.padding, titlePanel.Rectangle.Bottom + InterfaceMgr.border);
            // The preview takes all remaining width to the right of the thumbnails and all
            // remaining height, each less padding.
            shieldDisplay.Size = new Size(Width - shieldDisplay.Position.X - InterfaceMgr.padding, Height - shieldDisplay.Y - InterfaceMgr.padding);
            addControl(shieldDisplay);
            // The player's shield is loaded into the preview right after the control is added.
            shieldDisplay.LoadPlayerShield();

            //Force the page to invalidate before display
            thumbnailsPanel.ResetTab();
            thumbnailsPanel.invalidate();

            // Buttons are normally minimum-button height but shrink if less screen is left below
            // the thumbnails. For example, with 60 px left under the panel and a border of 4, they
            // are at most 56 px tall.
            int buttonHeight = (int)Math.Min(InterfaceMgr.minButtonSize.Height, Screen.height - thumbnailsPanel.Rectangle.Bottom - InterfaceMgr.border);

            //Save button
            CustomSelfDrawPanel.CSDButton saveBtn = CustomSelfDrawPanel.CSDButton.StandardButton((int)(thumbnailsPanel.Width * 0.65f),buttonHeight);
            saveBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
            saveBtn.Text.Text = SK.Text("GENERIC_Save", "Save");
            saveBtn.Text.FitTextInSize();
            saveBtn.Position = new Point(thumbnailsPanel.X, thumbnailsPanel.Rectangle.Bottom);
            saveBtn.setClickDelegate(OnSave);
            addControl(saveBtn);
            // Kept so OnSave can disable and re-enable it.
            m_saveBtn = saveBtn;

            //Share
            CustomSelfDrawPanel.CSDButton shareBtn = CustomSelfDrawPanel.CSDButton.StandardButton((int)(thumbnailsPanel.Width * 0.35f),buttonHeight);
            shareBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            shareBtn.Text.Text = "Share";
            shareBtn.Position = new Point(saveBtn.Rectangle.Right, saveBtn.Rectangle.Top);
            shareBtn.setClickDelegate(() =>
            {
                string shareUrl = "https://login.shield-share.example/shield/share.php?userguid=" + RemoteServices.Instance.UserGuidProfileSite;
                // The message is fixed English text, and the URL carries the player's profile-site
                // user GUID.
                Program.shareBehaviour.Share(string.Empty, "My shield is quite the work of art, isn't it m'Lord? Click below to design your own #SHKShields in #PlaySHK", shareUrl);
            });
            titlePanel.addControl(shareBtn);
        }
        /// <summary>
        /// Builds the four category pages in the order field, ordinary, subordinary, charge, giving
        /// them panel IDs 0 to 3. OnTabChange casts these IDs straight to categories. Only unlocked
        /// items get a thumbnail.
        /// </summary>
        private void populateThumbnails()
        {
            thumbnailsPanel.ClearTabs();
            int count;

            count = 0;

            TouchPagedPanel panel0 = new TouchPagedPanel();
            // Each page holds a 4 by 4 grid: four minimum-size buttons plus five borders in each
            // direction, one border before each button and one after the last.
            panel0.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height * 4) + new Size(InterfaceMgr.border * 5, InterfaceMgr.border * 5);

            foreach (KeyValuePair<int, Field> p in ShieldFactory.fieldThumbnails)
            {
                if (p.Value.IsUnlocked)
                {
                    // Each page holds 16 items. pos % 4 sets the horizontal slot and the value
                    // named column (pos / 4) sets the vertical offset. For example, count 21 gives
                    // pos 5 and page 1, which is the second slot across and the second down on the
                    // second page.
                    int pos = count % 16;
                    int page = (int)Mathf.Floor((float)count / 16);
                    int column = (int)Mathf.Floor((float)pos / 4);

                    // Only field thumbnails get true and a value that grows by 0.03 per item; for
                    // instance, the tenth field (count 9) gets 0.27. The other categories pass
                    // false and 0.
                    TouchShieldThumbnail thumb = new TouchShieldThumbnail(p.Value, categories.field, p.Key, true, (float)(count*0.03f));
                    thumb.Position = new Point(InterfaceMgr.border, InterfaceMgr.border) + new Size((InterfaceMgr.minButtonSize.Width + InterfaceMgr.border) * (pos % 4), (InterfaceMgr.minButtonSize.Height + InterfaceMgr.border) * column);
                    panel0.AddItem(thumb, page);
                    thumb.setClickDelegate(OnThumbnailClicked);
                    count++;
                }
            }
            panel0.ID = 0;
            panel0.SetThumbnail(GFXLibrary.TouchShieldField);
            thumbnailsPanel.AddPage(panel0, OnTabChange);

            // The counter restarts so each category's paging begins at page 0, position 0.
            count = 0;
            
            TouchPagedPanel panel1 = new TouchPagedPanel();
            panel1.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height * 4) + new Size(InterfaceMgr.border * 5, InterfaceMgr.border * 5);

            foreach (KeyValuePair<int, Ordinary> p in ShieldFactory.ordinaryThumbnails)
            {
                if (p.Value.IsUnlocked)
                {
                    int pos = count % 16;
                    int page = (int)Mathf.Floor((float)count / 16);
                    
                    TouchShieldThumbnail thumb = new TouchShieldThumbnail(p.Value, categories.ordinary, p.Key, false ,0);
                    int column = (int)Mathf.Floor((float)pos / 4);
                    thumb.Position = new Point(InterfaceMgr.border, InterfaceMgr.border) + new Size((InterfaceMgr.minButtonSize.Width + InterfaceMgr.border) * (pos % 4) , (InterfaceMgr.minButtonSize.Height + InterfaceMgr.border) * column);
                    panel1.AddItem(thumb, page);
                    thumb.setClickDelegate(OnThumbnailClicked);
                    count++;
                }
            }
            panel1.ID = 1;
            panel1.SetThumbnail(GFXLibrary.TouchShieldOrdinary);
            thumbnailsPanel.AddPage(panel1, OnTabChange);

            count = 0;
            
            TouchPagedPanel panel2 = new TouchPagedPanel();
            panel2.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height * 4) + new Size(InterfaceMgr.border * 5, InterfaceMgr.border * 5);

            foreach (KeyValuePair<int, Subordinary> p in ShieldFactory.subordinaryThumbnails)
            {
                if (p.Value.IsUnlocked)
                {
                    int pos = count % 16;
                    int page = (int)Mathf.Floor((float)count / 16);
                    
                    TouchShieldThumbnail thumb = new TouchShieldThumbnail(p.Value, categories.subordinary, p.Key, false,0);
                    int column = (int)Mathf.Floor((float)pos / 4);
                    thumb.Position = new Point(InterfaceMgr.border, InterfaceMgr.border) + new Size((InterfaceMgr.minButtonSize.Width + InterfaceMgr.border) * (pos % 4) , (InterfaceMgr.minButtonSize.Height + InterfaceMgr.border) * column);
                    panel2.AddItem(thumb, page);
                    thumb.setClickDelegate(OnThumbnailClicked);
                    count++;
                }
            }
            panel2.ID = 2;
            panel2.SetThumbnail(GFXLibrary.TouchShieldSubordinary);
            thumbnailsPanel.AddPage(panel2, OnTabChange);

            count = 0;
              
            TouchPagedPanel panel3 = new TouchPagedPanel();
            panel3.Size = new Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height * 4) + new Size(InterfaceMgr.border * 5, InterfaceMgr.border * 5);

            // Charge thumbnails are laid out in the same grid, but clicks on them add a charge
            // instead of replacing an element.
            foreach (KeyValuePair<int, Charge> p in ShieldFactory.chargeThumbnails)
            {
                if (p.Value.IsUnlocked)
                {
                    int pos = count % 16;
                    int page = (int)Mathf.Floor((float)count / 16);
                    
                    TouchShieldThumbnail thumb = new TouchShieldThumbnail(p.Value, categories.charge, p.Key,false, 0);
                    int column = (int)Mathf.Floor((float)pos / 4);
                    thumb.Position = new Point(InterfaceMgr.border, InterfaceMgr.border) + new Size((InterfaceMgr.minButtonSize.Width + InterfaceMgr.border) * (pos % 4), (InterfaceMgr.minButtonSize.Height + InterfaceMgr.border) * column);
                    panel3.AddItem(thumb, page);
                    thumb.setClickDelegate(OnThumbnailClicked);
                    count++;
                }
            }
            panel3.ID = 3;
            panel3.SetThumbnail(GFXLibrary.TouchShieldCharge);
            thumbnailsPanel.AddPage(panel3, OnTabChange);
        }
        public void Show(bool revealEffect)
        {
            this.Visible = true;
        }
        public void Hide()
        {
            this.Visible = false;
        }
        /// <summary>
        /// Only the X coordinate is checked: any point left of the menu's width counts as over the
        /// menu, whatever its Y.
        /// </summary>
        public bool isOver(Point mousePos)
        {
            if (mousePos.X < Width)
                return true;
            return false;
        }

        #region Click handlers
       
        /// <summary>
        /// The tab ID is the panel ID set in populateThumbnails, cast straight to a categories
        /// value.
        /// </summary>
        public void OnTabChange(int tabID)
        {
            this.shieldDisplay.SwitchCategory((Stronghold.ShieldClient.categories)tabID);
        }
        public void OnThumbnailClicked()
        {
            // Relies on the clicked control being a TouchShieldThumbnail, since only thumbnails
            // register this delegate.
            TouchShieldThumbnail thumbnail = (TouchShieldThumbnail)CustomSelfDrawPanel.StaticClickedControl;

            if(thumbnail.Category == categories.charge)
            {
                // A shield holds at most 8 charges; a tap on a charge when 8 are already placed
                // does nothing.
                if(shieldDisplay.ChargeCount < 8)
                    shieldDisplay.AddCharge(thumbnail.ID);
            }
            else{
                // Every other category has one element on the shield, so the tap replaces it.
                shieldDisplay.ChangeSingleElement(thumbnail.Category,thumbnail.ID);
            }
        }
        #endregion
    }
}
