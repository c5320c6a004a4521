/*
 * Side menu that lists tourneys from ContestManager. PopulateMenu adds a row for each contest that
 * has started, with ongoing ones made taller than ended ones. When contestItems is empty, it adds
 * a single placeholder row. ShowLoading and HideLoading toggle a loading label in the content
 * area, which is created on first use and reused after that.
 */
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents {
    class ContestHistoryMenu : TouchSideMenu {
        CSDLabel loadingLbl;
        List<ContestItem> contestItems = new List<ContestItem>();

        public ContestHistoryMenu() {
            SetTitle(SK.Text("TOUCH_Z_Tourneys", "Tourneys"));
        }

        public void PopulateMenu() {
            ClearContent();

            foreach (ContestData data in ContestManager.Instance.Contests) {
                if (data.HasStarted) {
                    ContestItem item;
                    // Ongoing contests get rows 1.5 times the minimum button height, and ended
                    // ones get exactly that height.
                    if (!data.HasEnded)
                        item = new ContestItem(data, new Size(Width, (int)(InterfaceMgr.minButtonSize.Height * 1.5f)));
                    else
                        item = new ContestItem(data, new Size(Width, InterfaceMgr.minButtonSize.Height));
                    
                    contestItems.Add(item);
                    addItem(item);
                }
            }

            // The check reads contestItems, which this method only adds to.
            if (contestItems.Count == 0) {
                SideMenuItem noResults = new SideMenuItem();
                noResults.Size = new Size(Width, (int)(InterfaceMgr.minButtonSize.Height));
                noResults.Icon = GFXLibrary.TouchCross;
                noResults.Text = SK.Text("TOUCH_Z_NoPastTourneys", "There are no past tourneys.");
                noResults.FitTextOnRow();
                addItem(noResults);
            }
        }

        public void ShowLoading() {
            ClearContent();
            // The label is built once and added to the clip area. Later calls only make it visible
            // again.
            if (loadingLbl == null) {
                loadingLbl = CSDLabel.HeaderText();
                loadingLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                loadingLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
                loadingLbl.SetColor(AssetLoader.styleManager.LightTextColor());
                loadingLbl.Text = SK.Text("TOUCH_Z_LoadingTourneys", "Loading Tourneys") + "...";
                // The label fills the content clip area, so centre-centre alignment puts the text
                // in its middle.
                loadingLbl.Size = contentClipRect.Size;
                contentClipRect.addControl(loadingLbl);
            }
            else {
                loadingLbl.Visible = true;
            }
        }

        public void HideLoading() {
            if (loadingLbl != null) {
                loadingLbl.Visible = false;
            }
        }
    }
}
