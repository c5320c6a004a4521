/*
 * A shop tile: a green panel that runs the given click delegate, with a centred image and a green
 * button near the bottom showing the text. Disabling it dims the panel and image to half alpha. It
 * also exposes the button's rectangle and padding so callers can place labels just above the
 * button.
 */
using Kingdoms;
using AssetLoading;
using CommonTypes;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{

    class Store_MenuItem : TouchStorePanel
    {
        CSDImage m_image;
        TouchStoreButton m_button;

        public Store_MenuItem(Size size, string btnText, BaseImage image, CSDControl.CSD_ClickDelegate clickDelegate) : base(size)
        {
            SetColor(Green);
            setClickDelegate(clickDelegate);

            animationType = CSDControl.ButtonAnimationTypes.EASE;

            // The image takes 90% of the tile width, with its height from the image's aspect
            // ratio. It is centred, then raised by a quarter of the vertical padding to leave room
            // for the button.
            float aspectRatio = (float)image.Width / (float)image.Height;
            float imgWidth = Width * 0.9f;

            m_image = new CSDImage();
            m_image.Image = (UnityImage)image;
            m_image.Size = new Size((int)imgWidth, (int)(imgWidth / aspectRatio));
            m_image.Position = new Point((Width / 2) - (m_image.Width / 2), (Height / 2) - (m_image.Height / 2) - (GetPadding().Y / 4));
            addControl(m_image);

            m_button = new TouchStoreButton(new Size((int)(Width * 0.75f), (int)(Height * 0.35f)));
            m_button.SetColor(TouchStoreButton.Green);
            m_button.Position = new Point((Width / 2) - (m_button.Width / 2), Height - GetPadding().Y - (m_button.GetPadding().Y / 2));
            m_button.SetText(btnText);
            addControl(m_button);
        }

        /// <summary>
        /// Setting this keeps the button's enabled state and the panel and image alpha in step.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                m_button.IsEnabled = value;

                if (value)
                {
                    Alpha = 1.0f;
                    m_image.Alpha = 1.0f;
                }
                else
                {
                    Alpha = 0.5f;
                    m_image.Alpha = 0.5f;
                }
            }
        }

        public Rectangle GetButtonRectangle()
        {
            return m_button.Rectangle;
        }

        public Point GetButtonPadding()
        {
            return m_button.GetPadding();
        }
    }
}
