/*
 * Shows a store offer tile with a countdown strip near its bottom edge that counts down to a fixed
 * end time. The constructor stores the end time and sets the default colour and layout. Each
 * update recomputes the time left against server time and switches the strip to an "offer ended"
 * text once no time remains.
 */
using AssetLoading;
using System;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_OfferItem : TouchStorePanel
    {
        protected TouchStoreTimeIndicator m_timeIndicator;
        protected DateTime m_offerEndTime;

        protected static Color normalOfferColor = Color.FromArgb(0, 146, 255);
        protected static Color crownsSaleColor = Color.FromArgb(255, 64, 0);

        public Store_OfferItem(DateTime offerEndTime, Size size) : base(size)
        {
            m_offerEndTime = offerEndTime;
            SetColor(normalOfferColor);
            animationType = ButtonAnimationTypes.EASE;

            // The strip is 85% of the tile width and a tenth of its height, and its top sits a
            // third of the vertical padding above the tile's bottom edge.
            m_timeIndicator = new TouchStoreTimeIndicator(new Size((int)(Width * 0.85f), Height / 10));
            m_timeIndicator.Position = new Point(Width / 2 - m_timeIndicator.Width / 2, Height - (GetPadding().Y / 3));
            m_timeIndicator.SetColor(TouchStoreButton.Blue_SolidInset);
            addControl(m_timeIndicator);
        }

        public override void unityOverridableUpdate(Point parentLocation)
        {
            TimeSpan timeLeft = m_offerEndTime - Kingdoms.VillageMap.getCurrentServerTime();
            if (timeLeft.TotalSeconds > 0)
            {
                m_timeIndicator.UpdateTimer(timeLeft);
            }
            else
            {
                m_timeIndicator.SetText(CommonTypes.SK.Text("TOUCH_Z_OfferEnded", "Offer Ended"));
            }
        }
    }
}
