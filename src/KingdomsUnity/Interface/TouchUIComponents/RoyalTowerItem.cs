using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// One side-menu row for a royal tower: a house icon, a title with claim status, and the
    /// tower's parish; tapping it zooms the world map to the tower.
    /// </summary>
    internal class RoyalTowerItem : SideMenuItem
    {
        public VillageData TowerData { get; private set; }


        /// <summary>
        /// Derived from the tower's special value: a special of 205 gives house 5, and 200 gives 0.
        /// </summary>
        public int HouseID { get { return TowerData.special - 200; } }
        /// <summary>
        /// Only houses 1 to 20 count as claimed. For example, 200 gives house 0, which is
        /// unclaimed, and 221 gives 21, which is also unclaimed.
        /// </summary>
        public bool IsTowerClaimed { get { return (HouseID > 0 && HouseID < 21 ); } }


        /// <summary>
        /// Provide the tower data and size and the item will render itself based on whether it's claimed
        /// </summary>
        public RoyalTowerItem(VillageData towerData, Size size)
        {
            Size = size;
            TowerData = towerData;

            setClickDelegate(findOnMap);
            Icon = null;
            Text = string.Empty;

            var iconImg = new CSDImage();
            // Unclaimed towers keep an empty icon slot, so the text is placed the same way for
            // both states.
            iconImg.Image = IsTowerClaimed ? GFXLibrary.TouchHouseIcon(HouseID) : null;
            iconImg.Size = new Size((int)(Height * 0.9f), (int)(Height * 0.9f));
            iconImg.Position = new Point(InterfaceMgr.border, Height / 2 - iconImg.Height / 2);
            addControl(iconImg);

            var titleText = CSDLabel.ButtonText();
            titleText.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            titleText.SetColor(AssetLoader.styleManager.LightTextColor()); 
            titleText.Text = SK.Text("CommonDataTypes_Royal_Tower", "Royal Tower");
                            
            // The title takes about the left 60% of the row, less the icon and padding.
            // FitTextOnRow then shrinks the text to fit a single line.
            titleText.Size = new Size((int)(Width * 0.6f) - iconImg.Rectangle.Right - InterfaceMgr.padding*2, Height - InterfaceMgr.border*2);
            titleText.Position = new Point(iconImg.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
            titleText.FitTextOnRow();

            addControl(titleText);

            // Brand the item according to whether the tower is claimed.
            if (IsTowerClaimed)
            {
                // Claimed rows take the house colour and show the house number. For example, house
                // 5 reads "Royal Tower (House 5)".
                SetColor(WorldMap.getVillageColor(HouseID));
                titleText.Text += " (" + SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + HouseID + ")";
                titleText.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            }
            else
            {
                titleText.Text += " (" +  SK.Text("TOUCH_Z_Unclaimed","Unclaimed") + ")";
            }

            var parishText = CSDLabel.LabelText();
            parishText.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            parishText.SetColor(AssetLoader.styleManager.LightTextColor()); 
            parishText.Text = "<i>" + SK.Text("GENERIC_Parish", "Parish") + ": " + GameEngine.Instance.World.getParishName(TowerData.regionID) + "</i>";
            // The parish label is right-aligned in the remaining space. Its width is 40% of the
            // row minus the icon's right edge and padding, and it is vertically centred.
            parishText.Width = (int)(Width * 0.4f) - iconImg.Rectangle.Right - InterfaceMgr.padding*2;
            parishText.Height = parishText.TextSize.Height;
            parishText.Position = new Point(Width - parishText.Width - InterfaceMgr.padding, Height / 2 - parishText.Height / 2);
            parishText.FitTextOnRow();
            
            addControl(parishText);

        }

        private void findOnMap()
        {
            // Starts a zoom to the tower's map coordinates, then switches to the normal world
            // screen to show it.
            GameEngine.Instance.World.startMultiStageZoom(27.0, TowerData.x, TowerData.y);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new Interface.Screens.ScreenState_WorldNormal());
        }

    }






}
