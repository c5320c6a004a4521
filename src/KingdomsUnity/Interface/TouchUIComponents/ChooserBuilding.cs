/*
 * Builds one castle-building tile for a chooser and keeps its enabled state current. The
 * constructor takes the building's first non-TIME cost and draws that resource's icon and amount
 * under the image. The amount is light when the tracked resource covers the cost and in the cancel
 * colour when it does not, and the tile is disabled when it does not. When a placement limit
 * exists, the constructor also overlays the remaining count on the image. Update recomputes placed
 * and allowed counts, refreshes that overlay and applies further disabling rules; neither method
 * ever sets IsEnabled back to true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ChooserBuilding : ChooserItem
    {
        /// <summary>
        /// Overlay for the remaining count. It stays null when the constructor skips the cost block
        /// or the limit check, and Update guards against that.
        /// </summary>
        CSDLabel m_placedAllowedLbl;
        int m_itemID;
        public ChooserBuilding(int itemID, AssetLoading.BaseImage img, Size size, CSDControl.CSD_ClickDelegate onItemClickDelegate) : base(itemID, img, size, onItemClickDelegate)
        {
            m_itemID = itemID;
            // FirstOrDefault over key/value pairs returns a default pair with Value 0 when only
            // TIME, or nothing, is listed. The whole cost and limit section below is then skipped
            // for such buildings.
            KeyValuePair<GameResource, double> requirement = CastleMap.GetCastleBuildingRequirements(itemID).FirstOrDefault(X => X.Key != GameResource.TIME);
            if (requirement.Value != 0)
            {
                CSDControl container = new CSDControl();
                // The container fills the vertical space between the bottom of the image panel and
                // the bottom of the item panel.
                container.Height = m_itemPanel.Height - m_imgPanel.Rectangle.Bottom;

                TouchResourceCircle itemCircle = new TouchResourceCircle(requirement.Key);
                bool requirementMet = itemCircle.GetTrackerValue() >= requirement.Value;

                CSDImage itemIconImg = new CSDImage();
                itemIconImg.Image = GFXLibrary.GameResourceImage(requirement.Key);
                // The icon is square and sized to the container height, so the cost label starts
                // one container-height from the left.
                itemIconImg.Size = new Size(container.Height, container.Height);
                itemIconImg.Position = new Point(0, container.Height / 2 - itemIconImg.Height / 2);
                container.addControl(itemIconImg);
                CSDLabel itemCostLbl = CSDLabel.BodyText();
                itemCostLbl.SetColor(requirementMet ? AssetLoading.AssetLoader.styleManager.LightTextColor() : AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
                itemCostLbl.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.BodyTextSize());
                itemCostLbl.Text = requirement.Value.ToString("N", GameEngine.NFI);
                itemCostLbl.Width = Math.Min(m_itemPanel.Width, itemCostLbl.TextSize.Width);
                itemCostLbl.Height = itemCostLbl.TextSize.Height;
                itemCostLbl.Position = new Point(itemIconImg.Rectangle.Right, container.Height / 2 - itemCostLbl.Height / 2);
                itemCostLbl.FitTextOnRow();
                container.addControl(itemCostLbl);
                // The container width ends at the label's right edge, so centring the container
                // below centres the icon and amount together.
                container.Width = itemCostLbl.Rectangle.Right;

                // Centred horizontally and placed one border above the item panel's bottom.
                container.Position = new Point(m_itemPanel.Width / 2 - container.Width / 2, m_itemPanel.Rectangle.Bottom - container.Height - InterfaceMgr.border);
                m_itemPanel.addControl(container);

                if (!requirementMet)
                {
                    IsEnabled = false;
                }

                int placed = CastleItemsHelper.GetPlacedBuildings(itemID);
                int allowed = CastleItemsHelper.GetAllowedBuildings(itemID);
                // A return of -1 from GetAllowedBuildings skips the overlay and the limit-based
                // disabling.
                if (allowed != -1)
                {
                    m_placedAllowedLbl = CSDLabel.BodyText();
                    m_placedAllowedLbl.Alignment = CSD_Text_Alignment.TOP_RIGHT;
                    m_placedAllowedLbl.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.BodyTextSize(), FontStyle.Underline);
                    // Shows allowed minus placed; for example, allowed 5 and placed 3 gives 2.
                    // Over the limit the number goes negative.
                    m_placedAllowedLbl.Text = "<b><i>" + (allowed - placed).ToString("N", GameEngine.NFI) + "</i></b>";
                    m_placedAllowedLbl.Size = new Size(m_imgPanel.Width - InterfaceMgr.border * 3, m_imgPanel.Height - InterfaceMgr.border * 2);
                    m_placedAllowedLbl.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
                    m_imgPanel.addControl(m_placedAllowedLbl);
                    // Colour rule, repeated in Update: yellow when exactly at the limit, cancel
                    // colour when over it, confirm colour when under it.
                    if (placed == allowed)
                    {
                        m_placedAllowedLbl.SetColor(ARGBColors.Yellow);
                    }
                    else if (placed > allowed)
                    {
                        m_placedAllowedLbl.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
                    }
                    else
                    {
                        m_placedAllowedLbl.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
                    }

                    // The image moves left by one border to leave room for the right-aligned
                    // count.
                    m_itemImg.X -= InterfaceMgr.border;

                    if (placed >= allowed)
                    {
                        IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Re-reads the counts on each call. It only ever disables, so a tile that became disabled
        /// stays disabled until it is rebuilt.
        /// </summary>
        public override void Update()
        {
            int placed = CastleItemsHelper.GetPlacedBuildings(m_itemID);
            int allowed = CastleItemsHelper.GetAllowedBuildings(m_itemID);
            if (allowed != -1)
            {
                if (m_placedAllowedLbl != null)
                {
                m_placedAllowedLbl.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.BodyTextSize(), FontStyle.Underline);
                m_placedAllowedLbl.Text = "<b><i>" + (allowed - placed).ToString("N", GameEngine.NFI) + "</i></b>";
                m_placedAllowedLbl.FitTextOnRow();
                if (placed == allowed)
                {
                    m_placedAllowedLbl.SetColor(ARGBColors.Yellow);
                }
                else if (placed > allowed)
                {
                    m_placedAllowedLbl.SetColor(AssetLoading.AssetLoader.styleManager.ButtonCancelColor());
                }
                else
                {
                    m_placedAllowedLbl.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
                }
                }

                // Runs even when the overlay label is null, so the limit still disables tiles
                // whose overlay was never built.
                if (placed >= allowed)
                {
                    IsEnabled = false;
                }
            }

            // Item 75 is disabled once any building has been placed; every other item is disabled
            // once troops have been placed.
            if (m_itemID == 75)
            {
                if (CastleItemsHelper.HasPlacedBuildings())
                {
                    IsEnabled = false;
                }
            }
            else if (CastleItemsHelper.HasPlacedTroops())
            {
                IsEnabled = false;
            }
        }
    }
}
