/*
 * Side navigation entry for a faction, showing its flag followed by its name; for an invitation,
 * the name appears in bold italic after an invitation prefix. The constructor builds the controls
 * and sets the click action, and Initialise sizes and places them once the item's final size is
 * known.
 */
using System.Linq;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using CommonTypes;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class OLDFactionInviteItem : SideNavItem
    {
        CSDFactionFlagImage m_flagImg;
        CSDLabel m_factionName;
        FactionData m_factionData;

        public OLDFactionInviteItem(FactionData factionData, CSDControl.CSD_ClickDelegate clickDelegate,
                                 bool isInvite)
        {
            m_factionData = factionData;

            m_flagImg = new CSDFactionFlagImage();
            m_flagImg.createFromFlagData(m_factionData.flagData);
            addControl(m_flagImg);

            m_factionName = CSDLabel.ButtonText();
            m_factionName.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_factionName.SetColor(AssetLoader.styleManager.LightTextColor());
            if (isInvite)
            {
                m_factionName.Text = "<b><i>" + SK.Text("TOUCH_Z_FactionInvitation","Faction Invitation") + ": " + m_factionData.factionName + "</i></b>";
            }
            else
            {
                m_factionName.Text = m_factionData.factionName;
            }

            addControl(m_factionName);

            // The base item's icon and text are hidden, so only the flag and the name label show.
            icon.Visible = false;
            Text = string.Empty;
            setClickDelegate(clickDelegate);
        }

        // call this last after all the members are added, so UI scale is correct
        public void Initialise()
        {
            float maxImgDim = UnityEngine.Mathf.Max(m_flagImg.Width, m_flagImg.Height);
            // Scales the flag to the item height and keeps its aspect ratio: a 40 by 60 flag in a
            // 30-high item gives a factor of 0.5 and a 20 by 30 flag.
            float factor = (float)Height / maxImgDim;
            m_flagImg.Size = new System.Drawing.Size((int)(m_flagImg.Width * factor), (int)(m_flagImg.Height * factor));
            m_flagImg.X = InterfaceMgr.padding;
            m_flagImg.centerVertically();

            // The name takes the width to the right of the flag, less one padding on each side.
            m_factionName.Size = new System.Drawing.Size(Width - m_flagImg.Rectangle.Right - (InterfaceMgr.padding*2), Height);
            m_factionName.Position = new System.Drawing.Point(m_flagImg.Rectangle.Right + InterfaceMgr.padding, 0);
        }



    }
}
