/*
 * Shows an icon over a translucent circular background, with a centred text caption underneath.
 * The Text setter remeasures the caption, widens the widget to the wider of caption and icon, and
 * recentres background, caption and icon. CanAfford and Flashing both recolour only the
 * background. A false Flashing resets it to the default colour, overriding an unaffordable colour
 * set earlier.
 */
using System;
using System.Linq;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets {
    class CSDIconWithLabel : CSDImage {
        CSDImage icon = new CSDImage();
        CSDLabel label = CSDLabel.BodyText();
        CSDImage bgd = new CSDImage();
        /// <summary>
        /// Default background: black at alpha 120 of 255. Also restored when flashing stops.
        /// </summary>
        Color bgdColor = Color.FromArgb(120, Color.Black);

        public CSDIconWithLabel(BaseImage image, string text) {
            bgd.Image = (UnityImage)GFXLibrary.CircleGradient;
            bgd.SetColor(bgdColor);
            bgd.Size = InterfaceMgr.minButtonSize;
            addControl(bgd);

            icon.Image = (UnityImage)image;
            icon.Size = InterfaceMgr.IconSize;
            addControl(icon);

            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
            label.Alignment = CSD_Text_Alignment.TOP_CENTER;
            label.SetColor(AssetLoader.styleManager.LightTextColor());
            // The caption starts a border above the icon's bottom, overlapping it slightly.
            label.Y = icon.Rectangle.Bottom - InterfaceMgr.border;
            label.Text = text;
            label.Width = label.TextSize.Width;
            // Centres the caption under the icon using integer division: icon X 0, width 48,
            // caption 80 gives X = 0+24-40 = -16.
            label.X = icon.X + icon.Width / 2 - label.Width / 2;
            addControl(label);

            this.Size = icon.Size;
            // The height runs to the caption's bottom. The width stays the icon's until Text is
            // set.
            this.Height = label.Rectangle.Bottom;
        }

        public string Text {
            get { return label.Text; }
            set {
                // The label is widened before the text is set and measured, so the old width does
                // not limit TextSize.
                label.Width = 1000;
                label.Text = value;
                label.Width = label.TextSize.Width;
                label.X = icon.X + icon.Width / 2 - label.Width / 2;
                // After the width changes, each child is recentred, keeping its own Y. The
                // background is instead given -InterfaceMgr.border.
                Width = Math.Max(label.Width, icon.Width);
                bgd.centerHorizontally(-InterfaceMgr.border);
                label.centerHorizontally(label.Y);
                icon.centerHorizontally(icon.Y);
            }
        }

        public BaseImage Image {
            set {
                icon.Image = (UnityImage)value;
                icon.Size = InterfaceMgr.IconSize;
            }
        }

        public bool CanAfford {
            set {
                if (!value)
                    bgd.SetColor(AssetLoader.styleManager.ButtonCancelColor());
                else
                    bgd.SetColor(bgdColor);
            }
        }

        public bool Flashing {
            set {
                if (value == true) {
                    // A new ping-pong colour easing starts only if none is running, so repeated
                    // true values do not restart it.
                    if (!bgd.IsEasing()) {
                        // start flashing
                        EaseController c = new EaseColorTo(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.INOUT, EaseController.EaseLoop.PINGPONG, 1f, AssetLoader.styleManager.ButtonConfirmColor());
                        bgd.SetEasingController(c);
                    }
                }
                else {
                    // Stopping removes the controller and restores the default background colour.
                    if (bgd.IsEasing()) {
                        bgd.SetEasingController(null);
                        bgd.SetColor(bgdColor);
                    }
                }
            }
        }

        /// <summary>
        /// Tints only the icon and caption, leaving the background and this image untouched.
        /// </summary>
        public override void SetColor(Color c) {
            icon.SetColor(c);
            label.SetColor(c);
        }
    }
}
