/*
 * A small touch button that shows a rendered thumbnail of one shield element, tagged with its
 * category and ID. Rendering can happen at construction or later through RenderElement, optionally
 * after a delay. DestroyElement removes the thumbnail and releases its texture.
 */
using Kingdoms;
using System.Drawing;
using Stronghold.ShieldClient;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    class TouchShieldThumbnail : TouchSmallButton
    {
        public ShieldElement Element;
        public categories Category;
        public int ID;

        UnityEngine.Texture2D m_Texture;
        RuntimeImage m_Thumbnail;
        Interval renderDelay = new Interval();

        public TouchShieldThumbnail(ShieldElement element, categories category, int id) : this(element, category, id, true, 0) { }

        public TouchShieldThumbnail(ShieldElement element, categories category, int id, bool renderNow, float delay)
        {
            // Clearing the normal image leaves the rendered thumbnail as the button's only
            // picture.
            ImageNorm = null;
            
            Element = element;
            Category = category;
            ID = id;
            
            Size = InterfaceMgr.minButtonSize;
            if (renderNow)
                RenderElement(delay);
        }

        public void RenderElement() { RenderElement(0); }
        public void RenderElement(float delay)
        {
            // An existing thumbnail is removed at once, while the new one is added only when the
            // delay elapses.
            if (m_Thumbnail != null)
                removeControl(m_Thumbnail);

            renderDelay.Start(delay, delegate
            {
                // The element is rendered at half the button size and centred, so a 100 by 100
                // button gets a 50 by 50 texture at (25, 25).
                m_Texture = Element.Render(Size.Width / 2, Size.Height / 2, true);
                m_Thumbnail = new RuntimeImage(m_Texture);
                m_Thumbnail.Position = new Point(Width / 2 - m_Texture.width / 2, Height / 2 - m_Texture.height / 2);
                addControl(m_Thumbnail);
            });
        }

        public void DestroyElement()
        {
            if (m_Thumbnail != null)
            {
                removeControl(m_Thumbnail);
                m_Thumbnail.DestroyTexture();
                m_Thumbnail = null;
            }
        }
    }
}
