/*
 * Draws a store button that shows a time value, optionally with a help label, inside an inner
 * container that is centred horizontally. The constructor builds the container with a zero-width
 * help label and a hidden clock icon. SetText creates the main label on first use. It then places
 * the help text and the label side by side in halves, or shows the icon and sizes the label to its
 * text. SetHelpText lays out the same controls again, and UpdateTimer formats a TimeSpan into text
 * for SetText.
 */
using System;
using System.Drawing;
using System.Linq;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class TouchStoreTimeIndicator : TouchStoreButton
    {
        private CSDLabel m_helpLbl;
        public TouchStoreTimeIndicator(Size size)
            : base(size, GFXLibrary.store_solid_inset_L, GFXLibrary.store_solid_inset_M, GFXLibrary.store_solid_inset_R)
        {
            m_container = new CSDControl();
            // The container is inset by the vertical padding at both top and bottom.
            m_container.Height = Height - GetPadding().Y * 2;
            m_container.Y = GetPadding().Y;
            addControl(m_container);

            // The icon's height matches the container and its width follows the image's aspect
            // ratio.
            float ratio = (float)GFXLibrary.TimeIcon.Width / (float)GFXLibrary.TimeIcon.Height;
            int sz = m_container.Height;

            // Help label
            m_helpLbl = CSDLabel.ButtonText();
            m_helpLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_helpLbl.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
            m_helpLbl.DropShadowColor = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            // Because the help label starts at zero width, the icon's X taken from its right edge
            // is 0, so the icon sits at the container's left.
            m_helpLbl.Width = 0;
            m_helpLbl.Height = m_container.Height;
            m_helpLbl.Position = new Point(0, 0);
            m_container.addControl(m_helpLbl);

            // Time icon
            m_img = new CSDImage();
            m_img.Image = GFXLibrary.TimeIcon;
            m_img.Size = new Size((int)((float)sz * ratio), sz);
            m_img.X = m_helpLbl.Rectangle.Right;
            m_img.Y = m_container.Height / 2 - m_img.Height / 2;
            m_container.addControl(m_img);

            m_img.Visible = false;
        }

        public override void SetText(string btnText)
        {
            int padding = GetPadding().X;

            if (m_label == null)
            {
                m_label = CSDLabel.ButtonText();
                m_label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                m_label.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
                m_label.DropShadowColor = AssetLoading.AssetLoader.styleManager.DarkTextColor();
                m_label.Height = m_container.Height;
                m_label.Width = Width - padding * 2;

                // The main label is placed just after the icon; the later branches may move it.
                m_label.Position = new Point(m_img.Rectangle.Right, 0);

                m_container.addControl(m_label);
            }
            m_label.Text = btnText;

            // With help text set, the icon stays hidden and each label gets half the button width
            // minus the padding.
            if (!string.IsNullOrEmpty(m_helpLbl.Text))
            {
                m_helpLbl.Width = Width / 2 - padding;
                m_label.Width = Width / 2 - padding;
                m_helpLbl.X = padding;
                m_label.X = m_helpLbl.Rectangle.Right;
                m_container.Width = Width;
            }
            else
            {
                // The label is measured and capped at the button width minus padding on both
                // sides, so a long time string cannot widen the container past the button.
                var size = m_label.FontUnityStyle.CalcSize(new UnityEngine.GUIContent(btnText));
                m_img.Visible = true;
                m_label.Width = Math.Min(Width - padding * 2, (int)size.x);
                m_container.Width = m_helpLbl.Width + m_img.Width + m_label.Width;
            }

            m_label.Font = FontManager.GetFont("Arial", (int)((float)Height * 0.28f));
            m_label.FitTextOnRow();

            // Centres the container within the button; the same step ends SetHelpText.
            m_container.X = Width / 2 - m_container.Width / 2;
        }

        public void SetHelpText(string helpText)
        {
            int padding = GetPadding().X;
            m_helpLbl.Text = helpText;
            if (m_label != null)
            {
                m_label.Width = Width / 2 - padding;
                m_helpLbl.Width = Width / 2 - padding;
                m_label.X = Width / 2;
                m_helpLbl.X = padding;
                m_container.Width = m_helpLbl.Width + m_label.Width;
            }
            else
                m_helpLbl.Width = m_helpLbl.TextSize.Width;

            m_img.X = m_helpLbl.Rectangle.Right;
            m_img.Visible = false;

            m_helpLbl.Font = FontManager.GetFont("Arial", (int)((float)Height * 0.28f));
            m_helpLbl.FitTextOnRow();

            m_container.X = Width / 2 - m_container.Width / 2;
        }

        public override Point GetPadding()
        {
            // The padding is derived from the left cap image: 45% of its width horizontally and
            // 20% of its height vertically.
            return new Point((int)((float)m_leftImg.Width * 0.45f), (int)((float)m_leftImg.Height * 0.2f));
        }

        public void UpdateTimer(TimeSpan timeSpan)
        {
            // Zero components are skipped and seconds are dropped once days are present, so 1 day,
            // 2 hours, 3 minutes and 4 seconds gives "01d : 02h : 03m". A zero span gives empty
            // text.
            string timeStr = string.Empty;
            if (timeSpan.Days > 0)
                timeStr += String.Format("{0:D2}", timeSpan.Days) + "d";
            if (timeSpan.Hours > 0)
            {
                if (!string.IsNullOrEmpty(timeStr))
                    timeStr += " : ";
                timeStr += String.Format("{0:D2}", timeSpan.Hours) + "h";
            }
            if (timeSpan.Minutes > 0)
            {
                if (!string.IsNullOrEmpty(timeStr))
                    timeStr += " : ";
                timeStr += String.Format("{0:D2}", timeSpan.Minutes) + "m";
            }
            if (timeSpan.Seconds > 0 && timeSpan.Days <= 0)
            {
                if (!string.IsNullOrEmpty(timeStr))
                    timeStr += " : ";
                timeStr += String.Format("{0:D2}", timeSpan.Seconds) + "s";
            }

            // The text is wrapped in italic and bold rich-text tags.
            SetText("<i><b>" + timeStr + "</b></i>");
        }
    }
}
