/*
 * Fills a side menu with one entry per given village ID, showing the village name and an icon
 * picked by the kind of capital the village is. Each entry stores its village ID in Data, so the
 * single onSelect handler can tell which village was tapped. When a region ID is passed, only
 * non-capital villages in that region are listed.
 */
using System.Collections.Generic;

using UnityEngine;
using KingdomsUnity.Interface;

using Kingdoms;
using CommonTypes;


using AssetLoading;

using static Kingdoms.CustomSelfDrawPanel;

using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    class VillageList : TouchSideMenu
    {

        public VillageList()
            : base()
        {
        }


        public void populateMenu( List<int> villages, CSDControl.CSD_ClickDelegate onSelect, int regionID = -1 )
        {
            SetTitle(SK.Text("GENERIC_Villages", "Villages"));
            this.ClearContent();

            foreach (int v in villages)
			{
			   VillageData vil = GameEngine.Instance.World.getVillageData(v);			   

               // A regionID of -1 turns filtering off. With regionID 5, a capital is skipped, and
               // so is a non-capital village in region 3.
               if (regionID >-1 && (vil.Capital || regionID != vil.regionID))
                {
                    // can't convert a capital
                    continue;
                }          
            
               
                BaseImage icon = GFXLibrary.GetVillageMapIcon(0);
                
                // The checks run in this order and each one overwrites the icon, so the highest
                // rank wins. A village that is both a region and a country capital gets the King
                // icon.
                if (vil.Capital)
                {
                    if (vil.regionCapital)
                    {
                        icon = GFXLibrary.TitleIcon_Steward;
                    }
                    if (vil.countyCapital)
                    {
                        icon = GFXLibrary.TitleIcon_Sheriff;                        
                    }
                    if (vil.provinceCapital)
                    {
                        icon = GFXLibrary.TitleIcon_Governor;
                    }
                    if (vil.countryCapital)
                    {
                        icon = GFXLibrary.TitleIcon_King;
                    }
                }

                int sizeIndex = GameEngine.Instance.World.getVillageSize(vil.id);
                                
                SideMenuItem item = addMenuItem(icon, vil.villageName, onSelect);
                // onSelect receives the tapped item, and this ID is the only link back to the
                // village.
                item.Data = v;
            
            }

        }


    }
}
