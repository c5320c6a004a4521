using System.Drawing;

using AssetLoading;

using KingdomsUnity.UnityHelpers;


namespace Kingdoms
{
    /// <summary>
    /// TouchQueueSlot.cs - A touch button that is meant to represent a thing in queue
    /// </summary>
    public class TouchQueueSlot : TouchSmallButton
    {
        /// <summary>
        /// Tint picked once in the constructor; every fill, clear and lock reapplies it so the
        /// background never drifts after a slot changes state.
        /// </summary>
        private Color m_tintcolor;

        /// <summary>
        /// Init rendering, etc. 
        /// </summary>
        /// <param name="current">If this loads in current, tells it to show with active color.</param>
        public TouchQueueSlot(bool current)
        {
            buttonBase = GFXLibrary.TouchQueueSlot;
            ImageNorm = BaseImage.Blank;

            Size = InterfaceMgr.minButtonSize;

            // A slot built as current uses the confirm colour, any other the dark text colour;
            // this cannot change later without rebuilding the slot.
            if (current)
                m_tintcolor = AssetLoader.styleManager.ButtonConfirmColor();
            else
                m_tintcolor = AssetLoader.styleManager.DarkTextColor();

            tint = m_tintcolor;
            backgroundColor = m_tintcolor.SysDrawToUnityColor();
        }

        public void clearSlot()
        {
            ImageNorm = BaseImage.Blank;
            // -1 marks the slot as holding no item, distinct from any real research id passed to
            // fillSlotResearch.
            Data = -1;
            Size = InterfaceMgr.minButtonSize;
            backgroundColor = m_tintcolor.SysDrawToUnityColor();
        }
        /// <summary>
        /// Fills the slot with content.
        /// </summary>
        public void fillSlotResearch(int data, BaseImage icon)
        {
            ImageNorm = icon;
            Data = data;
            Size = InterfaceMgr.minButtonSize;
            backgroundColor = m_tintcolor.SysDrawToUnityColor();
        }

        /// <summary>
        /// Unlike the other fills, Data is left as it was, so a build slot keeps whatever value it
        /// held before.
        /// </summary>
        public void fillSlotBuild()
        {
            ImageNorm = GFXLibrary.TouchBuildButton;
            Size = InterfaceMgr.minButtonSize;
            backgroundColor = m_tintcolor.SysDrawToUnityColor();
        }

        public void lockSlot()
        {
            ImageNorm = GFXLibrary.TouchScreenPremium;
            Size = InterfaceMgr.minButtonSize;
            backgroundColor = m_tintcolor.SysDrawToUnityColor();
            tint = m_tintcolor;
            // Alpha is set only here and never restored by clearSlot or the fills, so a slot once
            // locked stays faded.
            Alpha = 0.7f;
        }

        private void adjustClipping()
        {
            ClipRect = new Rectangle(X, Y, Width, Height);
        }
    }
}
