/*
 * Builds the world picker as a horizontal tile menu, with one tile per world in
 * WorldListProvider.WorldList, sorted by AllWorldsComparer and filtered by platform and language.
 * populateMenu stores the join and logout click handlers and then calls populateContent, which
 * clears the menu and rebuilds both the top-row option buttons and the tiles. The filter state
 * lives in the filter and filterCulture fields. Picking a language in the popover reruns
 * populateContent directly. The two platform buttons instead toggle filter and restart the current
 * touch interface state.
 */
using System;
using System.Collections.Generic;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using CommonTypes;
using AssetLoading;
using Kingdoms;
using Kingdoms.Unity.Game;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents {
    /// <summary>
    /// Sorts null entries first and then worlds being played, newest login first. Other worlds
    /// follow by descending Ordinal, then ascending ActiveAge, then ascending KingdomsWorldID.
    /// </summary>
    public class AllWorldsComparer : IComparer<WorldInfo> {
        public int Compare(WorldInfo x, WorldInfo y) {

            if (x == null) {
                if (y == null) {
                    return 0;
                }
                return -1;
            }
            if (y == null) {
                return 1;
            }

            // Puts played worlds before unplayed ones, whatever their other fields.
            if (x.Playing != y.Playing) return x.Playing ? -1 : 1;

            if (x.Playing) {
                // The arguments are swapped so the larger lastLoginTime sorts first: with x at 200
                // and y at 100, this returns a negative value and x comes first.
                return y.lastLoginTime.CompareTo(x.lastLoginTime);
            } else {

                if (x.Ordinal != y.Ordinal) {
                    // Also swapped, so a higher Ordinal comes first.
                    return y.Ordinal.CompareTo(x.Ordinal);
                }

                if (x.ActiveAge != y.ActiveAge) {
                    return x.ActiveAge.CompareTo(y.ActiveAge);
                } else {
                    return x.KingdomsWorldID.CompareTo(y.KingdomsWorldID);
                }

            }

        }
    }

    class PickWorldTileMenu : HorizontalTileMenu {

        CSDLabel placeholderText;

        CSDControl.CSD_ClickDelegate joinDelegate;
        CSDControl.CSD_ClickDelegate logoutDelegate;

        /// <summary>
        /// BOTH shows every platform; the two platform buttons toggle between this and one of the
        /// narrower values.
        /// </summary>
        WorldFilter filter = WorldFilter.BOTH;

        /// <summary>
        /// An empty culture means no language filtering, as matchesLanguageFilter checks first.
        /// </summary>
        string filterCulture = String.Empty;

        private enum WorldFilter {
            MOBILE,
            CROSSPLATFORM,
            BOTH
        }

        public void populateMenu(CSDControl.CSD_ClickDelegate onClickJoin, CSDControl.CSD_ClickDelegate onClickLogOut) {
            this.joinDelegate = onClickJoin;
            this.logoutDelegate = onClickLogOut;

            populateContent();
        }

        private void populateContent() {

            // Both the option row and the tiles are cleared, so repeated calls from the filter
            // handlers don't stack duplicates.
            this.clearTopRow();

            this.MenuContent.clearControls();

            // The filter buttons appear only when at least one world is not mobile-only; an empty
            // world list shows none.
            bool hasDesktopWorlds = false;
            foreach (WorldInfo info in WorldListProvider.WorldList) {
                if (!info.IsMobileOnly) {
                    hasDesktopWorlds = true;
                    break;
                }
            }

            if (hasDesktopWorlds) {

                TouchSmallButton touchButton = new TouchSmallButton(GFXLibrary.TouchMobile, filterMobileWorlds, SK.Text("Touch_MobileWorlds", "Mobile"));
                TouchSmallButton mobileButton = new TouchSmallButton(GFXLibrary.TouchDesktop, filterDesktopWorlds, SK.Text("Touch_DesktopWorlds", "Desktop"));

                // Only the button of the active platform filter gets the confirm colour. The
                // button wired to filterDesktopWorlds matches CROSSPLATFORM, and the one wired to
                // filterMobileWorlds matches MOBILE.
                if (filter == WorldFilter.CROSSPLATFORM) mobileButton.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
                if (filter == WorldFilter.MOBILE) touchButton.SetColor(AssetLoader.styleManager.ButtonConfirmColor());

                this.addOption(touchButton);
                this.addOption(mobileButton);

                TouchSmallButton cultureFilter = null;
                // With no culture chosen, the language button shows the world flag and is not
                // highlighted. Otherwise it shows the chosen culture's flag in the confirm colour.
                if (string.IsNullOrEmpty(filterCulture)) {
                    cultureFilter = new TouchSmallButton(GFXLibrary.flag_wd, filterLanguage, SK.Text("Touch_BtnLanguage", "Language"));
                } else {
                    cultureFilter = new TouchSmallButton(getLanguageIcon(filterCulture), filterLanguage, SK.Text("Touch_BtnLanguage", "Language"));
                    cultureFilter.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
                }
                this.addOption(cultureFilter);

            }

            List<MenuTile> tiles = new List<MenuTile>();

            // Sorts the shared list in place, so the order persists for other users of
            // WorldListProvider.WorldList.
            WorldListProvider.WorldList.Sort(new AllWorldsComparer());

            foreach (WorldInfo info in WorldListProvider.WorldList) {

                hasDesktopWorlds = hasDesktopWorlds || info.IsMobileOnly == false;

                // CROSSPLATFORM hides mobile-only worlds, MOBILE hides the rest, and BOTH keeps
                // all; the language filter then applies on top.
                if (info.IsMobileOnly && filter == WorldFilter.CROSSPLATFORM) continue;
                if (info.IsMobileOnly == false && filter == WorldFilter.MOBILE) continue;
                if (matchesLanguageFilter(info) == false) continue;

                MenuTile tile = new MenuTile();

                // Asterisks are always stripped from the name; Russian map or support cultures
                // also get "World" replaced with the Russian word.
                if (info.MapCulture == "ru" || info.Supportculture == "ru") {
                    tile.tileName.Text = info.ShortDesc.Replace("*", string.Empty).Replace("World", "Мир");
                } else {
                    tile.tileName.Text = info.ShortDesc.Replace("*", string.Empty);
                }

                // The info line takes the first match: offline, then last login when a time is
                // recorded, then online if joinable, else closed.
                if (!info.Online) {
                    tile.addInfo(SK.Text("WORLD_Offline", "Offline"));
                } else if (info.lastLoginTime > 0) {
                    // lastLoginTime is treated as seconds since the Unix epoch. It is converted to
                    // 100-nanosecond ticks (10,000,000 per second), so 86400 gives 2 January 1970
                    // 00:00 UTC.
                    DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

                    // The cast to long happens before the multiply, so the product is computed in
                    // 64 bits.
                    long ticsToAdd = ((long)info.lastLoginTime * 10000000);

                    DateTime time = new DateTime(baseTime.Ticks + ticsToAdd, System.DateTimeKind.Utc);

                    tile.addInfo(SK.Text("TOUCH_X_LastLogin", "Last login") + ": " + time.ToShortTimeString() + "\n\r" + time.ToLongDateString());
                } else if (info.AvailableToJoin) {
                    tile.addInfo(SK.Text("WORLD_Online", "Online"));
                } else if (!info.AvailableToJoin) {
                    tile.addInfo(SK.Text("FactionInvites_Membership_closed", "Closed"));
                }

                // Offline and closed worlds get an alternate button with no click handler. Played
                // worlds, even closed ones, get Play, and the rest get Join. Both of these carry
                // the world ID in Data for joinDelegate to read.
                if (!info.Online) {
                    tile.addGenericButtonAlt(SK.Text("WORLD_Offline", "Offline"), null);
                } else if (!info.AvailableToJoin && !info.Playing) {
                    tile.addGenericButtonAlt(SK.Text("FactionInvites_Membership_closed", "Closed"), null);
                } else if (info.Playing) {
                    tile.addGenericButton(SK.Text("WORLD_Play", "Play"), joinDelegate).Data = info.KingdomsWorldID;
                } else {
                    tile.addGenericButtonAlt(SK.Text("WORLD_Join", "Join"), joinDelegate).Data = info.KingdomsWorldID;
                }

                CircleFrame frame = tile.addCircleFrame();

                CircleFramePage page = new CircleFramePage(GFXLibrary.tab_world_normal, InterfaceMgr.bigButtonSize);
                frame.addPage(page);

                CircleTextOverlay textOverlay = frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
                CircleIconOverlay iconOverlay = frame.addIconOverlay(InterfaceMgr.Corner.TOPLEFT);
                // Flag comes from the map culture; unknown codes fall back to the gb flag in
                // getLanguageIcon.
                iconOverlay.Icon = (UnityImage)getLanguageIcon(info.MapCulture);

                // Ages 1 to 7 are shown as Roman numerals; any other value shows "!".
                switch (info.ActiveAge) {
                    
                    case 1:
                        textOverlay.Text = "I"; break;
                    case 2:
                        textOverlay.Text = "II"; break;
                    case 3:
                        textOverlay.Text = "III"; break;
                    case 4:
                        textOverlay.Text = "IV"; break;
                    case 5:
                        textOverlay.Text = "V"; break;
                    case 6:
                        textOverlay.Text = "VI"; break;
                    case 7:
                        textOverlay.Text = "VII"; break;
                    default:
                        textOverlay.Text = "!"; break;

                }

                tiles.Add(tile);

                // The last world used gets the confirm border, which takes precedence over the
                // dark green border of other played worlds.
                if (info.KingdomsWorldID == Program.mySettings.LastWorldID) {
                    tile.setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
                } else if (info.Playing) {
                    tile.setBorderColour(ARGBColors.DarkGreen);
                }

            }

            // Tiles are laid out before being revealed.
            layoutTiles(tiles);
            revealTiles(tiles, true);

            // The logout option is added after the tiles and never appears for guest accounts.
            if (!Program.mySettings.IsGuestAccount) {
                TouchSmallButton logoutButton = new TouchSmallButton(GFXLibrary.TouchCross, this.logoutDelegate, SK.Text("GENERIC_Log_Out", "Log Out"));
                addOption(logoutButton);
            }

        }

        /// <summary>
        /// Opens a 5 by 2 grid of flag buttons whose dataObject holds the culture code that
        /// onLanguageSelected reads. The Brazilian flag maps to "pt", and the world flag stores an
        /// empty string, which clears the language filter.
        /// </summary>
        private void filterLanguage() {

            TouchSmallButton[,] buttons = new TouchSmallButton[5, 2];
            buttons[0, 0] = new TouchSmallButton(GFXLibrary.flag_en, onLanguageSelected, true);
            buttons[0, 0].dataObject = "en";

            buttons[1, 0] = new TouchSmallButton(GFXLibrary.flag_de, onLanguageSelected, true);
            buttons[1, 0].dataObject = "de";

            buttons[2, 0] = new TouchSmallButton(GFXLibrary.flag_ru, onLanguageSelected, true);
            buttons[2, 0].dataObject = "ru";

            buttons[3, 0] = new TouchSmallButton(GFXLibrary.flag_fr, onLanguageSelected, true);
            buttons[3, 0].dataObject = "fr";

            buttons[4, 0] = new TouchSmallButton(GFXLibrary.flag_pl, onLanguageSelected, true);
            buttons[4, 0].dataObject = "pl";

            buttons[0, 1] = new TouchSmallButton(GFXLibrary.flag_es, onLanguageSelected, true);
            buttons[0, 1].dataObject = "es";

            buttons[1, 1] = new TouchSmallButton(GFXLibrary.flag_it, onLanguageSelected, true);
            buttons[1, 1].dataObject = "it";

            buttons[2, 1] = new TouchSmallButton(GFXLibrary.flag_tr, onLanguageSelected, true);
            buttons[2, 1].dataObject = "tr";

            buttons[3, 1] = new TouchSmallButton(GFXLibrary.flag_br, onLanguageSelected, true);
            buttons[3, 1].dataObject = "pt";

            buttons[4, 1] = new TouchSmallButton(GFXLibrary.flag_wd, onLanguageSelected, true);
            buttons[4, 1].dataObject = String.Empty;

            GenericGridPopoverLayout layout = new GenericGridPopoverLayout(SK.Text("TOUCH_Y_SelectRegion", "Select Region"), buttons);

            // The default rectangle is passed to GetPopOver as its position argument.
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(default(Rectangle), false);
            popover.AttachLayout(layout);

        }

        private void onLanguageSelected() {
            // Reads the code from whichever grid button was clicked and rebuilds the menu with it.
            filterCulture = (string)CSDExtendingPanel.StaticClickedControl.dataObject;

            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            populateContent();
        }

        /// <summary>
        /// The rules are checked in order. No filter matches everything, AI worlds always match,
        /// and an identical support culture matches. "eu" worlds also match any filter but "pt" and
        /// "wd", "pt" worlds also match "es", and "wd" worlds match any filter but "eu". For
        /// example, filter "de" keeps "eu" and "wd" worlds but drops "pt" worlds.
        /// </summary>
        private bool matchesLanguageFilter(WorldInfo info) {

            if (string.IsNullOrEmpty(this.filterCulture)) return true;

            if (GameState.isAIWorld(info.KingdomsWorldID)) return true;

            if (info.Supportculture == this.filterCulture) return true;

            if ((info.Supportculture == "eu" && this.filterCulture != "pt" && this.filterCulture != "wd") ||
                (info.Supportculture == "pt" && this.filterCulture == "es") ||
                (info.Supportculture == "wd" && this.filterCulture != "eu")) return true;
            
            return false;
        }

        /// <summary>
        /// The "pt" code maps to the Brazilian flag; null or unlisted codes fall through to the gb
        /// flag.
        /// </summary>
        private BaseImage getLanguageIcon(string language) {

            switch (language) {
                case "ru": return GFXLibrary.flag_ru;
                case "es": return GFXLibrary.flag_es;
                case "fr": return GFXLibrary.flag_fr;
                case "de": return GFXLibrary.flag_de;
                case "pl": return GFXLibrary.flag_pl;
                case "tr": return GFXLibrary.flag_tr;
                case "it": return GFXLibrary.flag_it;
                case "pt": return GFXLibrary.flag_br;
                case "wd": return GFXLibrary.flag_wd;
                case "eu": return GFXLibrary.flag_eu;
                case "en": return GFXLibrary.flag_en;
                case "us": return GFXLibrary.flag_us;
                case "ph": return GFXLibrary.flag_ph;
                default: 
                    return GFXLibrary.flag_gb;
            }
        }

        /// <summary>
        /// Toggles between CROSSPLATFORM and BOTH, hiding any open popover first.
        /// </summary>
        private void filterDesktopWorlds() {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();

            filter = (filter == WorldFilter.CROSSPLATFORM) ? WorldFilter.BOTH : WorldFilter.CROSSPLATFORM;
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

        /// <summary>
        /// Toggles between MOBILE and BOTH, mirroring filterDesktopWorlds.
        /// </summary>
        private void filterMobileWorlds() {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();

            filter = (filter == WorldFilter.MOBILE) ? WorldFilter.BOTH : WorldFilter.MOBILE;
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

    }
}
