/*
 * Builds a touch-UI image control that shows the icon for a village terrain type, scaled to a
 * requested width with its aspect ratio kept, and lays a semi-transparent rounded title over it
 * near the bottom edge. The title text comes from the static GetVillageTerrainName, which can also
 * be called on its own to turn a terrain ID into a localized name.
 */
using System;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using System.Drawing;
using CommonTypes;

namespace Kingdoms
{
    public class TouchVillageTerrainImage : CSDImage
    {
        int m_villageTerrain;

        public TouchVillageTerrainImage(int villageTerrainID, int width)
            : base()
        {        
            m_villageTerrain = villageTerrainID;

            BaseImage icon = GFXLibrary.GetVillageTypeIcon(m_villageTerrain);
            // Casting Height to float makes this a floating-point division. An icon 200 wide and
            // 100 high gives an aspect of 2, so a requested width of 300 yields a height of 150.
            float imageAspect = (float)(icon.Width / (float)icon.Height);
            float myWidth = (float)width;
            Image = icon;
            Size = new Size((int)myWidth, (int)(myWidth / imageAspect));

            // village terrain title
            CSDButton terrainTitle = new CSDButton();
            // The title spans the image width less three paddings, and its height is the image
            // height divided by 2.5. With an image height of 150 the title is 60 tall.
            terrainTitle.SetAsWideCircle(Width - InterfaceMgr.padding * 3, (int)(Height / 2.5f));
            terrainTitle.Alpha = 0.65f;
            terrainTitle.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            terrainTitle.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            terrainTitle.Text.SetColor(AssetLoader.styleManager.LightTextColor());            
            terrainTitle.Text.Text = GetVillageTerrainName(m_villageTerrain);
            addControl(terrainTitle);
            // Relies on Size having been set above. The y is the image height less the title
            // height and the border, so the title sits just above the bottom edge.
            terrainTitle.centerHorizontally(Height - terrainTitle.Height - InterfaceMgr.border);
        }

        public static string GetVillageTerrainName(int villageType)
        {
            switch ((VillageMapTerrain)villageType)
            {
                case VillageMapTerrain.LOWLAND: return SK.Text("MapTypes_Lowland", "Lowland");
                case VillageMapTerrain.MARSH: return SK.Text("MapTypes_Marsh", "Marsh");
                case VillageMapTerrain.SALT_FLAT: return SK.Text("MapTypes_Salt_Flat", "Salt Flat");
                // Both river banks share one localized key and are told apart only by the appended
                // number.
                case VillageMapTerrain.RIVER_BANK_1: return SK.Text("MapTypes_River", "River") + " 1";
                case VillageMapTerrain.RIVER_BANK_2: return SK.Text("MapTypes_River", "River") + " 2";
                case VillageMapTerrain.MOUNTAIN_PEAK: return SK.Text("MapTypes_Mountain_Peak", "Mountain Peak");
                case VillageMapTerrain.HIGHLAND: return SK.Text("MapTypes_Highland", "Highland");
                case VillageMapTerrain.VALLEY_SIDE: return SK.Text("MapTypes_Valley_Side", "Valley Side");
                case VillageMapTerrain.FOREST: return SK.Text("MapTypes_Forest", "Forest");
                case VillageMapTerrain.PLAINS: return SK.Text("MapTypes_Plains", "Plains");
                // IDs outside the listed terrains give an empty name rather than an exception.
                default: return String.Empty;
            }
        }

    }
}
