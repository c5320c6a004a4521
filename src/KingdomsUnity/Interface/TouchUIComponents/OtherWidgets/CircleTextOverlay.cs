/*
 * A half-transparent black circle holding a centred, light header label, whose font size shrinks
 * as the text gets longer.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    public class CircleTextOverlay : CSDImage
    {
        private CSDLabel label = CSDLabel.HeaderText();

        public CircleTextOverlay()
        {
            Image = GFXLibrary.TouchResourceCircle;
            Size = InterfaceMgr.minButtonSize;
            Colorise = Color.Black;
            Alpha = 0.5f;

            // The label fills the overlay, so centred alignment centres the text in the circle.
            label.Size = Size;
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            label.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();

            addControl(label);
        }

        new public string Text
        {
            get
            {
                return label.Text;
            }
            set
            {
                label.Text = value;

                // The value must not be null, since its Length is read. One or two characters (or
                // none) use the header size, 3 the button size, 4 or 5 the label size, and 6 or
                // more the body size; all are bold and underlined.
                if (value.Length <= 2)
                {
                    label.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize(), FontStyle.Bold | FontStyle.Underline);
                }
                else if (value.Length < 4)
                {
                    label.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.ButtonTextSize(), FontStyle.Bold | FontStyle.Underline);
                }
                else if (value.Length < 6)
                {
                    label.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.LabelTextSize(), FontStyle.Bold | FontStyle.Underline);
                }
                else
                {
                    label.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.BodyTextSize(), FontStyle.Bold | FontStyle.Underline);
                }
            }
        }
    }
}
