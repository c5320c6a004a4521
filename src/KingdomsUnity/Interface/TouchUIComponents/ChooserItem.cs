/*
 * Base tile for a touch chooser: a half-transparent gold rounded panel that passes taps to the
 * given click delegate, with a dark image strip along the top holding a centred square picture.
 * Subclasses add their own controls to m_itemPanel and override Update to refresh them. Setting
 * IsEnabled greys the tile out and turns off its input.
 */
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    internal abstract class ChooserItem : CSDControl
    {
        protected CSDExtendingPanel m_itemPanel;
        protected CSDImage m_itemImg;
        protected CSDExtendingPanel m_imgPanel;
        protected CSDExtendingPanel m_overlay;

        private bool m_isEnabled;

        public ChooserItem(int itemID, AssetLoading.BaseImage img, Size size, CSDControl.CSD_ClickDelegate onItemClickDelegate)
        {
            Size = size;

            m_itemPanel = new CSDExtendingPanel();
            m_itemPanel.Size = size;
            m_itemPanel.CreateRounded();
            m_itemPanel.SetColor(ARGBColors.Gold);
            m_itemPanel.Alpha = 0.5f;
            m_itemPanel.setClickDelegate(onItemClickDelegate);
            m_itemPanel.animationType = ButtonAnimationTypes.EASE;
            addControl(m_itemPanel, -1);

            m_imgPanel = new CSDExtendingPanel();
            // The image strip takes 70% of the tile's height and leaves the bottom 30% for
            // subclass content; a 100x80 tile gives a 100x56 strip.
            m_imgPanel.Size = new Size(size.Width, (int)(size.Height * 0.7f));
            m_imgPanel.CreateRounded();
            m_imgPanel.SetColor(AssetLoading.AssetLoader.styleManager.DarkTextColor());
            m_itemPanel.addControl(m_imgPanel, -1);

            m_itemImg = new CSDImage();
            m_itemImg.Image = (Kingdoms.UnityImage)img;
            // The picture is square at the strip's height and centred horizontally, for example
            // 56x56 at x = 100 / 2 - 56 / 2 = 22.
            m_itemImg.Size = new Size(m_imgPanel.Height, m_imgPanel.Height);
            m_itemImg.Position = new Point(m_imgPanel.Width / 2 - m_itemImg.Width / 2, 0);
            m_imgPanel.addControl(m_itemImg, -1);
        }

        public bool IsEnabled
        {
            set
            {
                // The grey overlay is built on the first assignment and reused after that. It is
                // hidden while the tile is enabled and shown while it is disabled.
                if (m_overlay == null)
                {
                    m_overlay = new CSDExtendingPanel();
                    m_overlay.Size = m_itemPanel.Size;
                    m_overlay.CreateRounded();
                    m_overlay.SetColor(ARGBColors.Gray);
                    m_overlay.Alpha = 0.5f;
                    m_itemPanel.addControl(m_overlay, -1);
                }
                m_isEnabled = value;
                m_overlay.Visible = !value;
                // Both the inner panel, which holds the click delegate, and this control are
                // switched together.
                m_itemPanel.Enabled = value;
                Enabled = value;
            }
        }

        public virtual void Update() { }
    }
}
