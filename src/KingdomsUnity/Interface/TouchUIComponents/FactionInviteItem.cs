using Kingdoms;
using Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using CommonTypes;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Represents a faction that the player can join or that they have been invited to etc. Can be used in lists in tabs etc
    /// </summary>
    internal class FactionInviteItem : SideNavItem
    {
        private CSDFactionFlagImage m_flagImg = null;
        private CSDLabel m_factionName = null;
        private FactionData m_factionData = null;

        /// <summary>
        /// The flag is sized in Initialise, so call it once the item has its final Width and
        /// Height.
        /// </summary>
        public FactionInviteItem(FactionData factionData, CSDControl.CSD_ClickDelegate clickDelegate) : base()
        {
            m_factionData = factionData;
            // Add the flag image
            m_flagImg = new CSDFactionFlagImage();
            m_flagImg.createFromFlagData(m_factionData.flagData);
            addControl(m_flagImg);
            // Add the title label
            m_factionName = CSDLabel.ButtonText();
            m_factionName.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_factionName.SetColor(AssetLoader.styleManager.LightTextColor());
            m_factionName.Text = m_factionData.factionName;
            addControl(m_factionName);
            // Remove the arrow off the right
            icon.Visible = false;
            // No text in this item
            Text = string.Empty;
            // Click reponse
            setClickDelegate(clickDelegate);
        }

        /// <summary>
        /// Updates the layout.
        /// </summary>
        public void Initialise()
        {
            // Scale so the flag's longer side equals the row height, keeping its aspect ratio. For
            // example, a 60x40 flag in a 30-high row gets scale 0.5 and becomes 30x20. A
            // zero-sized flag would divide by zero here.
            float maxFlagUnit = UnityEngine.Mathf.Max(m_flagImg.Width, m_flagImg.Height);
            float scale = Height / maxFlagUnit;
            m_flagImg.Size *= scale;
            m_flagImg.X = InterfaceMgr.padding;
            m_flagImg.centerVertically();
            // The name fills the width left of the flag, minus padding on both sides, so this must
            // run after the flag is scaled and placed.
            m_factionName.Size = new System.Drawing.Size(Width - m_flagImg.Rectangle.Right - InterfaceMgr.padding * 2, Height);
            m_factionName.Position = new System.Drawing.Point(m_flagImg.Rectangle.Right + InterfaceMgr.padding, 0);
        }
    }
}
