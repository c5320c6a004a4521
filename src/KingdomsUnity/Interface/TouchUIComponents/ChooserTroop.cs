/*
 * Chooser tile for one troop type. It shows how many of that type the castle can still place, as
 * attackers or defenders, and disables itself when none remain. The constructor and Update use the
 * same item-ID-to-count mapping. The constructor also builds and lays out the count label once,
 * while Update only reads the count again and refreshes the label's font, text and enabled state,
 * so Update must run whenever the remaining counts may have changed.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using System;
using System.Drawing;
using System.Linq;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    internal class ChooserTroop : ChooserItem
    {
        private CSDLabel m_troopCountLbl;
        private int m_itemID;
        private bool m_isDefending;

        public ChooserTroop(int itemID, AssetLoading.BaseImage img, Size size, CSDControl.CSD_ClickDelegate onItemClickDelegate, bool isDefending)
            : base(itemID, img, size, onItemClickDelegate)
        {
            m_itemID = itemID;
            m_isDefending = isDefending;
            TroopCount m_count;
            // The flag picks between the castle's remaining defender and attacker pools, and the
            // same flag is kept in m_isDefending for Update.
            if (isDefending)
                m_count = Kingdoms.GameEngine.Instance.Castle.getRemainingPlaceableDefenders();
            else
                m_count = Kingdoms.GameEngine.Instance.Castle.getRemainingPlaceableAttackers();

            int _displayCount = 0;
            // The attacker and defender IDs of one troop read the same TroopCount field, and all
            // three captain IDs read captains. Any other ID, such as oil pots, shows 0 and leaves
            // the tile disabled.
            if (itemID == 70 || itemID == 90)//peasant 
                _displayCount = m_count.peasants;
            else if (itemID == 72 || itemID == 92)//archer
                _displayCount = m_count.archers;
            else if (itemID == 73 || itemID == 93)//pikeman
                _displayCount = m_count.pikemen;
            else if (itemID == 71 || itemID == 91)//swordsman
                _displayCount = m_count.swordsmen;
            else if (itemID == 89 || itemID == 109 || itemID == 85)//captain
                _displayCount = m_count.captains;
            else if (itemID == 74 || itemID == 94)//catapult
                _displayCount = m_count.catapults;

            m_troopCountLbl = CSDLabel.BodyText();
            m_troopCountLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_troopCountLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_troopCountLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
            m_troopCountLbl.Text = _displayCount.ToString("N", Kingdoms.GameEngine.NFI);            
            // The label is never wider than the tile and fills the height below the image strip.
            // For an 80-high tile whose strip ends at 56, it is 24 high; it is then centred and
            // raised from the bottom by the interface border.
            m_troopCountLbl.Width = Math.Min(m_itemPanel.Width, m_troopCountLbl.TextSize.Width);
            m_troopCountLbl.Height = m_itemPanel.Height - m_imgPanel.Rectangle.Bottom;
            m_troopCountLbl.Position = new Point(m_itemPanel.Width / 2 - m_troopCountLbl.Width / 2, m_itemPanel.Rectangle.Bottom - m_troopCountLbl.Height - Kingdoms.InterfaceMgr.border);

            // Runs after the size is set, so the text is fitted to the width computed above.
            m_troopCountLbl.FitTextOnRow();
            
            m_itemPanel.addControl(m_troopCountLbl, -1);

            // Setting IsEnabled here also creates the grey overlay, which is added to the panel
            // after the label. The tile starts enabled only when the count is non-zero.
            IsEnabled = _displayCount != 0;
        }

        public override void Update()
        {
            TroopCount m_count;
            if (m_isDefending)
                m_count = Kingdoms.GameEngine.Instance.Castle.getRemainingPlaceableDefenders();
            else
                m_count = Kingdoms.GameEngine.Instance.Castle.getRemainingPlaceableAttackers();

            int _displayCount = 0;
            if (m_itemID == 70 || m_itemID == 90)//peasant 
                _displayCount = m_count.peasants;
            else if (m_itemID == 72 || m_itemID == 92)//archer
                _displayCount = m_count.archers;
            else if (m_itemID == 73 || m_itemID == 93)//pikeman
                _displayCount = m_count.pikemen;
            else if (m_itemID == 71 || m_itemID == 91)//swordsman
                _displayCount = m_count.swordsmen;
            else if (m_itemID == 89 || m_itemID == 109 || m_itemID == 85)//captain
                _displayCount = m_count.captains;
            else if (m_itemID == 74 || m_itemID == 94)//catapult
                _displayCount = m_count.catapults;

            // Only the font and text are refreshed here; the width and position set in the
            // constructor are kept.
            m_troopCountLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
            m_troopCountLbl.Text = _displayCount.ToString("N", Kingdoms.GameEngine.NFI);
            m_troopCountLbl.FitTextOnRow();
            // Unlike the constructor's non-zero test, this keeps the tile enabled only while the
            // count is positive.
            IsEnabled = _displayCount > 0;
        }
    }
}
